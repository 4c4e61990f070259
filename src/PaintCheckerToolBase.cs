/*
 * A draggable tool that, while isStartDraw is on, sends a drawing message on every drag with the
 * screen position of its draw point, the eraser flag and its paint tag, and sends an end-draw
 * message when the drag ends. One lazily created instance of each message is reused, with its
 * fields overwritten before each send.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PaintCheckerToolBase : ToolBase
{


    public bool isStartDraw;
    public bool isEraser;
    public PaintCheckerCharacterTag PaintTag;

    public Transform drawPoint;

    Vector3 DrawPoint
    {
        // Uses the drawPoint Transform when set, otherwise the tool's own position, projected
        // through Camera.main.
        get {
            if (drawPoint == null)
            {
                return Camera.main.WorldToScreenPoint(transform.position);
            }
            return Camera.main.WorldToScreenPoint(drawPoint.position);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // The base sends the generic dragging message first, then this adds the drawing one.
        base.OnDrag(eventData);

        if (!isStartDraw)
        {
            return;
        }

        DrawingMsg.isEraser = isEraser;
        DrawingMsg.screenPos = DrawPoint;
        DrawingMsg.pTag = PaintTag;
        
        SendMsg(DrawingMsg);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        // Sent whether or not drawing was enabled.
        EndDrawMsg.pTag = PaintTag;


        SendMsg(EndDrawMsg);
    }

    PaintCheckerCharacter_OnDrawingMsg _DrawingMsg;
    PaintCheckerCharacter_OnDrawingMsg DrawingMsg
    {
        get
        {
            if (_DrawingMsg == null)
            {
                // tiggerTag is captured when the message is first built; only the fields set in
                // OnDrag are refreshed later.
                _DrawingMsg = new PaintCheckerCharacter_OnDrawingMsg(Vector3.zero, PaintTag, tiggerTag, false);
            }
            return _DrawingMsg;
        }
    }

    PaintCheckerCharacter_OnEndDrawMsg _EndDrawMsg;
    PaintCheckerCharacter_OnEndDrawMsg EndDrawMsg
    {
        get
        {
            if (_EndDrawMsg == null)
            {
                _EndDrawMsg = new PaintCheckerCharacter_OnEndDrawMsg(PaintTag, tiggerTag);
            }
            return _EndDrawMsg;
        }
    }

    PaintCheckerCharacter_OnClickDrawMsg _ClickDrawMsg;
    PaintCheckerCharacter_OnClickDrawMsg ClickDrawMsg
    {
        get
        {
            if (_ClickDrawMsg == null)
            {
                _ClickDrawMsg = new PaintCheckerCharacter_OnClickDrawMsg(Vector3.zero, PaintTag, tiggerTag);
            }
            return _ClickDrawMsg;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(drawPoint != null ? drawPoint.position : transform.position, 0.5f);
    }
}
