using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The floating points label: StuntMain writes the points and colour into its text.
/// </summary>
public class StuntTextFeedBack : MonoBehaviour {

	public Text text;
}
