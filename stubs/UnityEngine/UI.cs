// Stand-in for the Unity engine's UI module (not Unity's code): components that hold what a screen shows.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
		public Font font;
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Slider : Behaviour {
		public float value;
	}
}
