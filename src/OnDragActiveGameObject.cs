/*
 * Turns a set of objects on while this UI element is pressed or dragged, and off again when it is
 * released or the drag ends. Pointer down and begin drag both activate, pointer up and end drag
 * both deactivate, so a drag sets the same state twice. A null array is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class OnDragActiveGameObject : UIBase
{
    public GameObject[] tagGameObject;

    /// <summary>
    /// 鼠标按下激活
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        Active();
    }
    /// <summary>
    /// 鼠标抬起 结束激活
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        UnActive();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        Active();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        UnActive();
    }

    private void Active()
    {
        if (tagGameObject != null)
        {
            for (int i = 0; i < tagGameObject.Length; i++)
            {
                tagGameObject[i].SetActive(true);
            }
        }
    }

    private void UnActive()
    {
        if (tagGameObject != null)
        {
            for (int i = 0; i < tagGameObject.Length; i++)
            {
                tagGameObject[i].SetActive(false);
            }
        }
    }
}
