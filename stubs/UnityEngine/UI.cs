// Stand-in for the Unity engine: uGUI (Text, Image, Button, ScrollRect, Canvas, CanvasGroup),
// UnityEvent with the Inspector's persistent listeners, and the pointer handler interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		/// <summary>
		/// Nothing in this stub raises onClick or checks interactable, unlike Unity, where a click
		/// on an interactable button invokes it.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class ScrollRect : Behaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		sealed class PersistentCall
		{
			public Object target;
			public string method;
			public object argument;
		}

		readonly List<PersistentCall> persistent = new List<PersistentCall>();

		/// <summary>The Inspector's part: a public method of a target, called by name with an optional argument.
		/// RemoveAllListeners leaves these in place, as in Unity.</summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument });
		}

		internal UnityEventBase CloneWith(Func<Object, Object> remap)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (PersistentCall p in persistent) copy.AddPersistentListener(remap(p.target), p.method, p.argument);
			return copy;
		}

		protected void InvokePersistent()
		{
			foreach (PersistentCall p in persistent.ToList())
			{
				if (!p.target) continue;
				object[] args = p.argument == null ? new object[0] : new[] { p.argument };
				MethodInfo m = p.target.GetType().GetMethods().First(x => x.Name == p.method && x.GetParameters().Length == args.Length);
				try { m.Invoke(p.target, args); }
				catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			InvokePersistent();
			foreach (UnityAction call in listeners.ToList())
			{
				try { call(); }
				catch (Exception e) { Engine.Report(e); }
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position;
	}
}
