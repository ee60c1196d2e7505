using UnityEngine;

/// <summary>
/// Adds up signed per-frame angle changes around each axis to count full flips, in either
/// direction.
/// </summary>
public class CountRotations : MonoBehaviour {
	
	private float totalRotationX;
	private float totalRotationY;
	private float totalRotationZ;
	
	public Transform obj; // Object that we want to check
	private Vector3 lastPointX; //X axis
	private Vector3 lastPointY; //Y axis
	private Vector3 lastPointZ; //Z axis
	
	public int nrOfRotationsX {
		get {			
			return (int)totalRotationX / 360;	
		}
	}
	
	public int nrOfRotationsY {
		get {			
			return (int)totalRotationY / 360;	
		}
	}
	public int nrOfRotationsZ {
		get {			
			return (int)totalRotationZ / 360;	
		}
	}
	
	
	/// <summary>
	/// Must be called with obj set before counting; it takes the start directions and zeroes the
	/// totals.
	/// </summary>
	public void Init(){
		lastPointX = obj.TransformDirection(Vector3.forward);
		lastPointY = obj.TransformDirection(Vector3.forward);
		lastPointZ = obj.TransformDirection(Vector3.up);
		// Each direction is flattened onto the plane of its axis so only rotation about that axis
		// is measured.
		lastPointX.x = 0;
		lastPointY.y = 0;
		lastPointZ.z = 0;
		totalRotationX = 0.0f;
		totalRotationY = 0.0f;
		totalRotationZ = 0.0f;
	}
	void Update () {
		if (obj != null) {
			Vector3 currentPointX = obj.TransformDirection(Vector3.forward);
			currentPointX.x = 0; // Removes the angle that is share by cars going left anf right 
			float rotateAmmountX = Vector3.Angle(lastPointX, currentPointX);
			// Vector3.Angle is unsigned (0 to 180), so the cross product supplies the sign;
			// turning back subtracts.
			if (Vector3.Cross(lastPointX, currentPointX).x < 0) {
				rotateAmmountX *= -1;
			}
			totalRotationX += rotateAmmountX;
			lastPointX = currentPointX;
			
			Vector3 currentPointY = obj.TransformDirection(Vector3.forward);
			currentPointY.y = 0; // Removes the angle that is share by cars going left anf right 
			float rotateAmmountY = Vector3.Angle(lastPointY, currentPointY);
			if (Vector3.Cross(lastPointY, currentPointY).y < 0) {
				rotateAmmountY *= -1;
			}
			totalRotationY += rotateAmmountY;
			lastPointY = currentPointY;
			
			
			Vector3 currentPointZ = obj.TransformDirection(Vector3.up);
			currentPointZ.z = 0; // Removes the angle that is share by cars going left anf right 
			float rotateAmmountZ = Vector3.Angle(lastPointZ, currentPointZ);
			if (Vector3.Cross(lastPointZ, currentPointZ).z < 0) {
				rotateAmmountZ *= -1;
			}
			totalRotationZ += rotateAmmountZ;
			lastPointZ = currentPointZ;
		}
		

	}
}
