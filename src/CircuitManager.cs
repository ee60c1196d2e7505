using UnityEngine;

/// <summary>
/// Starts a race level. It sits beside StuntMain; a race has no countdown, so it hands the player
/// the current car.
/// </summary>
public class CircuitManager : MonoBehaviour {

	public void InitStage(){
		GetComponent<StuntMain>().currentCar.canControl = true;
	}
}
