/*
 * Plays a grow-and-shrink pulse when the UI element is pressed, dragged or clicked, then invokes
 * onFinish. IsAciting blocks a new pulse until the current one has shrunk back and onFinish has
 * run.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class OnClickScale : UIBase
{
    public float rateX = 0.1f;
    public float rateY = 0.1f;
    public float duration = 0.1f;
    public UnityEvent onFinish;

    bool IsAciting;
    Vector3 srcScale;

    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Action();
    }
    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Action();
    }
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Action();
    }
    void Action()
    {
        // A press is followed by a click, and both call Action. The click is ignored while the
        // pulse is still running, which lasts 2 × duration (0.2 s by default).
        if (!IsAciting)
        {
            DoScale();
        }
    }
    void DoScale()
    {
        IsAciting = true;
        var vec = transform.localScale;
        // The scale is taken when the pulse starts, so each pulse returns to it. With scale
        // (1,1,1) and rates 0.1, it goes to (1.1,1.1,1) and back.
        srcScale = vec;
        vec.x += rateX;
        vec.y += rateY;
        transform.DOScale(vec, duration).OnComplete(() =>
            {
                transform.DOScale(srcScale, duration).OnComplete(() =>
                {
                    // onFinish runs before the flag clears, so a pulse triggered from the handler
                    // is ignored.
                    onFinish.Invoke();
                    IsAciting = false;
                });
            }
        );
    }
}
