/*
 * Forwards drag events from a child control to a ScrollRect so dragging on it scrolls the list,
 * and can disable this object's Button or Toggle during the drag so the release does not count as
 * a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectPatch : UIBase
{
    public ScrollRect scrollRect;
    public bool igoneButton;
    public bool igoneToggle;
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (scrollRect != null)
        {
            scrollRect.OnBeginDrag(eventData);

            // Button takes precedence if both flags are set; the chosen component must exist on
            // this object and is re-enabled in OnEndDrag.
            if (igoneButton)
            {
                Button btn = GetComponent<Button>();
                btn.enabled = false;
            }
            else if (igoneToggle)
            {
                Toggle toggle = GetComponent<Toggle>();
                toggle.enabled = false;
            }
        }
    }
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (scrollRect != null)
        {
            scrollRect.OnDrag(eventData);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if (scrollRect != null)
        {
            scrollRect.OnEndDrag(eventData);
            if (igoneButton)
            {
                Button btn = GetComponent<Button>();
                btn.enabled = true;
            }
            else if (igoneToggle)
            {
                Toggle toggle = GetComponent<Toggle>();
                toggle.enabled = true;
            }
        }
    }
}
