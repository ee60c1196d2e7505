using UnityEngine;

/// <summary>
/// Switches on the headlights of the car controller on this object once, when it starts.
/// </summary>
public class AICar_ActivateLight : MonoBehaviour {

	public RCCCarControllerV2 CarControl;

	// Use this for initialization
	void Start () {
		CarControl = GetComponent<RCCCarControllerV2>();
		CarControl.headLightsOn = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
