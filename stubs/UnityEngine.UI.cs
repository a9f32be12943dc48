// Stand-in for the engine's UI pieces (UnityEngine.UI, UnityEngine.Events and
// UnityEngine.EventSystems): texts, images, buttons with their click event, and the drag handler
// interfaces. Nothing is drawn; a host reads these components and raises the events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction listener in listeners.ToList())
			{
				listener();
			}
		}

		/// <summary>
		/// A copy whose listeners call the mapped targets, so a copied button calls the copied
		/// script.
		/// </summary>
		internal UnityEvent CopyFor(Func<object, object> mapTarget)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			foreach (UnityAction listener in listeners)
			{
				object target = listener.Target == null ? null : mapTarget(listener.Target);
				copy.listeners.Add(target == listener.Target ? listener : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, listener.Method));
			}
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
