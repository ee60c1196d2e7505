// Stand-ins for the outside car-controller package (not its code): the car controller, its camera
// and its skidmarks, with only the members the game's scripts use. Nothing is simulated: the host
// sets speed, the wheels' ground contact and drifting, as the real controller would report them.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
	public bool headLightsOn;
	public bool canControl;
	public bool mobileController;
	public bool steeringWheelControl;
	public bool useAccelerometerForSteer;
	public float steeringWheelMaximumsteerAngle;
	public float highspeedsteerAngle;
	public float highspeedsteerAngleAtspeed;
	public float gyroTiltMultiplier;
	public int currentGear;
	public float speed;
	public float steerAngle;
	public bool resetcar;
	public WheelCollider FrontLeftWheelCollider;
	public WheelCollider FrontRightWheelCollider;
	public WheelCollider RearLeftWheelCollider;
	public WheelCollider RearRightWheelCollider;
}

public class RCCCarCamera : MonoBehaviour {
	public Transform playerCar;
	public bool UpSideDownGravity;
	public int RandomSide;
}

public class RCCSkidmarks : MonoBehaviour {
	public float markWidth;
	public bool isDrifting;
}
