/*
 * Gates the base painter's drawing behind the StartDraw switch. While drawing is enabled, each
 * drag phase is forwarded to BeginDraw, Drawing or EndDraw using the erase flag and trigger tag
 * set in the inspector. After each step the matching UnityEvent is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UGUIDrawCharacter : ReplacePainterCharacter {

    public bool touchErser = false;
    public TiggerCharacterTag touchTiggerTag = TiggerCharacterTag.None;

    public bool _startDraw = false;
    public bool StartDraw
    {
        get
        {
            return _startDraw;
        }

        set
        {
            // Work is done only when the value changes. The Image's raycastTarget follows the
            // flag, so with drawing off the object stops getting drag events. A stroke in progress
            // is ended at once, because no OnEndDrag will arrive to end it.
            if (_startDraw != value)
            {
                _startDraw = value;
                GetComponent<Image>().raycastTarget = value;

                if (isDrawBegin)
                {
                    EndDraw();
                }
            }
        }
    }


    public UnityEvent onBeginDraw;
    public UnityEvent onDraw;
    public UnityEvent onEndDraw;

    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        if (StartDraw)
        {
            BeginDraw(touchErser);
            if (onBeginDraw != null)
            {
                onBeginDraw.Invoke();
            }
        }
    }

    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDrag(eventData);

        if (StartDraw)
        {
            // The raw screen position of the pointer is passed, with the tag and erase mode read
            // again on every drag event.
            Drawing(eventData.position, touchTiggerTag, touchErser);
            if (onDraw != null)
            {
                onDraw.Invoke();
            }
        }
    }

    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if (StartDraw)
        {
            EndDraw();
            if (onEndDraw != null)
            {
                onEndDraw.Invoke();
            }
        }
    }
}
