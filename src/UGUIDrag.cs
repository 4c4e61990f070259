using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// The drag of a UI tool: the tool follows the pointer, keeping where it was grabbed. On each drag
/// step it looks for the colliders under its "Point" child (or itself) and tells the tool's
/// scripts OnHover(Collider2D[]) while over some and OnHoverOut() when it leaves them, and each
/// collider's scripts OnHover(GameObject) with the tool. Let go over colliders, the tool's scripts
/// get OnDrop(Collider2D[]); either way it goes back to where its first drag began, unless
/// backOnRelease is off, when it stays where it is let go.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// The layers whose colliders the tool can hover.
    /// </summary>
    public LayerMask layerMask = -1;
    /// <summary>
    /// Seconds the way back takes.
    /// </summary>
    public float backDuration = 0.2f;
    /// <summary>
    /// Whether it goes back when let go (the tools); off, it stays where it is let go (stickers).
    /// </summary>
    public bool backOnRelease = true;

    private Vector3 startPos;
    private bool hasStartPos;
    private Vector3 grabOffset;
    private bool isDraging;
    private bool isHover;
    private Transform point;
    private Tweener backTween;

    Vector3 PointPos
    {
        get
        {
            if (point == null)
            {
                point = transform.Find("Point") ?? transform;
            }
            return point.position;
        }
    }

    Vector3 PointerWorld(PointerEventData eventData)
    {
        Vector3 world;
        RectTransformUtility.ScreenPointToWorldPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out world);
        return world;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!hasStartPos)
        {
            hasStartPos = true;
            startPos = transform.localPosition;
        }
        if (backTween != null)
        {
            backTween.Kill();
        }
        isDraging = true;
        grabOffset = transform.position - PointerWorld(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A script may end the drag early (by sending OnEndDrag); the rest of that drag is ignored.
        if (!isDraging)
        {
            return;
        }
        transform.position = PointerWorld(eventData) + grabOffset;

        Collider2D[] cols = CollidersUnder();
        if (cols.Length > 0)
        {
            SendMessage("OnHover", cols, SendMessageOptions.DontRequireReceiver);
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].SendMessage("OnHover", gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (isHover)
        {
            SendMessage("OnHoverOut", SendMessageOptions.DontRequireReceiver);
        }
        isHover = cols.Length > 0;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDraging)
        {
            return;
        }
        isDraging = false;
        isHover = false;

        Collider2D[] cols = CollidersUnder();
        if (cols.Length > 0)
        {
            SendMessage("OnDrop", cols, SendMessageOptions.DontRequireReceiver);
        }
        if (backOnRelease)
        {
            BackPosition();
        }
    }

    /// <summary>
    /// Sends the tool back to where its first drag began.
    /// </summary>
    public void BackPosition()
    {
        isDraging = false;
        if (hasStartPos)
        {
            backTween = transform.DOLocalMove(startPos, backDuration);
        }
    }

    /// <summary>
    /// The colliders under the tool's point, but for the tool's own.
    /// </summary>
    Collider2D[] CollidersUnder()
    {
        List<Collider2D> cols = new List<Collider2D>(Physics2D.OverlapPointAll(PointPos, layerMask));
        cols.RemoveAll(c => c.transform.IsChildOf(transform));
        return cols.ToArray();
    }
}
