using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// UI event relay: hands a click, and the start, steps and end of a drag on this object on to its
/// listeners, each with this component as the sender.
/// </summary>
public class OnClickEvent : UIBase
{
    [System.Serializable]
    public class MonoPointerEvent : UnityEvent<MonoBehaviour, PointerEventData> { }

    /// <summary>
    /// 点击回调，传回自身
    /// </summary>
    public UnityAction<MonoBehaviour> OnClick_BackSelf;

    public MonoPointerEvent OnDragBegin_BackMono = new MonoPointerEvent();
    public MonoPointerEvent OnDragEvent = new MonoPointerEvent();
    public MonoPointerEvent OnDragEnd_BackMono = new MonoPointerEvent();

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick_BackSelf != null)
        {
            OnClick_BackSelf(this);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        OnDragBegin_BackMono.Invoke(this, eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        OnDragEvent.Invoke(this, eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        OnDragEnd_BackMono.Invoke(this, eventData);
    }
}
