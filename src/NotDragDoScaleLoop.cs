/*
 * Stops the inherited breathing scale while the object is dragged, and restarts its ScaleAction
 * coroutine when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[SerializeField]
public class NotDragDoScaleLoop : BreathingScale,IDragHandler,IEndDragHandler,IBeginDragHandler
{

	public void OnBeginDrag(PointerEventData eventData)
	{
		UnActive();
	}
	public void OnDrag(PointerEventData eventData)
	{
		UnActive();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isActive = true;
		StartCoroutine(ScaleAction());
	}

}
