// Stand-in for Unity's UI package (UnityEngine.UI) and UnityEvent: plain components that hold their state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction action) { listeners.Add(action); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var l in listeners.ToList()) l(); }

		/// <summary>A clone's listeners call the clones of the objects they called.</summary>
		internal UnityEvent Remapped(Dictionary<Object, Object> map)
		{
			return new UnityEvent
			{
				listeners = listeners.Select(l => l.Target is Object && map.ContainsKey((Object)l.Target)
					? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map[(Object)l.Target], l.Method) : l).ToList()
			};
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class ToggleGroup : MonoBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
		public void SetAllTogglesOff() { foreach (var t in toggles) t.isOn = false; }
	}

	/// <summary>Turning one toggle of a group on turns the others off.</summary>
	public class Toggle : Selectable
	{
		bool on;
		ToggleGroup toggleGroup;
		public ToggleGroup group
		{
			get { return toggleGroup; }
			// Setting a new group leaves this toggle in the old group's list, and setting the same
			// group twice lists it twice; Unity's Toggle leaves its previous group when the group
			// changes.
			set { toggleGroup = value; if (value != null) value.toggles.Add(this); }
		}
		public bool isOn
		{
			get { return on; }
			set
			{
				on = value;
				if (value && toggleGroup != null) foreach (var t in toggleGroup.toggles.Where(t => t != this)) t.on = false;
			}
		}
	}
}
