// Stand-in for the Unity engine: the built-in components src/ uses, as plain values; no renderer, no real physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; the host's to give.</summary>
		public float length;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>Something that plays for a length of time; with none it ends at the next frame.</summary>
	internal class Playing
	{
		float end;
		int frame = -1;
		public void Start(float length) { frame = Time.frameCount; end = Time.time + length; }
		public void Stop() => frame = -1;
		public bool isPlaying => frame >= 0 && (frame == Time.frameCount || Time.time < end);
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] Playing playing = new Playing();
		public bool isPlaying => playing.isPlaying;
		public void Play() => playing.Start(clip == null ? 0 : clip.length);
		public void Stop() => playing.Stop();
	}

	public class Animation : Behaviour
	{
		/// <summary>Each clip's length in seconds, by name; the host's to give.</summary>
		public Dictionary<string, float> lengths = new Dictionary<string, float>();
		[NonSerialized] Playing playing = new Playing();
		[NonSerialized] string clipPlaying;
		public void Play(string animation)
		{
			clipPlaying = animation;
			playing.Start(lengths.TryGetValue(animation, out var l) ? l : 0);
		}
		public bool IsPlaying(string name) => clipPlaying == name && playing.isPlaying;
		public void Stop() => playing.Stop();
	}

	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public int emitted;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Emit(int count) => emitted += count;
	}

	public class Renderer : Component
	{
		/// <summary>The host's to set.</summary>
		public bool isVisible;
		[NonSerialized] Material own;
		public Material material => own ??= new Material();
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		/// <summary>The cursor is locked at the centre: the ray runs along the camera's forward.</summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	/// <summary>A sphere of radius at its transform's position.</summary>
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		/// <summary>Velocity away from the point; none beyond the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			var away = transform.position - explosionPosition;
			if (away.magnitude <= explosionRadius) velocity = velocity + away.normalized * (explosionForce / mass);
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

		/// <summary>The nearest collider that the ray meets, skipping triggers and colliders that hold the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			var d = direction.normalized;
			foreach (var c in Engine.Live<Collider>())
			{
				if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				var toOrigin = origin - c.transform.position;
				if (toOrigin.magnitude <= c.radius) continue;
				float b = Vector3.Dot(toOrigin, d);
				float disc = b * b - (toOrigin.magnitude * toOrigin.magnitude - c.radius * c.radius);
				if (disc < 0) continue;
				float t = -b - Mathf.Sqrt(disc);
				if (t < 0 || t > maxDistance || t >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { collider = c, point = origin + d * t, distance = t };
			}
			return hitInfo.collider != null;
		}

		/// <summary>Every collider that overlaps the sphere, triggers too.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Engine.Live<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) < radius + c.radius).ToArray();
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	/// <summary>While enabled it walks straight toward its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		/// <summary>The host's to set.</summary>
		public NavMeshPathStatus pathStatus;
		[NonSerialized] internal bool hasDestination;
		Vector3 target;
		public Vector3 destination { get => target; set { target = value; hasDestination = true; } }
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : UnityEngine.Behaviour { }
}
