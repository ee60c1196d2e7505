using UnityEngine;

/// <summary>
/// Loads the level scene that a level button asks for.
/// </summary>
public class LevelSelection : MonoBehaviour {

	public void LoadLevel(string sceneName, int levelID){
		Application.LoadLevelAsync(sceneName);
	}
}
