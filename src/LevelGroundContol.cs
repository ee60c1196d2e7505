/*
 * Restyles a level's scenery at start from its ID, which it reads from a StuntMain on the same
 * object. The ID picks one of four ground types, and the type picks an index into the parallel
 * color and splat-texture lists. For two of the types it also picks the prefabs that replace
 * placeholder objects under two holders. All four scene objects are found by name, so each must
 * exist when Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGroundContol : MonoBehaviour
{
	public MeshRenderer IslandRenderer;
	
	public Material TrackMaterial1;
	public Material TrackMaterial2;
	public Material TrackMaterial3;
	
	/// <summary>
	/// Index 0 to 3 matches Normal, Grass, Dirt and Ice in TypeEnum order, and the same holds for
	/// the TrackColor lists, so each list needs an entry for every type that can be chosen.
	/// </summary>
	public List<Texture> SplatR;
	public List<Texture> SplatG;
	public List<Texture> SplatB;
	
	public List<Color> TrackColor1;
	public List<Color> TrackColor2;
	public List<Color> TrackColor3;
	
	public enum TypeEnum
	{
		Normal,
		Grass,
		Dirt,
		Ice,
	};
	
	public TypeEnum Type;
	
	public Transform TreeHolder;
	public GameObject TreePrefab;
	public GameObject RockPrefab;
	
	public Transform PalmHolder;
	public GameObject SmallRockPrefab;
	
	public Renderer SkidMarkRenderer;
	public Texture SkidMarkSand;
	public Texture SkidMarkGrass;
	public Texture SkidMarkIce;
	
	public int level;
	
	// Use this for initialization
	void Start () {
		// Worked example: ThisLevelID 9 gives level 7, which falls in 6 to 10 and selects Grass,
		// so index 1 of every list is used.
		level = GetComponent<StuntMain>().ThisLevelID - 2;
		
		// Levels 16 to 20 also map to Normal, and negative levels fall into the first branch. A
		// level of 21 or more matches no branch and leaves Type at its inspector value; no range
		// here assigns Ice.
		if(level < 6){
			Type = TypeEnum.Normal;
		}else if(level > 5 && level < 11){
			Type = TypeEnum.Grass;
		}else if(level > 10 && level < 16){
			Type = TypeEnum.Dirt;
		}else if(level > 15 && level < 21){
			Type = TypeEnum.Normal;
		}
		
		TreeHolder = GameObject.Find("PalmHolder").GetComponent<Transform>();
		PalmHolder = GameObject.Find("BananaPlants").GetComponent<Transform>();
		
		SkidMarkRenderer = GameObject.Find("RCCSkidmarksManager").GetComponent<Renderer>();
		// Reading material gives the island renderer its own material instance, while the
		// TrackMaterial fields are written directly.
		IslandRenderer = GameObject.Find("island").GetComponent<MeshRenderer>();
		
		if(Type == TypeEnum.Normal){
			TrackMaterial1.SetColor("_Color1",TrackColor1[0]);
			TrackMaterial1.SetColor("_Color2",TrackColor2[0]);
			TrackMaterial1.SetColor("_Color3",TrackColor3[0]);
			
			TrackMaterial2.SetColor("_Color1",TrackColor1[0]);
			TrackMaterial2.SetColor("_Color2",TrackColor2[0]);
			TrackMaterial2.SetColor("_Color3",TrackColor3[0]);
			
			TrackMaterial3.color = TrackColor2[0];
			
			IslandRenderer.material.SetTexture ("_Splat_R", SplatR[0]);
			IslandRenderer.material.SetTexture ("_Splat_G", SplatG[0]);
			IslandRenderer.material.SetTexture ("_Splat_B", SplatB[0]);
		}
		
		// Grass swaps each tree placeholder for TreePrefab at the same position and rotation and
		// leaves the second holder as it is.
		if(Type == TypeEnum.Grass){
			// The holder itself is in the list; only its children are replaced by prefabs.
			foreach(Transform child in TreeHolder.GetComponentsInChildren<Transform>()) {
				if(child != TreeHolder){
					Instantiate(TreePrefab, child.position, child.rotation);
					Destroy(child.gameObject);
				}
			}
			
			TrackMaterial1.SetColor("_Color1",TrackColor1[1]);
			TrackMaterial1.SetColor("_Color2",TrackColor2[1]);
			TrackMaterial1.SetColor("_Color3",TrackColor3[1]);
			
			TrackMaterial2.SetColor("_Color1",TrackColor1[1]);
			TrackMaterial2.SetColor("_Color2",TrackColor2[1]);
			TrackMaterial2.SetColor("_Color3",TrackColor3[1]);
			
			TrackMaterial3.color = TrackColor2[1];
			
			IslandRenderer.material.SetTexture ("_Splat_R", SplatR[1]);
			IslandRenderer.material.SetTexture ("_Splat_G", SplatG[1]);
			IslandRenderer.material.SetTexture ("_Splat_B", SplatB[1]);
		}
		
		if(Type == TypeEnum.Dirt){
			// GetComponentsInChildren returns a fixed array that also holds deeper descendants,
			// and Destroy is deferred to the end of the frame, so destroying objects inside the
			// loop does not disturb it.
			foreach(Transform child in TreeHolder.GetComponentsInChildren<Transform>()) {
				if(child != TreeHolder){
					Instantiate(RockPrefab, child.position, child.rotation);
					Destroy(child.gameObject);
				}
			}
			
			// Dirt also replaces the second holder's placeholders with SmallRockPrefab.
			foreach(Transform child in PalmHolder.GetComponentsInChildren<Transform>()) {
				if(child != PalmHolder){
					Instantiate(SmallRockPrefab, child.position, child.rotation);
					Destroy(child.gameObject);
				}
			}
			
			TrackMaterial1.SetColor("_Color1",TrackColor1[2]);
			TrackMaterial1.SetColor("_Color2",TrackColor2[2]);
			TrackMaterial1.SetColor("_Color3",TrackColor3[2]);
			
			TrackMaterial2.SetColor("_Color1",TrackColor1[2]);
			TrackMaterial2.SetColor("_Color2",TrackColor2[2]);
			TrackMaterial2.SetColor("_Color3",TrackColor3[2]);
			
			TrackMaterial3.color = TrackColor2[2];
			
			IslandRenderer.material.SetTexture ("_Splat_R", SplatR[2]);
			IslandRenderer.material.SetTexture ("_Splat_G", SplatG[2]);
			IslandRenderer.material.SetTexture ("_Splat_B", SplatB[2]);
			
			SkidMarkRenderer.material.mainTexture = SkidMarkIce;
		}
		
		// Ice changes only colors and splat textures; no placeholders are swapped and the
		// skid-mark texture is left as it is.
		if(Type == TypeEnum.Ice){
			TrackMaterial1.SetColor("_Color1",TrackColor1[3]);
			TrackMaterial1.SetColor("_Color2",TrackColor2[3]);
			TrackMaterial1.SetColor("_Color3",TrackColor3[3]);
			
			TrackMaterial2.SetColor("_Color1",TrackColor1[3]);
			TrackMaterial2.SetColor("_Color2",TrackColor2[3]);
			TrackMaterial2.SetColor("_Color3",TrackColor3[3]);
			
			TrackMaterial3.color = TrackColor2[3];
			
			IslandRenderer.material.SetTexture ("_Splat_R", SplatR[3]);
			IslandRenderer.material.SetTexture ("_Splat_G", SplatG[3]);
			IslandRenderer.material.SetTexture ("_Splat_B", SplatB[3]);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
