// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform (2D: an angle about z), with the life cycle called by name as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.All)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.IsGone, bn = b is null || b.IsGone;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		internal virtual bool IsGone { get { return destroyed; } }

		public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, position, rotation);
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().Where(c => c != null).ToArray();
		}
		/// <summary>
		/// Gives the bare name, while Unity's Object.ToString adds the type in parentheses after
		/// the name.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		/// <summary>
		/// Any string is accepted as a tag here and by CompareTag, whereas Unity rejects tags that
		/// are not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			AddInternal(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type);
			AddInternal(c);
			if (activeInHierarchy && !Engine.loading) Engine.Awaken(c);
			return c;
		}
		internal void AddInternal(Component c) { c.go = this; components.Add(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override bool IsGone { get { return destroyed || go == null || go.destroyed; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started, onEnabled;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				if (value && gameObject.activeInHierarchy && !Engine.loading) Engine.Awaken(this);
				if (!value && onEnabled) Engine.Disable(this);
			}
		}
		internal bool IsActiveAndEnabled { get { return !IsGone && isEnabled && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			return Start((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
		}
		Coroutine Start(IEnumerator routine, string methodName)
		{
			var c = new Coroutine { routine = routine, methodName = methodName, owner = this };
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (var c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.routine == routine).ToList()) c.Stop(); }
		public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) c.Stop(); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal string methodName;
		internal MonoBehaviour owner;
		internal bool done;
		object waitingOn;
		float resumeAt;
		int lastFrame = -1;

		internal void Stop() { done = true; owner.coroutines.Remove(this); }

		internal void Step()
		{
			if (done || lastFrame == Time.frameCount) return;
			var w = waitingOn;
			if (w is WaitForSeconds && Time.time < resumeAt - 1e-5f) return;
			if (w is Coroutine && !((Coroutine)w).done) return;
			if (w is WWW && !((WWW)w).isDone) return;
			Advance();
		}

		internal void Advance()
		{
			lastFrame = Time.frameCount;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (!more) { if (!done) Stop(); return; }
			waitingOn = routine.Current;
			if (waitingOn is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitingOn).seconds;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos;
		internal float localAngle;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal float angle { get { return parentTransform == null ? localAngle : parentTransform.angle + localAngle; } }
		Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null) return localScale;
				var p = parentTransform.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, Mathf.Repeat(angle, 360)); }
			// Only the z angle is kept; any x or y rotation given here, or through rotation or up,
			// is dropped, unlike Unity's full 3D rotation.
			set { localAngle = value.z - (parentTransform == null ? 0 : parentTransform.angle); }
		}
		public Quaternion rotation { get { return Quaternion.Euler(0, 0, angle); } set { eulerAngles = value.eulerAngles; } }
		public Vector3 up
		{
			get { return Turn(Vector3.up, angle); }
			set { eulerAngles = new Vector3(0, 0, (float)Math.Atan2(-value.x, value.y) * Mathf.Rad2Deg); }
		}
		public Vector3 forward { get { return Vector3.forward; } }

		/// <summary>
		/// Only the z part of the normalized axis counts: for example, an axis of (1, 0, 1) turns
		/// the object by about 0.707 times the degrees, and an axis along x turns it not at all,
		/// whereas Unity rotates about the full axis.
		/// </summary>
		public void Rotate(Vector3 axis, float degrees) { localAngle += axis.normalized.z * degrees; }

		public Vector3 TransformPoint(Vector3 p)
		{
			var s = lossyScale;
			return position + Turn(new Vector3(p.x * s.x, p.y * s.y, p.z * s.z), angle);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			var q = Turn(p - position, -angle);
			return new Vector3(q.x / s.x, q.y / s.y, q.z / s.z);
		}
		static Vector3 Turn(Vector3 v, float degrees)
		{
			float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			float a = angle;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				eulerAngles = new Vector3(0, 0, a);
				var ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			Engine.ActiveChanged(gameObject, was);
		}
	}
}
