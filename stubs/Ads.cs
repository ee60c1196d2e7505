// Stand-ins for the ad services (not their code): no banner or video is shown.
using UnityEngine;

/// <summary>The banner manager; it only keeps the flag the game sets.</summary>
public class QualatraAdsManager : MonoBehaviour {
	public bool dontShowBannerNow;
}

/// <summary>The video-ad object: it shows no video and answers the caller at once, as an ad that did not play.</summary>
public class QualatraVideoAds : MonoBehaviour {
	void QualatraShowVideoAd(GameObject caller) {
		caller.SendMessage("QualatraVideoAdFinished", false);
	}

	void QualatraShowVideoAdTimed(GameObject caller) {
		caller.SendMessage("QualatraVideoAdFinished", false);
	}
}
