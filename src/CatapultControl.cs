using UnityEngine;

/// <summary>
/// Clears the "Do" flag once the animator reaches the up state, so the launch plays once per
/// trigger.
/// </summary>
public class CatapultControl : MonoBehaviour {

	public Animator animator;
	private int upStateHash = Animator.StringToHash ("Base Layer.up");

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void FixedUpdate (){
		if (animator.GetCurrentAnimatorStateInfo (0).nameHash == upStateHash) {
			animator.SetBool("Do", false);
		}
	}
}
