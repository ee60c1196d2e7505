/*
 * Tints a switch object by its tag at start: each of four tags picks one of four inspector colors,
 * and an object with none of these tags keeps its material color.
 */
using UnityEngine;

public class CarSwitchHandler : MonoBehaviour {

	public Color MiniSwitchColor;
	public Color MonsterSwitchColor;
	public Color NormalSwitchColor;
	public Color GravitySwitchColor;

	public Renderer ThisRenderer;

	// Use this for initialization
	void Start () {
		// Writing through material gives this renderer its own copy of the material, so other
		// switches sharing it are not recolored.
		ThisRenderer = GetComponent<MeshRenderer>();

		if(gameObject.CompareTag("carswitchnormal")){
			ThisRenderer.material.color = NormalSwitchColor;
		}
		if(gameObject.CompareTag("carswitchtruck")){
			ThisRenderer.material.color = MonsterSwitchColor;
		}
		if(gameObject.CompareTag("carswitchmini")){
			ThisRenderer.material.color = MiniSwitchColor;
		}
		if(gameObject.CompareTag("gravityswitch")){
			ThisRenderer.material.color = GravitySwitchColor;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
