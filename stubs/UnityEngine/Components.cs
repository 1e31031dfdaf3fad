// Stand-in for the Unity engine: cameras, physics, rendering, animation and sound. They keep their
// values and draw, simulate or play nothing.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The camera named "Main Camera", else the first one in the scene.</summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().OrderBy(c => c.name != "Main Camera").FirstOrDefault(); }
		}

		/// <summary>100 pixels to a unit around the screen centre; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / 100f, c.y + (p.y - Screen.height / 2f) / 100f, c.z + p.z);
		}
	}

	public class Projector : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public void AddForce(float x, float y, float z, ForceMode mode) { velocity = velocity + new Vector3(x, y, z); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class MeshCollider : Collider { }

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
	}

	/// <summary>Play makes "Base Layer." + state current for a short fixed clip time, then it returns to idle.</summary>
	public class Animator : Behaviour
	{
		public const float ClipLength = 0.5f;
		const string Idle = "Base Layer.Idle";
		string state = Idle;
		float until;

		public void Play(string stateName) { state = "Base Layer." + stateName; until = Time.time + ClipLength; }
		public void Rebind() { state = Idle; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (Time.time >= until) state = Idle;
			return new AnimatorStateInfo { fullPathHash = StringToHash(state) };
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char ch in name) hash = (hash ^ ch) * 16777619;
				return hash;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public void Play() { }
		public void PlayOneShot(AudioClip oneShot) { }
	}
}
