// Stand-in for Unity's engine (UnityEngine): animation, audio, textures and the immediate-mode GUI.
// They hold state; nothing is rendered or heard. What OnGUI draws in a frame is kept as (rect, text).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationState {
		public float speed = 1;
	}

	public class Animation : Behaviour {
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public void Play(string animation) { playing = animation; }
		public void CrossFade(string animation) { playing = animation; }
		public void CrossFade(string animation, float fadeLength) { playing = animation; }
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { isPlaying = true; }

		// Plays on a new object that removes itself.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			AudioSource source = new GameObject("One shot audio").AddComponent<AudioSource>();
			source.transform.position = position;
			source.clip = clip;
			source.Play();
			Object.Destroy(source.gameObject, 1);
		}
	}

	public class AudioListener {
		public static bool pause;
	}

	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class MeshRenderer : Component {
		// Each renderer gets its own material, as Unity's material property does.
		[NonSerialized] Material own;
		public Material material { get { return own ? own : own = new Material(); } }
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyle {
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI {
		// Unity's built-in skin is in use while none is set.
		static GUISkin chosen, builtIn = new GUISkin();
		public static GUISkin skin { get { return chosen ? chosen : builtIn; } set { chosen = value; } }
		public static Color color;
		public static List<(Rect rect, string text)> drawn = new List<(Rect rect, string text)>();

		// A click handed to the stand-in for the next frame, in screen coordinates.
		public static Vector3? click;

		public static void Box(Rect position, string text) { drawn.Add((position, text)); }
		public static void Label(Rect position, string text) { drawn.Add((position, text)); }
		public static void DrawTexture(Rect position, Texture image) {}

		public static bool Button(Rect position, string text) {
			drawn.Add((position, text));
			return click.HasValue && click.Value.x >= position.x && click.Value.x < position.x + position.width
				&& click.Value.y >= position.y && click.Value.y < position.y + position.height;
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor {
		public static CursorLockMode lockState;
		public static bool visible = true;
	}
}
