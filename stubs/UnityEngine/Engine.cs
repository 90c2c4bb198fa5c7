// Stand-in for the Unity 4 player loop: scenes, messages sent by name, coroutines, the frame and the
// plain physics step. The start (stubs/Player) fills the scene table and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static bool building;
		internal static string pendingLevel;
		static long frames, fixedSteps;

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// A new start: nothing loaded, time 0, PlayerPrefs read again, then the first scene.
		internal static void Boot(string firstScene)
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear(); behaviours.Clear(); routines.Clear(); kept.Clear(); touching.Clear();
			frames = fixedSteps = 0;
			Time.time = 0f;
			Screen.lockCursor = false;
			SiteLockServer.sites.Clear();
			PlayerPrefs.Load();
			Load(firstScene);
		}

		// Builds a prefab: an object that is in no scene, only copied by Instantiate.
		internal static GameObject Prefab(Func<GameObject> build)
		{
			GameObject root = build();
			foreach (GameObject go in Tree(root))
			{
				objects.Remove(go);
				foreach (Component c in go.components) if (c is MonoBehaviour b) behaviours.Remove(b);
			}
			return root;
		}

		static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (kept.Contains(go.transform.root.gameObject)) continue;
				go.destroyed = true;
				objects.Remove(go);
				foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour b) behaviours.Remove(b); }
			}
			routines.RemoveAll(r => r.owner.destroyed);
			Application.loadedLevelName = name;
			Console.WriteLine("scene " + name);
			building = true;
			int first = objects.Count;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Awake(c);
		}

		// One frame of 1/60 s: Start, the fixed steps with physics, Update, coroutines, LateUpdate,
		// OnGUI, then a level that was asked for loads.
		internal static void Frame()
		{
			frames++;
			// Time moves a fixed 1/60 s each frame, however much real time passes, unlike Unity.
			Time.time = (float)(frames / 60.0);
			Time.deltaTime = 1f / 60f;
			GUI.labels.Clear();
			for (MonoBehaviour[] waiting = Running(false); waiting.Length > 0; waiting = Running(false))
				foreach (MonoBehaviour b in waiting)
				{
					b.started = true;
					Send(b, "Start", null);
				}
			while (fixedSteps < frames * 5 / 6)
			{
				fixedSteps++;
				Time.deltaTime = 0.02f;
				foreach (MonoBehaviour b in Running(true)) Send(b, "FixedUpdate", null);
				PhysicsStep();
				Time.deltaTime = 1f / 60f;
			}
			foreach (MonoBehaviour b in Running(true)) Send(b, "Update", null);
			foreach (Coroutine c in routines.ToArray()) Resume(c);
			routines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Running(true)) Send(b, "LateUpdate", null);
			foreach (MonoBehaviour b in Running(true)) Send(b, "OnGUI", null);
			Input.buttonsDown.Clear();
			Input.keysDown.Clear();
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				Load(name);
			}
		}

		static MonoBehaviour[] Running(bool started)
		{
			return behaviours.Where(b => b.started == started && b.enabled && b.gameObject.activeInHierarchy).ToArray();
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
				foreach (GameObject go in Tree(child.gameObject)) yield return go;
		}

		internal static void AwakeTree(GameObject root)
		{
			if (building) return;
			foreach (GameObject go in Tree(root).ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Awake(c);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake", null);
			}
		}

		// Copies an object with its children and their components' fields.
		internal static GameObject Copy(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (!source.activeSelf) copy.SetActive(false);
			Transform t = copy.transform;
			if (parent != null) { t.parent = parent; }
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components) if (!(c is Transform)) c.CopyTo(copy);
			foreach (Transform child in source.transform.children) Copy(child.gameObject, t);
			return copy;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name);
			return methods[(type, name)] = found;
		}

		// Sends a message by name, as Unity does; an exception is printed and the frame goes on.
		internal static void Send(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Report(b, name, e.InnerException); }
		}

		static void Report(MonoBehaviour b, string name, Exception e)
		{
			Console.WriteLine("exception in " + b.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			if (frames > c.steppedFrame && Time.time >= c.resumeAt) Step(c);
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = frames;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { Report(c.owner, c.name ?? "coroutine", e); c.done = true; return; }
			// Only WaitForSeconds holds a routine back; any other yielded value, such as a nested
			// coroutine or WaitForEndOfFrame, resumes it on the next frame, whereas Unity waits
			// for those.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds - 1e-4f : 0f;
		}

		internal static void StopRoutines(GameObject root)
		{
			HashSet<GameObject> tree = new HashSet<GameObject>(Tree(root));
			foreach (Coroutine c in routines) if (tree.Contains(c.owner.gameObject)) c.done = true;
		}

		internal static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider col && col.enabled) yield return col;
		}

		// Moves each body by its velocity; a body that begins to overlap another collider sends
		// OnTriggerEnter (either is a trigger) or bounces on the axis of least overlap and sends
		// OnCollisionEnter.
		static void PhysicsStep()
		{
			Collider[] colliders = Colliders().ToArray();
			touching.RemoveWhere(p => !p.Item1.enabled || !p.Item2.enabled);
			foreach (Collider body in colliders)
			{
				Rigidbody rb = body.attachedRigidbody;
				if (rb == null) continue;
				// Bodies move only by their velocity, with no gravity, drag or rotation, though a
				// Unity Rigidbody falls under gravity by default.
				body.transform.position += rb.velocity * 0.02f;
				foreach (Collider other in colliders)
				{
					if (other == body || !body.enabled || !other.enabled || !other.gameObject.activeInHierarchy) continue;
					Vector3 a0 = body.min, a1 = body.max, b0 = other.min, b1 = other.max;
					bool overlap = a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
					// Only Enter messages are sent in this step; when a pair keeps touching or
					// comes apart, no Stay or Exit message is sent here.
					if (!overlap) { touching.Remove((body, other)); continue; }
					if (!touching.Add((body, other))) continue;
					if (body.isTrigger || other.isTrigger)
					{
						SendAll(body.gameObject, "OnTriggerEnter", other);
						SendAll(other.gameObject, "OnTriggerEnter", body);
						continue;
					}
					// The body rebounds at full speed on one axis and the other collider is not
					// moved; with Unity's default material, which has no bounciness, it would not
					// rebound.
					Bounce(rb, a0, a1, b0, b1);
					Vector3 c = body.transform.position;
					// A single contact point, the body's centre clamped into the other box, stands
					// in for Unity's points on the touching surfaces.
					Vector3 point = new Vector3(Mathf.Clamp(c.x, b0.x, b1.x), Mathf.Clamp(c.y, b0.y, b1.y), Mathf.Clamp(c.z, b0.z, b1.z));
					ContactPoint[] contacts = { new ContactPoint { point = point } };
					SendAll(body.gameObject, "OnCollisionEnter", new Collision { collider = other, gameObject = other.gameObject, contacts = contacts });
					SendAll(other.gameObject, "OnCollisionEnter", new Collision { collider = body, gameObject = body.gameObject, contacts = contacts });
				}
			}
		}

		static void Bounce(Rigidbody rb, Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1)
		{
			float[] push = { Push(a0.x, a1.x, b0.x, b1.x), Push(a0.y, a1.y, b0.y, b1.y), Push(a0.z, a1.z, b0.z, b1.z) };
			int axis = 0;
			for (int i = 1; i < 3; i++) if (Math.Abs(push[i]) < Math.Abs(push[axis])) axis = i;
			Vector3 v = rb.velocity, p = rb.transform.position;
			if (axis == 0) { v.x = Math.Sign(push[0]) * Math.Abs(v.x); p.x += push[0]; }
			if (axis == 1) { v.y = Math.Sign(push[1]) * Math.Abs(v.y); p.y += push[1]; }
			if (axis == 2) { v.z = Math.Sign(push[2]) * Math.Abs(v.z); p.z += push[2]; }
			rb.velocity = v;
			rb.transform.position = p;
		}

		// How far the body must move on one axis to leave the other box, toward its own side.
		static float Push(float a0, float a1, float b0, float b1)
		{
			return (a0 + a1) < (b0 + b1) ? b0 - a1 : b1 - a0;
		}

		static void SendAll(GameObject go, string message, object value)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.enabled && go.activeInHierarchy) Send(b, message, value);
		}
	}
}
