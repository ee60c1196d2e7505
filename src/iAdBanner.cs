/*
 * Stores banner placement and debug settings; defines no behavior itself.
 */
using UnityEngine;

public class iAdBanner : MonoBehaviour {

	public bool bannerOnBottom;
	
		bool _bannerCreated = false;
	
	[Space(20)]
	public bool printDebug = true;
}
