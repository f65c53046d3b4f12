// Stand-in for the Unity engine's player loop: the scene's objects, frames on a simulated clock
// (fixed step, no sleeping), the life cycle called by name, coroutines, Destroy and Instantiate.
// The host (the start or a test) builds the scene and runs frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// These are writable fields here, while Unity's Time exposes them as read-only properties,
		/// except timeScale.
		/// </summary>
		public static float deltaTime, unscaledDeltaTime, time, unscaledTime, timeScale = 1;
		public static int frameCount;
	}

	public static class Engine
	{
		public const float Step = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool loading;
		internal static int nextScene = -1;
		/// <summary>The host's builder of each scene, by build index; Application.LoadLevel runs it at the next frame.</summary>
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		/// <summary>Every line printed through Debug since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>A fresh start: the previous scene is destroyed, the scripts' static events are
		/// cleared, the clock, input and PlayerPrefs (from the data folder) start anew.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			Log.Clear();
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Stubs" || a.GetReferencedAssemblies().Any(r => r.Name == "Stubs")))
				foreach (var t in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
					foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly))
						f.SetValue(null, null);
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.Clear();
			PlayerPrefs.Load();
			loading = false;
			nextScene = -1;
		}

		public static void BeginScene() { loading = true; }

		/// <summary>Awake and OnEnable of every active object, in creation order, as a scene load.</summary>
		public static void EndScene()
		{
			loading = false;
			foreach (var go in objects.ToList())
				if (go.activeInHierarchy) foreach (var c in go.components.ToList()) Awaken(c);
		}

		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / Step - 1e-3)); }

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			Action build;
			int scene = nextScene;
			nextScene = -1;
			if (Scenes.TryGetValue(scene, out build)) build();
			Time.frameCount++;
			// Every frame lasts exactly Step, which is 1/60 s, scaled by timeScale for deltaTime;
			// Unity's deltaTime follows the real length of each frame.
			Time.unscaledDeltaTime = Step;
			Time.deltaTime = Step * Time.timeScale;
			Time.unscaledTime += Step;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			var live = objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();
			foreach (var b in live)
				if (b.IsActiveAndEnabled && !b.started) { b.started = true; Call(b, "Start"); }
			// Scripts get only Start and Update each frame; FixedUpdate and LateUpdate are never
			// called, unlike in Unity.
			foreach (var b in live)
				if (b.IsActiveAndEnabled) Call(b, "Update");
			// Bodies move only by their velocity, after Update, with no gravity, drag or collision
			// response, unlike Unity's 2D physics, which steps before Update.
			foreach (var r in objects.SelectMany(o => o.components).OfType<Rigidbody2D>().ToList())
				if (r.IsActiveAndEnabled && !r.isKinematic) r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
			foreach (var b in live.OfType<MonoBehaviour>())
				foreach (var c in b.coroutines.ToList()) c.Step();
			while (destroyQueue.Count > 0)
			{
				var o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
		}

		internal static void Awaken(Component c)
		{
			var b = c as Behaviour;
			if (b == null || c.IsGone) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable"); }
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.onEnabled) return;
			b.onEnabled = false;
			Call(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (loading || now == wasActive) return;
			foreach (var t in Subtree(go.transform).Where(t => t.gameObject.activeInHierarchy == now))
				foreach (var c in t.gameObject.components.ToList())
				{
					if (now) Awaken(c);
					else if (c is Behaviour)
					{
						Disable((Behaviour)c);
						if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
					}
				}
		}

		static IEnumerable<Transform> Subtree(Transform t)
		{
			yield return t;
			foreach (var c in t.children.ToList()) foreach (var d in Subtree(c)) yield return d;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				// Destroying a Transform is silently ignored here, while Unity refuses it and logs
				// an error.
				if (c is Transform) return;
				End(c);
				c.go.components.Remove(c);
				return;
			}
			foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (var c in go.components.ToList()) End(c);
			go.transform.parent?.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void End(Component c)
		{
			var b = c as Behaviour;
			if (b != null)
			{
				Disable(b);
				if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				if (b.awoken) Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool wasLoading = loading;
			loading = true;
			var copy = CloneTree(source, null, map);
			foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
			copy.transform.position = position ?? source.transform.position;
			copy.transform.eulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : source.transform.eulerAngles;
			loading = wasLoading;
			if (!loading) ActiveChanged(copy, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name + (parent == null ? "(Clone)" : "")) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPos = source.transform.localPos;
			copy.transform.localAngle = source.transform.localAngle;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) copy.transform.SetParent(parent, false);
			foreach (var c in source.components.Skip(1))
			{
				// MemberwiseClone copies every field, private and unserialized ones too, and
				// leaves the copy sharing reference values that Remap does not replace, whereas
				// Unity's Instantiate copies only serialized fields.
				var k = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				if (k is Behaviour) { var b = (Behaviour)k; b.awoken = b.started = b.onEnabled = false; }
				if (k is MonoBehaviour) ((MonoBehaviour)k).coroutines = new List<Coroutine>();
				copy.AddInternal(k);
				map[c] = k;
			}
			foreach (var child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>References inside the cloned hierarchy point at the clones, as Unity's Instantiate does.</summary>
		static void Remap(object target, Dictionary<Object, Object> map)
		{
			for (var t = target.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(target);
					if (v is Object && map.ContainsKey((Object)v)) f.SetValue(target, map[(Object)v]);
					else if (v is Events.UnityEvent) f.SetValue(target, ((Events.UnityEvent)v).Remapped(map));
					else if (v is IList && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
					{
						var list = (IList)Activator.CreateInstance(f.FieldType);
						foreach (Object o in (IList)v) list.Add(o != null && map.ContainsKey(o) ? map[o] : o);
						f.SetValue(target, list);
					}
				}
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
			return methods[key] = m;
		}

		internal static void Call(Component c, string name, object arg = null)
		{
			var m = FindMethod(c.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return;
			try { m.Invoke(c, arg == null ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		/// <summary>Calls the named method on every script of the object, as a physics message.</summary>
		internal static void Send(GameObject go, string name, object arg)
		{
			foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) if (!c.IsGone) Call(c, name, arg);
		}

		internal static void Report(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}
}
