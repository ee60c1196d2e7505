/*
 * Sends a level result to a remote stats endpoint as a form post. makeLog starts a coroutine that,
 * when any network is reachable, adds the level, group and result fields plus every key=value pair
 * of an app query string, then waits for the request to finish. A single instance survives scene
 * loads, so callers can reach it through the static field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the first instance in the static field and survives scene loads; later copies destroy
/// themselves.
/// </summary>
public class QualatraLevelLogs : MonoBehaviour
{
	public static QualatraLevelLogs instance;
	public GameObject GlobalVariables;

	void Awake(){
		if (null != instance){
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void  Start (){
		DontDestroyOnLoad(gameObject);
	}
	
	public void makeLog (int currentLevel, int currentGroup, string sucess){
		StartCoroutine(log (currentLevel, currentGroup, sucess));
	}
	
	IEnumerator log (int myLevel, int myGroup, string sucess){
		if(Application.internetReachability != NetworkReachability.NotReachable){
			WWWForm form = new WWWForm();
			string global_app_query = "own_apps=com.example.Guns|com.example.OrbWarsStarBattle&app_ver=com.example.test&r_adtype=l&app_name=test&app_id=com.example.test&app_la=de&app_code=1&user_id=test&udid=test&vers_incr=89015.2&vers_rel=4.0.4&vers_sdk=15&build_board=unknown&build_brand=htc_europe&build_dev=endeavoru&build_display=IMM76D&build_fingerprint=htc_europe%2Fendeavoru%2Fendeavoru%3A4.0.4%2FIMM76D%2F89015.2%3Auser%2Frelease-keys&build_host=ABM041&build_id=IMM76D&build_model=HTC+One+X&build_product=endeavoru&build_tags=release-keys&build_time=1344347715000&build_type=user&build_user=unknown&disp_ver=2&dev_width=720&dev_height=1280&dev_density=2.0";
			string global_app_name = "qualatragameessentials";
			
			// When the global-variables object exists, its app name and query replace both
			// defaults set above.
			if(GameObject.Find("_KC Global Variable - do not destroy")){
				GlobalVariables myScript = (GlobalVariables)GameObject.Find("_KC Global Variable - do not destroy").GetComponent(typeof(GlobalVariables));
				global_app_name = myScript.global_app_name;
				global_app_query = myScript.global_app_query;
			}
			
			string myURL = "http://"+global_app_name+".android.stats.example/android/ad/pread/a.pl";	  
			form.AddField( "a",myLevel);
			form.AddField( "g",myGroup);
			form.AddField( "s",sucess);
			
			// The query is split on '&' and then on '='. An empty key is skipped, and every other
			// pair must contain '=', or reading parameterSplit[1] goes past the array.
			string[] postArray = global_app_query.Split("&"[0]);
			foreach (string parameter in postArray) {
				string[] parameterSplit = parameter.Split("="[0]);
				if(parameterSplit[0] != string.Empty){
					form.AddField(parameterSplit[0],parameterSplit[1]);
				}
			}
			
			// The response is only waited for and never read; then the request is released.
			var w = new WWW(myURL,form);
			yield return w;
			w.Dispose();
		}
	}
}
