/*
 * Drives one level button in a selection menu. At start it reads the level number from its child
 * Text and unlocks the button when a saved flag for that level equals 1. It then lights as many
 * child Star objects, in child order, as the saved star count. StartLevel hands the scene name and
 * ID to LevelSelection only when the button is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelLockControl : MonoBehaviour 
{
	public GameObject Lock;
	private List<GameObject> Stars = new List<GameObject>();
	public bool Unlocked;
	public int StarsEarned;
	public int LevelID;
	public string LevelToLoad;
	public LevelSelection LevelManager;
	
	// Use this for initialization
	void Start () 
	{
		Button thisButton = GetComponent<Button>();
		
		foreach (Transform childTransform in transform) 
		{
			GameObject child = childTransform.gameObject; 
			if(child.name == "Star"){
				Stars.Add(child);
			}
			if(child.name == "Text"){
				// A shown number of 4 gives LevelID 6, so the keys "6" and "stars6" are read and
				// StartLevel loads LevelToLoad followed by "4".
				LevelID = int.Parse(child.GetComponent<Text>().text) + 2;
			}
		}
		
		if(PlayerPrefs.HasKey(LevelID.ToString()) && PlayerPrefs.GetInt(LevelID.ToString()) == 1){
			Unlocked = true;
		}
		
		foreach(GameObject star in Stars){
			star.SetActive(false);
		}
		
		if(!Unlocked){
			thisButton.interactable = false;
			Lock.SetActive(true);
		}else{
			Lock.SetActive(false);
			
			if(PlayerPrefs.HasKey("stars"+LevelID.ToString())){ 
				StarsEarned = int.Parse(PlayerPrefs.GetString("stars"+LevelID.ToString()));
			}
			
			thisButton.interactable = true;
			
			if(StarsEarned >= 1){
				Stars[0].SetActive(true);
			}
			if(StarsEarned >= 2){
				Stars[1].SetActive(true);
			}
			if(StarsEarned >= 3){
				Stars[2].SetActive(true);
			}
		}
	}
	
	public void StartLevel(){
		if(Unlocked){
			LevelManager.LoadLevel(LevelToLoad + (LevelID -2).ToString(),LevelID);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
