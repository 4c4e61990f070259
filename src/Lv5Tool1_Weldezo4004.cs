/*
 * Drives a draggable tool that hides itself and shows XGameObject while it is held. When it hovers
 * over a target, it moves there and opens the Lv5Tool1 pop-up panel. Pointer and drag handlers
 * toggle the swap only while isActing is false. The pop-up's completion callback adds a mission
 * point and raises OnComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Lv5Tool1_Weldezo4004 : ToolBase
{
    public GameObject XGameObject;
    public UnityEvent OnComplete;

    /// <summary>
    /// Set by _Action and not cleared anywhere in this class. From then on, the pointer and drag
    /// handlers no longer swap the visuals.
    /// </summary>
    bool isActing = false;
    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // While the tool is pressed or dragged, its own image is invisible and XGameObject stands
        // in for it. OnPointerUp and OnEndDrag reverse this.
        if(!isActing)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 0;
            XGameObject.SetActive(true);
        }
    }
    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (!isActing)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 0;
            XGameObject.SetActive(true);
        }
    }
    public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (!isActing)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 1;
            XGameObject.SetActive(false);
        }
    }
    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (!isActing)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 1;
            XGameObject.SetActive(false);
        }
    }

    protected override void OnHoverBegin(Collider2D[] col)
    {
        base.OnHoverBegin(col);
        // Only the first collider in the hovered set is used as the move target.
        StartCoroutine(_Action(col[0].transform));
    }
    IEnumerator _Action(Transform target)
    {
        isActing = true;
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        this.gameObject.GetComponent<UGUIDrag>().enabled = false;
        // Sending OnEndDrag closes the drag state. Because isActing is already true, the override
        // keeps the tool hidden and XGameObject shown during the move.
        this.SendMessage("OnEndDrag", new PointerEventData(EventSystem.current));
        SendMsg(new PlayAudioMsg("17 - x_ray_revel_2", AudioPlayTag.Once, false, 1, null));
        yield return new WaitForSeconds(0.2f);
        yield return this.transform.DOMove(target.position, 0.6f).WaitForCompletion();
        yield return new WaitForSeconds(0.2f);
        // OpenPanel is not awaited. The reset below runs as soon as the panel opens, and the
        // mission point and OnComplete come later from the panel's callback.
        PanelBase.OpenPanel<Lv5Tool1PopPanel_Weldezo4004>("Lv5Tool1PopPanel", PanelLayer.Front, 0, null, null, new UnityAction(() => {
            SendMsg(new SceneCharacter_AddMissionPointMsg(1,1));
            OnComplete.Invoke();
        }));
        this.gameObject.GetComponent<UGUIDrag>().enabled = true;
        this.gameObject.GetComponent<UGUIDrag>().BackPosition();
        this.gameObject.GetComponent<CanvasGroup>().alpha = 1;
        XGameObject.SetActive(false);
    }
}
