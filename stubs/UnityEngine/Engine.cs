// Stand-in for the Unity engine (not Unity itself): the scene and its frame loop, plus the few calls
// the host makes (run a frame, register a level, make a prefab, reset, describe the screen, send
// application pause or focus).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool building;
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int frame;

		/// <summary>Host-facing: the builder that creates a level's objects when it is loaded by name.</summary>
		public static void RegisterLevel(string name, Action builder) { levels[name] = builder; }

		/// <summary>Host-facing: takes a template and its children out of the scene, to be copied by Instantiate.</summary>
		public static GameObject MakePrefab(GameObject template)
		{
			template.inScene = false;
			objects.Remove(template);
			foreach (Component c in template.components) components.Remove(c);
			foreach (Transform child in template.transform.children) MakePrefab(child.gameObject);
			return template;
		}

		/// <summary>Host-facing (tests): clears the scene, the levels and every static setting.</summary>
		public static void Reset()
		{
			ClearScene();
			levels.Clear();
			frame = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.Reset();
			PlayerPrefs.Reset();
			Application.pendingLevel = null;
			Application.loadedLevelName = null;
			AudioListener.volume = 1;
			AudioListener.pause = false;
			RenderSettings.skybox = null;
			Random.seed = 0;
		}

		/// <summary>Host-facing: sends OnApplicationPause to every MonoBehaviour.</summary>
		public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

		/// <summary>Host-facing: sends OnApplicationFocus to every MonoBehaviour.</summary>
		public static void SendApplicationFocus(bool focused) { Broadcast("OnApplicationFocus", focused); }

		static void Broadcast(string message, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && c.gameObject.active) Call(c, message, value);
		}

		/// <summary>Host-facing: one frame of 1/60 s.</summary>
		public static void RunFrame()
		{
			frame++;
			Time.realtimeSinceStartup += 1f / 60;
			Time.deltaTime = Time.timeScale / 60;
			Time.time += Time.deltaTime;

			foreach (Component c in components.ToArray()) {
				var b = c as MonoBehaviour;
				if (b && !b.started && b.enabled && b.gameObject.active) {
					Awake(b);
					b.started = true;
					Call(b, "Start");
				}
			}

			// Physics runs here once per frame, and only when time moves, and no FixedUpdate
			// message is sent; Unity steps physics on its fixed timestep and calls FixedUpdate
			// there.
			if (Time.deltaTime > 0) Physics();

			foreach (Component c in components.ToArray()) {
				var b = c as MonoBehaviour;
				if (b && b.started && b.enabled && b.gameObject.active) Call(b, "Update");
			}
			foreach (Coroutine routine in coroutines.ToArray()) {
				// A coroutine here stops only when its owner or its object is destroyed; in Unity,
				// deactivating the object stops it too.
				if (!routine.owner || !routine.owner.gameObject) coroutines.Remove(routine);
				else if (routine.startFrame < frame && Time.time >= routine.resumeTime) Step(routine);
			}
			foreach (Component c in components.ToArray()) {
				var a = c as Animation;
				if (a && a.enabled && a.gameObject.active) a.Advance(Time.deltaTime);
			}

			Visibility();

			foreach (Component c in components.ToArray()) {
				var b = c as MonoBehaviour;
				if (b && b.started && b.enabled && b.gameObject.active) Call(b, "OnGUI");
			}
			// Destroyed behaviours get no OnDestroy or OnDisable message here, unlike Unity.
			foreach (Object obj in pendingDestroy.ToArray()) DestroyNow(obj);
			pendingDestroy.Clear();
			if (Application.pendingLevel != null) LoadLevel();
			Input.EndFrame();
		}

		static void LoadLevel()
		{
			string name = Application.pendingLevel;
			Application.pendingLevel = null;
			Action builder;
			if (!levels.TryGetValue(name, out builder)) {
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			ClearScene();
			Application.loadedLevelName = name;
			building = true;
			try { builder(); }
			finally { building = false; }
			foreach (Component c in components.ToArray()) Awake(c);
		}

		static void ClearScene()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			touching.Clear();
		}

		internal static void Awake(Component c)
		{
			var b = c as MonoBehaviour;
			if (b && !b.awoken && b.gameObject.active) {
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
			go.transform.parentTransform = null;
			DestroyTree(go);
		}

		static void DestroyTree(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) {
				c.destroyed = true;
				components.Remove(c);
			}
			foreach (Transform child in go.transform.children) DestroyTree(child.gameObject);
		}

		// ---- messages -------------------------------------------------------------------------

		static MethodInfo FindMethod(Type type, string name, int argumentCount)
		{
			var key = (type, name, argumentCount);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argumentCount) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the method if the behaviour has it, public or not; an exception is logged, as the engine does.</summary>
		static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), name, args.Length);
			if (m == null) return false;
			try {
				object result = m.Invoke(c, args);
				var routine = result as IEnumerator;
				if (routine != null) StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object[] args)
		{
			if (!go.active) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !(args != null && Call(c, name, args))) Call(c, name);
		}

		// ---- coroutines -----------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine, startFrame = frame };
			if (Step(c)) coroutines.Add(c);
			return c;
		}

		/// <summary>Runs to the next yield; false once the routine has ended.</summary>
		static bool Step(Coroutine c)
		{
			if (!c.routine.MoveNext()) {
				coroutines.Remove(c);
				return false;
			}
			var wait = c.routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays a routine here; any other yielded value, a Coroutine
			// included, resumes it on the next frame, while Unity waits for a yielded Coroutine to
			// finish.
			c.resumeTime = wait != null ? Time.time + wait.seconds : 0;
			c.startFrame = frame;
			return true;
		}

		// ---- instantiate ----------------------------------------------------------------------

		/// <summary>Copies the whole hierarchy; references inside it point at the copies, the rest stay shared.</summary>
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject copy = CopyTree(original, null, map, pairs);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (var (from, to) in pairs) {
				for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
				to.Cloned();
			}
			foreach (var (_, to) in pairs) Awake(to);
			return copy;
		}

		static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var to = new GameObject(from.name) { tag = from.tag, active = from.active };
			map[from] = to;
			map[from.transform] = to.transform;
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			to.transform.localScale = from.transform.localScale;
			if (parent) {
				to.transform.parentTransform = parent;
				parent.children.Add(to.transform);
			}
			foreach (Component c in from.components) {
				if (c is Transform) continue;
				var made = (Component)Activator.CreateInstance(c.GetType(), true);
				to.Attach(made);
				map[c] = made;
				pairs.Add((c, made));
			}
			foreach (Transform child in from.transform.children) CopyTree(child.gameObject, to.transform, map, pairs);
			return to;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var obj = value as Object;
			Object mapped;
			if (obj != null) return map.TryGetValue(obj, out mapped) ? mapped : obj;
			var array = value as System.Array;
			if (array == null) return value;
			array = (System.Array)array.Clone();
			for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
			return array;
		}

		// ---- physics --------------------------------------------------------------------------

		static Rigidbody AttachedRigidbody(Component c)
		{
			for (Transform t = c.transform; t; t = t.parent)
				if (t.gameObject.rigidbody) return t.gameObject.rigidbody;
			return null;
		}

		static void Physics()
		{
			var colliders = new List<SphereCollider>();
			var moving = new List<SphereCollider>();
			foreach (Component c in components.ToArray()) {
				var body = c as Rigidbody;
				if (body && !body.isKinematic && body.gameObject.active) {
					if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
					body.transform.position += body.velocity * Time.deltaTime;
				}
				var sphere = c as SphereCollider;
				if (sphere && sphere.enabled && sphere.gameObject.active) {
					colliders.Add(sphere);
					if (AttachedRigidbody(sphere)) moving.Add(sphere);
				}
			}
			var now = new HashSet<(Collider, Collider)>();
			foreach (SphereCollider a in moving)
				foreach (SphereCollider b in colliders) {
					if (a == b || a.gameObject == b.gameObject) continue;
					var pair = a.id < b.id ? ((Collider)a, (Collider)b) : (b, a);
					// Every overlap of two spheres counts as a trigger here and nothing is pushed
					// apart; Unity sends trigger messages only when one of the colliders is a
					// trigger, and treats other contacts as collisions.
					if (!now.Contains(pair) && Overlap(a, b)) now.Add(pair);
				}
			foreach (var (a, b) in now) {
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				SendTrigger(a, b, message);
			}
			foreach (var (a, b) in touching)
				if (!now.Contains((a, b)) && a && b) SendTrigger(a, b, "OnTriggerExit");
			touching = now;
		}

		static void SendTrigger(Collider a, Collider b, string message)
		{
			foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, message, b);
			foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, message, a);
		}

		static float Radius(SphereCollider s)
		{
			Vector3 scale = s.transform.lossyScale;
			return s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		static bool Overlap(SphereCollider a, SphereCollider b)
		{
			return (a.transform.TransformPoint(a.center) - b.transform.TransformPoint(b.center)).magnitude < Radius(a) + Radius(b);
		}

		// ---- visibility -----------------------------------------------------------------------

		static bool InView(Transform camera, Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(camera.rotation) * (point - camera.position);
			float halfHeight = local.z * (float)Math.Tan(30 * Mathf.Deg2Rad);
			return local.z > 0.3f && local.z < 1000 && Math.Abs(local.y) <= halfHeight
				&& Math.Abs(local.x) <= halfHeight * Screen.width / Screen.height;
		}

		static void Visibility()
		{
			GameObject camera = GameObject.FindWithTag("MainCamera");
			foreach (Component c in components.ToArray()) {
				var r = c as Renderer;
				if (!r) continue;
				// Seen means the object's position lies in a fixed 60-degree view from the object
				// tagged MainCamera; Unity tests the renderer's bounds against every camera.
				bool seen = camera && r.enabled && r.gameObject.active && InView(camera.transform, r.transform.position);
				if (seen == r.visible) continue;
				r.visible = seen;
				foreach (Component b in r.gameObject.components.ToArray())
					if (b is MonoBehaviour) Call(b, seen ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		// ---- the screen as text ---------------------------------------------------------------

		/// <summary>Host-facing: the GUI on screen, then the visible tagged objects, one line each.</summary>
		public static string Describe()
		{
			var text = new StringBuilder();
			foreach (GameObject go in objects) {
				if (!go.active) continue;
				Vector3 p = go.transform.position;
				if (p.x < 0 || p.x > 1 || p.y < 0 || p.y > 1) continue;
				GUITexture texture = go.guiTexture;
				GUIText label = go.guiText;
				if (texture && texture.enabled || label && label.enabled)
					text.AppendFormat("{0} ({1:0.00}, {2:0.00}){3}{4}\n", go.name, p.x, p.y,
						texture && texture.texture && texture.texture.name != go.name ? " " + texture.texture.name : "",
						label && label.enabled ? " \"" + label.text.Replace("\n", " / ") + "\"" : "");
			}
			foreach (GameObject go in objects)
				if (go.active && go.tag != "Untagged" && SeenInTree(go.transform))
					text.AppendFormat("{0} [{1}] {2}\n", go.name, go.tag, go.transform.position);
			return text.ToString();
		}

		static bool SeenInTree(Transform t)
		{
			if (t.gameObject.renderer && t.gameObject.renderer.visible) return true;
			foreach (Transform child in t.children) if (SeenInTree(child)) return true;
			return false;
		}
	}
}
