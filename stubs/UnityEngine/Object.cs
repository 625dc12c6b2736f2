// Stand-in for the Unity engine (not Unity itself): objects, components and transforms, just as far
// as the scripts in src/ use them. The scene they live in is kept by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal readonly int id = ++lastId;
		static int lastId;

		/// <summary>False for null and for objects that have been destroyed, as in the engine.</summary>
		public static implicit operator bool(Object obj) { return (object)obj != null && !obj.destroyed; }

		/// <summary>
		/// Only a GameObject can be copied here, and a component passed in fails the cast; Unity
		/// copies that component's object and returns the copy of the component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate((GameObject)original, position, rotation); }

		/// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.pendingDestroy.Add(obj); }

		/// <summary>Active scene objects of that type, in an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects)
				if (go.active) {
					if (type.IsInstanceOfType(go)) found.Add(go);
					foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
				}
			var result = (Object[])System.Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool inScene;
		[NonSerialized] Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			inScene = true;
			Engine.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (inScene) Engine.components.Add(c);
		}

		/// <summary>Outside a level's builder, a new MonoBehaviour on an active scene object gets Awake at once.</summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (inScene && !Engine.building) Engine.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>
		/// The options are ignored, so a message that no component handles passes silently; Unity
		/// logs an error for it under RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, new[] { value }); }

		public static GameObject Find(string name)
		{
			// Only an exact name matches here; Unity also takes a path of names separated by
			// slashes.
			foreach (GameObject go in Engine.objects) if (go.active && go.name == name) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null here, where Unity throws.
			foreach (GameObject go in Engine.objects) if (go.active && go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => go.active && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		/// <summary>Called on a copy made by Instantiate, after its fields were copied.</summary>
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeTime;
		internal int startFrame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Local position, rotation and scale through the parent chain.</summary>
	public sealed class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		internal Vector3 lossyScale
		{
			get { return parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = p;
				rotation = r;
				localScale = value ? Vector3.Divide(s, value.lossyScale) : s;
			}
		}

		internal Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			return Vector3.Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			Vector3 forward = target.position - position;
			if (forward.magnitude > 0) rotation = Quaternion.LookRotation(forward, worldUp);
		}
	}
}
