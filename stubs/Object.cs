// Stand-in for the Unity engine: scene objects, their components and the lookups between them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>Copies a GameObject with its children and their components' field values into the scene.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be copied here, and its Awake waits for the next Host.Frame;
			// Unity's Instantiate takes any Object and calls Awake at once.
			var copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return Host.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public static void Destroy (Object obj) {
			// Removal from the scene is immediate here and only GameObjects are accepted; Unity
			// destroys at the end of the frame and can destroy a single component.
			var go = (GameObject)obj;
			Host.Remove(go);
			go.transform.parent = null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component, new() {
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T> () {
			return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public static GameObject Find (string name) { return Host.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Host.Live().Where(g => g.tag == tag).ToArray(); }

		public void SendMessage (string methodName, object value) {
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
				received |= Host.Call(b, methodName, value);
			}
			if (!received) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal IEnumerable<GameObject> Tree () {
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
		}

		internal GameObject Copy (Transform parent) {
			var go = new GameObject(name) { tag = tag, active = active };
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			foreach (var c in components.Where(c => c != transform)) {
				// Fields are shallow copies, so a reference to an object inside the copied tree
				// still points to the original; Unity's Instantiate points such references at the
				// copies.
				go.components.Add(c.Clone(go));
			}
			foreach (var child in transform.children) {
				child.gameObject.Copy(go.transform);
			}
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>
		/// The tag is read-only here; Unity's Component.tag can also be set.
		/// </summary>
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }

		public T GetComponentInParent<T> () {
			for (var t = transform; t != null; t = t.parent) {
				var c = t.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T>(); }

		internal virtual Component Clone (GameObject go) {
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	/// <summary>Keeps its place relative to its parent, so a child moves and turns with it.</summary>
	public class Transform : Component {
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return _parent; }
			set {
				var p = position;
				var r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		/// <summary>A child by name, or a path of names such as "Panel/Title"; inactive children count.</summary>
		public Transform FindChild (string name) {
			var t = this;
			foreach (var part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) break;
			}
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;

		internal override Component Clone (GameObject go) {
			var b = (Behaviour)base.Clone(go);
			b.awoken = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>Runs the named IEnumerator method to its first yield; the host runs the rest.</summary>
		public void StartCoroutine (string methodName) {
			var routine = (IEnumerator)GetType().GetMethod(methodName, Host.Methods).Invoke(this, null);
			if (routine.MoveNext()) Host.routines.Add((this, routine));
		}
	}

	public class WaitForSeconds {
		internal float left;
		public WaitForSeconds (float seconds) { left = seconds; }
	}
}
