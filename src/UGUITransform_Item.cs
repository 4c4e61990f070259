/*
 * Forwards begin-drag, drag and end-drag events on a handle to optional callbacks that an owner
 * such as UGUITranfrom assigns. Each frame, even in edit mode, it also moves the handle to the
 * parent's position when a parent is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UGUITransform_Item : MonoBase
{
	RectTransform rectTransform;

	public RectTransform parent;
	public Vector2 offset;

	/// <summary>
	/// These are plain delegate fields, not events, so assigning with = replaces earlier
	/// subscribers; each is invoked only when non-null.
	/// </summary>
	public UnityEngine.Events.UnityAction<PointerEventData> onBeginDrag;
	public UnityEngine.Events.UnityAction<PointerEventData> onDrag;
	public UnityEngine.Events.UnityAction<PointerEventData> onEndDrag;

	RectTransform RectTrans {
		get {
			if (rectTransform == null) {
				rectTransform = GetComponent<RectTransform> ();
			}
			return rectTransform;
		}
	}

	public override void ProcessEvent (MsgBase tmpMsg)
	{

	}

	// 响应函数
	public override void OnPointerDown (PointerEventData eventData)
	{
		base.OnPointerDown (eventData);
	}

	// 响应函数
	public override void OnBeginDrag (PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);

		if (onBeginDrag != null) {
			onBeginDrag (eventData);
		}
	}

	// 响应函数
	public override void OnDrag (PointerEventData eventData)
	{
		base.OnDrag (eventData);
		if (onDrag != null) {
			onDrag (eventData);
		}
	}

	// 响应函数
	public override void OnPointerUp (PointerEventData eventData)
	{
		base.OnPointerUp (eventData);
	}

	// 响应函数
	public override void OnEndDrag (PointerEventData eventData)
	{
		base.OnEndDrag (eventData);
		if (onEndDrag != null) {
			onEndDrag (eventData);
		}
	}

	void Update ()
	{
		if (parent != null) {
			transform.position = parent.position;
		}
	}
}
