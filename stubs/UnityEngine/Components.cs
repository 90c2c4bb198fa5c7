// Stand-in for the Unity 4 engine: cameras, rendering, physics, sound, particles, animation and GUI.
// Nothing is drawn or heard: values are kept, and sounds are printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear }
	public enum TextAnchor { MiddleCenter, LowerCenter }
	public enum TextAlignment { Center }

	// The GUI camera's mapping: an orthographic camera whose screen height spans 2 world units.
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera; this checks only that the
		/// object is active, not the camera's own enabled flag.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>
		/// Every camera maps as an orthographic one facing +Z, whatever its projection or rotation;
		/// Unity uses the camera's real projection and reads p.z as a distance from the camera, not
		/// as a plain offset.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float half = Screen.height / 2f;
			return transform.position + new Vector3((p.x - Screen.width / 2f) / half, (p.y - half) / half, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float half = Screen.height / 2f;
			Vector3 d = p - transform.position;
			return new Vector3(d.x * half + Screen.width / 2f, d.y * half + half, d.z);
		}

		/// <summary>
		/// The ray always runs along world +Z, while in Unity it follows the camera's view
		/// direction.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }
	}

	public class Shader
	{
		public string name;
		/// <summary>
		/// Any name gives a shader here, whereas Unity's Shader.Find gives null for a name it does
		/// not know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public Texture(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; values = new Dictionary<string, object>(source.values); }

		public void SetColor(string property, Color color) { values[property] = color; }
		public Color GetColor(string property) { return values.TryGetValue(property, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string property, float value) { values[property] = value; }
		public void SetTexture(string property, Texture texture) { values[property] = texture; }
		public void SetTextureOffset(string property, Vector2 offset) { values[property + " offset"] = offset; }
		public Vector2 GetTextureOffset(string property) { return values.TryGetValue(property + " offset", out object v) ? (Vector2)v : new Vector2(0, 0); }
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }

		// Each copy gets its own materials, as Unity's renderers do.
		internal override Component CopyTo(GameObject target)
		{
			Renderer copy = (Renderer)base.CopyTo(target);
			copy.materials = Array.ConvertAll(materials, m => m == null ? null : new Material(m));
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public Font font;
		public string text;
		public float characterSize;
		public int fontSize;
		public Color color;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color;
		internal static readonly List<string> labels = new List<string>();
		public static void Label(Rect position, string text) { labels.Add(text); }
	}

	// Every collider is a box along the axes, the size of the object's scale.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		internal Vector3 min { get { return transform.position - Half(); } }
		internal Vector3 max { get { return transform.position + Half(); } }
		Vector3 Half() { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f; }
	}

	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
		/// <summary>
		/// Mass is taken as 1 and the step as 0.02 s, so force times 0.02 goes straight into
		/// velocity; Unity divides by the body's mass.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * 0.02f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// Does nothing, where Unity would set the body spinning.
		/// </summary>
		public void AddTorque(Vector3 torque) { }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }

		// The nearest enabled collider on the ray; one that the ray starts inside is ignored.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (Collider c in Engine.Colliders())
			{
				Vector3 min = c.min, max = c.max;
				if (Inside(origin.x, min.x, max.x) && Inside(origin.y, min.y, max.y) && Inside(origin.z, min.z, max.z)) continue;
				float near = 0f, far = float.MaxValue;
				if (!Slab(origin.x, d.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
					|| !Slab(origin.z, d.z, min.z, max.z, ref near, ref far)) continue;
				if (near < hit.distance) hit = new RaycastHit { transform = c.transform, distance = near };
			}
			return hit.transform != null;
		}

		static bool Inside(float v, float min, float max) { return v > min && v < max; }

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (d == 0f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip(string name) { this.name = name; }
	}

	// Plays nothing: prints "sound NAME" and "stop NAME".
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, while in Unity it turns false once a clip that does not
		/// loop has ended.
		/// </summary>
		public void Play() { isPlaying = true; Console.WriteLine("sound " + clip?.name); }
		public void Stop() { isPlaying = false; Console.WriteLine("stop " + clip?.name); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip?.name); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true, loop = true;
		public Color startColor;
		public float startSize;
		internal bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

		internal override Component CopyTo(GameObject target)
		{
			Animator copy = (Animator)base.CopyTo(target);
			copy.bools = new Dictionary<string, bool>(bools);
			return copy;
		}
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal string playing;

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
		internal void AddClip(string name) { states[name] = new AnimationState(); }
		/// <summary>
		/// Only records the name and switches at once, with no blend; Unity's CrossFade fades
		/// between clips over time.
		/// </summary>
		public void CrossFade(string name) { playing = name; }
	}
}
