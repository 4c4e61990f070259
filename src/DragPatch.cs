/*
 * Forwards drag events from this element to TargetUI, so dragging here moves the target instead.
 * While a drag is in progress it switches off this object's own Button, Toggle or image raycast
 * target, so the drag does not also act as a click. Without TargetUI only the base handlers run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragPatch : UIBase
{

    public UIBase TargetUI;
    public bool igoneButton = false;
    public bool igoneToggle = false;

    public bool onEndReset = true;

    /// <summary>
    /// Only one component is switched off: Button if igoneButton is set, otherwise Toggle if
    /// igoneToggle is set, otherwise the Image's raycast target. The chosen component must exist on
    /// this object.
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        if(TargetUI != null)
        {
            TargetUI.OnBeginDrag(eventData);

            if (igoneButton)
            {
                Button bt = GetComponent<Button>();

                bt.enabled = false;
            }
            else if (igoneToggle)
            {
                Toggle tg = GetComponent<Toggle>();

                tg.enabled = false;
            }
            else
            {
                Image image = GetComponent<Image>();
                image.raycastTarget = false;
            }
            
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);


        if (TargetUI != null)
        {
            TargetUI.OnDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        // With onEndReset false the end event is still forwarded, but the disabled component stays
        // disabled.
        if (onEndReset == false)
        {
            if (TargetUI != null) TargetUI.OnEndDrag(eventData);
            return;
        }

        // Re-enables the component chosen by the same flag order used in OnBeginDrag.
        if (TargetUI != null)
        {
            TargetUI.OnEndDrag(eventData);

            if (igoneButton)
            {
                Button bt = GetComponent<Button>();
                bt.enabled = true;
            }
            else if (igoneToggle)
            {
                Toggle tg = GetComponent<Toggle>();

                tg.enabled = true;
            }
            else
            {
                Image image = GetComponent<Image>();
                image.raycastTarget = true;
            }
        }
    }
}
