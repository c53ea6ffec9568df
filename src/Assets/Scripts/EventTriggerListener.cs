/*
 * Turns pointer click, down and up events on an object into plain delegate calls that receive that
 * object. GetListener reuses the object's existing listener or attaches one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate OnClick;

	public VoidDelegate OnClickUp;
	public VoidDelegate OnClickDown;

	static public EventTriggerListener GetListener(GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}

	/// <summary>
	/// Unassigned delegates are skipped, so callers only set the events they care about.
	/// </summary>
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (OnClick != null)
			OnClick(gameObject);
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		if (OnClickDown != null)
			OnClickDown(gameObject);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		if (OnClickUp != null)
			OnClickUp(gameObject);
	}
}
