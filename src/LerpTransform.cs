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
			// The factor is LerpSpeed times the frame time, not a growing time value, so the
			// position stays near StartPosition; with speed 2 at 60 fps it sits about 3% of the
			// way.
			transform.position = Vector3.Lerp(StartPosition , EndPosition,LerpSpeed*Time.deltaTime); 
		}

	}
}
