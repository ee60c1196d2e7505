using UnityEngine;

/// <summary>
/// Debug screen with two buttons that ask the object named "QualatraVideoAds", if it exists, to
/// show a video ad immediately or on its timer.
/// </summary>
public class example : MonoBehaviour {
	void  OnGUI (){
		if (GUI.Button(new Rect(215, 525, 450, 100), "SHOW VIDEO ADS"))
		{
			if(GameObject.Find("QualatraVideoAds"))
				GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd",gameObject);
		}
		
		if (GUI.Button(new Rect(215, 725, 450, 100), "SHOW VIDEO ADS when Time is arrived"))
		{
			if(GameObject.Find("QualatraVideoAds"))
				GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAdTimed",gameObject);
		}
	}
	
	/// <summary>
	/// Callback sent back to this object when the ad ends; it loads scene index 2 whether or not
	/// the video played.
	/// </summary>
	public void QualatraVideoAdFinished(bool videoPlayStatus){
		Debug.Log("I'm Back. Video Played? "+videoPlayStatus);
		Application.LoadLevel(2);
	}
}
