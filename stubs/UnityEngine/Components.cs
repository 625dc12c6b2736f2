// Stand-in for the Unity engine (not Unity itself): the components and assets that src/ uses. Nothing is
// drawn or heard; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[1];
		[NonSerialized] internal bool visible;

		public Material material { get { return materials[0]; } set { materials[0] = value; } }

		/// <summary>Whether the main camera saw it in the last frame.</summary>
		public bool isVisible { get { return visible; } }
	}

	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A trigger sphere; centre and radius follow the object's transform and scale.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;

		/// <summary>The rect centred on the viewport position, sized by the world scale, in pixels.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return Math.Abs(screenPosition.x - p.x * Screen.width) <= Math.Abs(s.x) * Screen.width / 2
				&& Math.Abs(screenPosition.y - p.y * Screen.height) <= Math.Abs(s.y) * Screen.height / 2;
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		Material ownMaterial;
		bool materialIsOwn;

		/// <summary>Each text has its own material until one is assigned.</summary>
		public Material material
		{
			get {
				if (ownMaterial == null) { ownMaterial = new Material(); materialIsOwn = true; }
				return ownMaterial;
			}
			set { ownMaterial = value; materialIsOwn = false; }
		}

		internal override void Cloned()
		{
			if (materialIsOwn) ownMaterial = new Material { name = ownMaterial.name, color = ownMaterial.color };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1;
		public float volume = 1;
		public float time;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; time = 0; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;

		/// <summary>One burst; with nothing drawn, there is nothing more to do.</summary>
		public void Emit() { }
	}

	public class AnimationState
	{
		public bool enabled;
		internal float time, length;
		internal bool loop;

		public float normalizedTime { set { time = value * length; } }
	}

	/// <summary>One state per clip the host adds; one state plays at a time.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] string queued;

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }

		/// <summary>Host-facing: adds a clip of that length, looping or not.</summary>
		public void AddClip(string name, float length, bool loop) { states[name] = new AnimationState { length = length, loop = loop }; }

		public bool Play(string name)
		{
			if (!states.ContainsKey(name)) return false;
			foreach (AnimationState s in states.Values) s.enabled = false;
			states[name].enabled = true;
			states[name].time = 0;
			queued = null;
			return true;
		}

		public void CrossFade(string name) { Play(name); }

		/// <summary>Plays once the current clip has stopped.</summary>
		public void CrossFadeQueued(string name) { queued = name; }

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in new List<AnimationState>(states.Values)) {
				if (!s.enabled) continue;
				s.time += deltaTime;
				if (!s.loop && s.time >= s.length) {
					s.enabled = false;
					if (queued != null) Play(queued);
				}
			}
		}

		internal override void Cloned()
		{
			var copy = new Dictionary<string, AnimationState>();
			foreach (var pair in states) copy[pair.Key] = new AnimationState { length = pair.Value.length, loop = pair.Value.loop };
			states = copy;
		}
	}

	public struct LayerMask { public int value; }

	public struct RaycastHit { }
}
