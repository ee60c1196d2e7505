/*
 * Holds Windows ad-banner settings and relays banner commands through public delegates, passing
 * this component so each handler can read the ids, size and alignement. Start resolves the
 * placement string, fills empty ids with placeholders, picks the WSA or phone set by platform and
 * raises displayAdsEvent. ShowAd, RefreshAd and RemoveAd drive the adOK and error flags that
 * CheckAd reports, and a string written into ErrorReceived becomes the error flag. In test mode
 * OnGUI maps touches and keys to the same events.
 */
using UnityEngine;

public class QualatraWindowsPhoneAdapter : MonoBehaviour
{
	[HideInInspector]
	public string wpAdUnitId = string.Empty;
	[HideInInspector]
	public string wpApplicationId = string.Empty;
	
	public string wpApplicationIdWSA = string.Empty;
	public string wpAdUnitIdWSA = string.Empty;
	
	[Space(10)]
	public string wpApplicationIdPhone = string.Empty;
	public string wpAdUnitIdPhone = string.Empty;
	
	[Space(20)]
	public int widthWSA= 728;
	public int heightWSA =90;
	public int widthPhone = 480;
	public int heightPhone =80;
	
	[HideInInspector]
	public int width = 480;
	[HideInInspector]
	public int height =80;
	[HideInInspector]
	public string alignement = "top";

	/// <summary>
	/// Only this enum is set in the inspector; Start and createBanner turn it into the alignement
	/// string that handlers read.
	/// </summary>
	public enum placementEnum {
		bot = 0,
		top,
		right,
		left
	}
	
	[SerializeField]
	public placementEnum adAlignement = placementEnum.top;
	/// <summary>
	/// Set by createBanner and never cleared, so RemoveAd raises hideAdsEvent only once a banner
	/// has been created.
	/// </summary>
	bool _bannerCreated;
	
	public string ErrorReceived;
	
	[Space(20)]
	public bool DebugOn =false;
	public bool test = false;

	bool error = false;
	bool adOK = false;
	
	public delegate void ErrorMessage(object arg);
	public delegate void ChangeAlignement(object arg);
	public delegate void SetId(object arg);
	public delegate void DisplayAds(object arg);
	public delegate void HideAds(object arg);
	public delegate void ResizeAds(object arg);
	
	public DisplayAds displayAdsEvent;
	public HideAds hideAdsEvent;
	public ResizeAds resizeAdsEvent;
	public ChangeAlignement changeAlignementEvent;
	public SetId setIdEvent;

	void  Start (){
		
		if(DebugOn){
			Debug.Log("KCWPHA - start with windows banner - 0");
		}
		if(adAlignement == placementEnum.left){
			alignement = "left";
		}
		if(adAlignement == placementEnum.bot){
			alignement = "bot";
		}
		if(adAlignement == placementEnum.top){
			alignement = "top";
		}
		if(adAlignement == placementEnum.right){
			alignement = "right";
		}
		if(DebugOn){
			Debug.Log("KCWPHA - alignment: "+alignement);
		}
		
		if(DebugOn){
			Debug.Log("KCWPHA - start with windows banner - 1");
		}
		// An empty id is replaced by a placeholder with a warning, so the platform selection below
		// never copies an empty string.
		if(wpAdUnitIdPhone == string.Empty){
			Debug.LogWarning("NO Ad-Unit-ID FOR Windows Ads on Windows Phone FOUND!!!! - Setting id to standard id.");
			wpAdUnitIdPhone = "YOUR_PHONE_AD_UNIT_ID";
		}
		
		if(wpApplicationIdPhone == string.Empty){
			Debug.LogWarning("NO Application-ID FOR Windows Ads on Windows Phone FOUND!!!! - Setting id to standard id.");
			wpApplicationIdPhone = "YOUR_PHONE_APPLICATION_ID";
		}
		
		if(wpAdUnitIdWSA == string.Empty){
			Debug.LogWarning("NO Ad-Unit-ID FOR Windows Ads on Windows WSA FOUND!!!! - Setting id to standard id.");
			wpAdUnitIdWSA = "YOUR_WSA_AD_UNIT_ID";
		}
		
		if(wpApplicationIdWSA == string.Empty){
			Debug.LogWarning("NO Application-ID FOR Windows Ads on Windows WSA FOUND!!!! - Setting id to standard id.");
			wpApplicationIdWSA = "YOUR_WSA_APPLICATION_ID";
		}
		
		// The Metro player platforms get the WSA set, 728 by 90 by default. Every other platform,
		// the editor included, gets the phone set of 480 by 80.
		if(Application.platform == RuntimePlatform.MetroPlayerX64 || 
		Application.platform == RuntimePlatform.MetroPlayerX86 || 
		Application.platform == RuntimePlatform.MetroPlayerARM){ //WINDOWS 10- for one Universal WP
			wpApplicationId = wpApplicationIdWSA;
			wpAdUnitId = wpAdUnitIdWSA;
			width = widthWSA;
			height = heightWSA;
		}else{ //WINDOWS PHONE 8 OR ABOVE - RUNS ON WINDOWS PHONE
			wpApplicationId = wpApplicationIdPhone;
			wpAdUnitId = wpAdUnitIdPhone;
			width = widthPhone;
			height = heightPhone;
		}
		
		// Test mode replaces the ids after platform selection, so it wins over both sets.
		if(test){
			if(DebugOn){
				Debug.Log("KCWPHA - Test mode ON - Keys replaced");
			}
			wpApplicationId = "YOUR_TEST_APPLICATION_ID";
			wpAdUnitId = "YOUR_TEST_AD_UNIT_ID";
		}
		if(DebugOn){
			Debug.Log("KCWPHA - start with windows banner - End Start()");
		}
		// Raised once the ids and size are chosen, so the native side shows the first banner with them.
		if(displayAdsEvent!=null){
			displayAdsEvent(this);
		}
	}
	
	/// <summary>
	/// The alignement string is re-derived from the enum here, which undoes any value set by the
	/// test-mode arrow keys.
	/// </summary>
	public void createBanner() {
		if(DebugOn){
			Debug.Log("KCWPHA - creating banner");
		}
		_bannerCreated = true;
		if(adAlignement == placementEnum.left){
			alignement = "left";
		}
		if(adAlignement == placementEnum.bot){
			alignement = "bot";
		}
		if(adAlignement == placementEnum.top){
			alignement = "top";
		}
		if(adAlignement == placementEnum.right){
			alignement = "right";
		}
		if(changeAlignementEvent!=null){
			changeAlignementEvent(this);
		}
		
		if(displayAdsEvent!=null){
			displayAdsEvent(this);
		}
		adOK =true;
    }
		
	public void RemoveAd(){
		
		if(DebugOn){
			Debug.Log("KCWPHA - removing banner");
		}
		adOK = false;
		error = false;
		if(_bannerCreated) {
			if(hideAdsEvent != null){
				hideAdsEvent(this);
        	}
		}
    }
	
	/// <summary>
	/// Clears both flags before createBanner sets adOK again, so an earlier error no longer shows
	/// in CheckAd.
	/// </summary>
	public void ShowAd(){
		adOK = false;
		error = false;
		createBanner();
    }

	public void RefreshAd(){
		error = false;
		if(_bannerCreated){
			adOK = true;
		}else{
			adOK = false;
		}
		createBanner();
	}	
	
	/// <summary>
	/// Editor platforms always report adNotOK. Elsewhere an error wins over adOK, and the result is
	/// always one of the strings error, adOK or adNotOK.
	/// </summary>
	public string CheckAd(){
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
			return "adNotOK";
		}
		
		if(error){ //error happened
			return "error";
		}else
		if(adOK){ //if no error, check if ok
			return "adOK";
		}
		
		//default
      	return "adNotOK";
   	}
		
	/// <summary>
	/// Polling turns a string written from outside into the error flag and clears the field, so
	/// each error is logged once.
	/// </summary>
	void Update(){
		if(ErrorReceived != null){
			if(DebugOn){
				Debug.Log("KCWPHA - ErrorReceived with Windows Ads: "+ErrorReceived);
			}
			ErrorReceived = null;
			error = true;
		}
	}
	
	void OnGUI ( ){
		if(test){
			var count =0;
			// Only touches still in progress are counted: two fingers raise displayAdsEvent and
			// three raise hideAdsEvent.
			foreach (Touch touch in Input.touches) {
				if( (touch.phase != TouchPhase.Canceled) && (touch.phase != TouchPhase.Ended) ){
					count =count+1;
				}
	    	}
			
			if(count == 2){ // only for testing - do not use for production
				Debug.Log("Fingercount1"+count);
				if(displayAdsEvent!=null){
					Debug.Log("Fingercount2"+count);
					displayAdsEvent(this);
				}
			} else	if(count == 3){
				if(hideAdsEvent!=null){
					hideAdsEvent(this);
				}
			}
			
			// GetKey stays true while a key is held, and OnGUI runs once per GUI event, so a held
			// key raises its event several times per frame.
			if(Input.GetKey( KeyCode.A)){
				Debug.Log("display ad"+count);
				if(displayAdsEvent!=null){ displayAdsEvent(this); }
			}
			
			if(Input.GetKey( KeyCode.Q)){
				Debug.Log("hide ad"+count+hideAdsEvent);
				if(hideAdsEvent!=null){ hideAdsEvent(this); }
			}
			
			if(Input.GetKey( KeyCode.C)){
				Debug.Log("create ad"+count);
				if(setIdEvent!=null){ setIdEvent(this); }
			}
			
			if(Input.GetKey( KeyCode.UpArrow)){
				alignement="top";
				if(changeAlignementEvent!=null){
					changeAlignementEvent(this);
				}
			}
			
			if(Input.GetKey( KeyCode.DownArrow)){
				alignement="bot";
				if(changeAlignementEvent!=null){
					changeAlignementEvent(this);
				}
			}
			
			if(Input.GetKey( KeyCode.RightArrow)){
				alignement="right";
				if(changeAlignementEvent!=null){
					changeAlignementEvent(this);
				}
			}
			
			if(Input.GetKey( KeyCode.LeftArrow)){
				alignement="left";
				if(changeAlignementEvent!=null){
					changeAlignementEvent(this);
				}
			}
			
			// W and S change both sides by 10 on each call, and the size is not clamped, so
			// holding S can drive it below zero.
			if(Input.GetKey(KeyCode.W)){
				height = height+10;
				width = width +10;
				if(resizeAdsEvent!=null){
					resizeAdsEvent(this);
				}
			}
			
			if(Input.GetKey(KeyCode.S)){
				height = height-10;
				width = width -10;
				if(resizeAdsEvent!=null){
					resizeAdsEvent(this);
				}
			}
		}
	}
}
