// Stand-in for the engine's sprites, text, sound, animator, camera and UI (UnityEngine,
// UnityEngine.UI): each keeps its state and makes no picture and no sound. Sprites and clips are
// blank named placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Component
	{
		public float volume = 1, pitch = 1;
		public bool isPlaying;
		public List<AudioClip> played = new List<AudioClip>();
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	public class Animator : Component
	{
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) => parameters[name] = value;
		/// <summary>
		/// In this stub a trigger stays true until something resets it, unlike Unity, which clears
		/// a trigger once a transition uses it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is true;
	}

	// Orthographic, on a screen of a fixed size.
	public class Camera : Component
	{
		public const float pixelWidth = 800, pixelHeight = 480;
		public float orthographicSize = 5;
		float halfWidth => orthographicSize * pixelWidth / pixelHeight;

		/// <summary>
		/// Looks for a live object named Main Camera, unlike Unity's Camera.main, which takes the
		/// first enabled camera tagged MainCamera, whatever its name.
		/// </summary>
		public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * halfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}
