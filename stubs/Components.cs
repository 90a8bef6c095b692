// Stand-in for the Unity engine: the built-in components that the scripts use.
namespace UnityEngine {
	/// <summary>Its velocity moves its object each frame.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	/// <summary>A sphere of the given radius around its object.</summary>
	public class Collider : Component {
		public bool isTrigger;
		public float radius = 1.0f;
	}

	public class Collision {
		public GameObject gameObject;
		public Rigidbody rigidbody;
	}

	/// <summary>Drives its object straight toward the destination at its speed.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		bool hasPath;
		Vector3 destination;

		public bool SetDestination (Vector3 target) {
			destination = target;
			return hasPath = true;
		}

		public float remainingDistance { get { return hasPath ? (destination - transform.position).magnitude : 0.0f; } }

		void Update () {
			if (hasPath) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

	/// <summary>Plays until stopped.</summary>
	public class Animation : Behaviour {
		public bool isPlaying;
		public bool Play () { return isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	/// <summary>Animates nothing: the parameters the scripts set are not kept.</summary>
	public class Animator : Behaviour {
		public float speed = 1.0f;
		public void SetFloat (string name, float value) { }
		public void SetInteger (string name, int value) { }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}

	public class AudioListener : Behaviour { }
}
