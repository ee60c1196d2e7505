using UnityEngine;

/// <summary>
/// Moves this object between two points while lerp is on; EndTransform, when set, overrides
/// EndPosition every frame.
/// </summary>
public class LerpTransform : MonoBehaviour {

	public Vector3 StartPosition;
	public Vector3 EndPosition;
	public Transform EndTransform;
	public float LerpSpeed;

	public bool lerp=false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(EndTransform!=null){
				EndPosition= EndTransform.position;
		}

		if(lerp){
			// Each frame moves a share of the remaining way, LerpSpeed times the frame time, so the
			// object travels to EndPosition.
			transform.position = Vector3.Lerp(transform.position , EndPosition,LerpSpeed*Time.deltaTime); 
		}

	}
}
