using UnityEngine;

/// <summary>
/// The app's name and query string that the level logger sends with each log.
/// </summary>
public class GlobalVariables : MonoBehaviour {

	public string global_app_name;
	public string global_app_query;
}
