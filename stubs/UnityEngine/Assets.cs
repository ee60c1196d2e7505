// Stand-in for the Unity engine (not Unity's code): assets and the components that hold them.
// Nothing is drawn, played or simulated; the host sets what the physics would report.
using System.Collections.Generic;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Font : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public class Material : Object {
		public Color color;
		public Texture mainTexture;
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public void SetColor(string property, Color value) { properties[property] = value; }
		public Color GetColor(string property) { return (Color)properties[property]; }
		public void SetTexture(string property, Texture value) { properties[property] = value; }
		public Texture GetTexture(string property) { return (Texture)properties[property]; }
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class WheelCollider : Component {
		/// <summary>
		/// Here isGrounded is a settable field that starts true; in Unity it is read-only and set
		/// by the physics.
		/// </summary>
		public bool isGrounded = true;
	}

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	public class Animator : Behaviour {
		int state;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>
		/// string.GetHashCode can differ between runs on .NET, unlike Unity's StringToHash, which
		/// is stable.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }
		public void Play(string stateName) { state = StringToHash(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = state }; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
	}
}
