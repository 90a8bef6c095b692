// Stand-in for the Unity engine: the player loop that runs the scripts of the scene the host builds.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Empties the scene before the host builds another.</summary>
		public static void Clear () {
			scene.Clear();
			routines.Clear();
			touching.Clear();
		}

		/// <summary>Takes an object the host built out of the scene, for Instantiate to copy in.</summary>
		public static GameObject Prefab (GameObject go) {
			Remove(go);
			return go;
		}

		internal static void Remove (GameObject go) {
			foreach (var g in go.Tree()) scene.Remove(g);
		}

		internal static List<GameObject> Live () { return scene.Where(g => g.activeInHierarchy).ToList(); }

		static List<Behaviour> Scripts () { return Live().SelectMany(g => g.components.OfType<Behaviour>()).ToList(); }

		static bool Alive (Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy && scene.Contains(b.gameObject); }

		/// <summary>One frame of the given length: Awake, Start, physics, Update, coroutines, OnGUI.</summary>
		public static void Frame (float seconds = 0.02f) {
			Time.frame = seconds;
			foreach (var b in Scripts().Where(b => !b.awoken)) {
				b.awoken = true;
				// Awake here waits for the next Frame, unlike Unity, which calls Awake as soon as
				// an object is loaded or instantiated.
				Call(b, "Awake", null);
			}
			foreach (var b in Scripts().Where(b => b.enabled && !b.started)) {
				b.started = true;
				Call(b, "Start", null);
			}
			if (Time.timeScale > 0) Physics();
			foreach (var b in Scripts().Where(b => b.started)) {
				if (Alive(b)) Call(b, "Update", null);
			}
			foreach (var r in routines.ToList()) {
				if (!scene.Contains(r.owner.gameObject)) routines.Remove(r);
				if (!Alive(r.owner) || r.routine.Current is WaitForSeconds w && (w.left -= Time.deltaTime) > 0) continue;
				if (!r.routine.MoveNext()) routines.Remove(r);
			}
			GUI.drawn.Clear();
			foreach (var b in Scripts()) {
				if (Alive(b)) Call(b, "OnGUI", null);
			}
		}

		public static void Frames (int count) {
			for (int i = 0; i < count; i++) Frame();
		}

		/// <summary>The editor's gizmo pass.</summary>
		public static void DrawGizmos () {
			Gizmos.lines.Clear();
			foreach (var b in Scripts()) Call(b, "OnDrawGizmos", null);
		}

		static void Physics () {
			var live = Live();
			foreach (var body in live.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null)) {
				// Bodies here move only by their velocity; a Unity Rigidbody also has gravity,
				// drag and collision response.
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var colliders = live.SelectMany(g => g.components.OfType<Collider>()).ToList();
			var bodied = colliders.Where(c => c.GetComponentInParent<Rigidbody>() != null).ToHashSet();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					bool body = bodied.Contains(a) || bodied.Contains(b);
					bool near = body && (a.transform.position - b.transform.position).magnitude <= a.radius + b.radius;
					if (near == touching.Contains((a, b))) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (near) {
						touching.Add((a, b));
						Send(a, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : Hit(b));
						Send(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : Hit(a));
					} else {
						touching.Remove((a, b));
						// Only trigger pairs get an exit message here; Unity also sends
						// OnCollisionExit when solid colliders part.
						if (trigger) {
							Send(a, "OnTriggerExit", b);
							Send(b, "OnTriggerExit", a);
						}
					}
				}
			}
		}

		static object Hit (Collider other) {
			return new Collision { gameObject = other.gameObject, rigidbody = other.GetComponentInParent<Rigidbody>() };
		}

		static void Send (Collider to, string message, object other) {
			foreach (var b in to.gameObject.components.OfType<Behaviour>().ToList()) {
				if (Alive(b)) Call(b, message, other);
			}
		}

		internal static bool Call (Behaviour b, string name, object arg) {
			var method = b.GetType().GetMethod(name, Methods);
			if (method == null) return false;
			method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
			return true;
		}
	}
}
