using UnityEngine;

/// <summary>
/// Keeps this object at the target's position plus the offset, every frame.
/// </summary>
public class FollowTarget : MonoBehaviour {

	public Transform target;
	public Vector3 offset;

	// Update is called once per frame
	void Update () {
		transform.position = target.position + offset;
	}
}
