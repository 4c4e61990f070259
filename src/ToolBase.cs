/*
 * Base for draggable tools: pointer and drag callbacks broadcast begin, dragging and end messages
 * carrying the tool's world position and fire matching UnityEvents. The hover and drop methods
 * take the overlapping colliders, send one message per collider with the hit object's name and the
 * tool's point position, and call a per-collider hook for subclasses. isBeginHover makes
 * OnHoverBegin fire once per hover and is reset by hover-out, drop, drag end and pointer up. Each
 * message is one lazily created instance reused across sends, with fields rewritten before each
 * send. ToolIsComplete reports one mission point for toolIndex to the level.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections;

public class ToolBase : CharacterBase
{
    /// <summary>
    /// 1-based tool number sent with mission points; LvBase uses toolIndex - 1 for its counters and
    /// callbacks.
    /// </summary>
    public int toolIndex;
    public TiggerCharacterTag tiggerTag;

    private Transform _movePos;
    private Vector3 _moveInPos;
    private Transform _point;
    private Transform _parent;

    Transform frontParent
    {
        get
        {
            if(_parent == null)
            {
            }
            return _parent;
        }

    }

    /// <summary>
    /// Finds the MoveInPos child on first read and caches its position then, so later moves of that
    /// child are not reflected.
    /// </summary>
    protected Vector3 moveInPos
    {
        get
        {
            if (_movePos == null)
            {
                _movePos = transform.Find("MoveInPos");
                if (_movePos == null)
                {
                    Debug.Log("null!!!");
                }
                _moveInPos = _movePos.position;
            }
            return _moveInPos;
        }
    }

    /// <summary>
    /// Uses a child named Point if present, else the tool itself; the Transform is cached but its
    /// position is read fresh on each access.
    /// </summary>
    protected Vector3 PointPos
    {
        get
        {
            if (_point == null)
            {
                _point = transform.Find("Point");

                if (_point == null)
                {
                    _point = this.transform;
                }
            }
            return _point.transform.position;
        }
    }

    public UnityEvent onDragBegin;
    public UnityEvent onDrag;
    public UnityEvent onDragEnd;

    public UnityEvent onBeginHover;
    public UnityEvent onHover;
    public UnityEvent onDrop;
    public UnityEvent onHoverOut;

    bool isBeginHover;

    protected virtual void MoveIn()
    {
        UnityEngine.UI.Image image = transform.GetComponent<UnityEngine.UI.Image>();
        image.raycastTarget = false;
    }

    protected void FallDown(bool b)
    {
        StartCoroutine(FallDown());
    }

    /// <summary>
    /// Raycasts stay off for the whole animation so the tool can't be grabbed mid-fall: a 0.2 hop
    /// up over 0.2 s, a 3.5 drop over 0.2 s, then a snap to a fixed local position before raycasts
    /// come back.
    /// </summary>
    protected virtual IEnumerator FallDown()
    {
        UnityEngine.UI.Image image = transform.GetComponent<UnityEngine.UI.Image>();
        image.raycastTarget = false;

        float y = transform.position.y;

        yield return transform.DOMoveY(y + 0.2f, 0.2f).WaitForCompletion();
        yield return transform.DOMoveY(y - 3.5f, 0.2f).WaitForCompletion();
        transform.localPosition = new Vector3(-766, -322f);
        image.raycastTarget = true;
    }

    public string pickUpAudioName = "CatchTool";
    /// <summary>
    /// Pointer down and begin drag each send message 3011, the pick-up sound and the begin-drag
    /// message, so a press followed by a drag sends them twice.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        SendMsg(new MsgBase(3011));
        ToolBeginDragMsg.worldPos = transform.position;
        SendMsg(new PlayAudioMsg(pickUpAudioName, AudioPlayTag.Once));
        SendMsg(ToolBeginDragMsg);
        onDragBegin.Invoke();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        SendMsg(new MsgBase(3011));
        SendMsg(new PlayAudioMsg(pickUpAudioName, AudioPlayTag.Once));
        ToolBeginDragMsg.worldPos = transform.position;
        SendMsg(ToolBeginDragMsg);
        onDragBegin.Invoke();
    }

    public override void OnDrag(PointerEventData eventData)
    {
        ToolDragingMsg.worldPos = transform.position;
        SendMsg(ToolDragingMsg);
        onDrag.Invoke();
    }

    /// <summary>
    /// Drag end sends the end-drag message plus 3012; pointer up sends the end-drag message without
    /// 3012. Both clear isBeginHover.
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
        SendMsg(ToolEndDragMsg);
        SendMsg(new MsgBase(3012));
        onDragEnd.Invoke();
        isBeginHover = false;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        SendMsg(ToolEndDragMsg);
        onDragEnd.Invoke();
        isBeginHover = false;
    }

    protected void SendMsgChangeTip()
    {
        
    }

    /// <summary>
    /// Sent by UIBehaivour.UGUIDragCompleteBehaviour when this tool is finished with: one mission
    /// point for toolIndex.
    /// </summary>
    protected void ToolIsComplete()
    {
        SendMsg(new SceneCharacter_AddMissionPointMsg(toolIndex));
    }

    protected virtual void OnHoverBegin(Collider2D[] col)
    {
        onBeginHover.Invoke();
    }

    protected TiggerCharacter_OnHoverMsg onHoverMsg;
    protected TiggerCharacter_OnHoverMsg OnHoverMsg
    {
        get
        {
            if (onHoverMsg == null)
            {
                onHoverMsg = new TiggerCharacter_OnHoverMsg(string.Empty, tiggerTag);
            }
            return onHoverMsg;
        }
    }

    protected virtual void OnHover(GameObject go)
    {
    }

    /// <summary>
    /// The shared hover message is rewritten and sent once per collider, and onHover fires once per
    /// collider too; three overlaps give three sends and three invokes.
    /// </summary>
    protected virtual void OnHover(Collider2D[] col)
    {
        if (!isBeginHover)
        {
            isBeginHover = true;
            OnHoverBegin(col);
        }

        for (int i = 0; i < col.Length; i++)
        {
            OnHoverMsg.name = col[i].gameObject.name;
            OnHoverMsg.worldPos = PointPos;
            SendMsg(OnHoverMsg);
            OnHoverSomething(col[i]);
            onHover.Invoke();
        }
    }

    protected virtual void OnHoverSomething(Collider2D col)
    {

    }

    protected TiggerCharacter_OnHoverOutMsg onHoverOutMsg;
    protected TiggerCharacter_OnHoverOutMsg OnHoverOutMsg
    {
        get
        {
            if (onHoverOutMsg == null)
            {
                onHoverOutMsg = new TiggerCharacter_OnHoverOutMsg(string.Empty, tiggerTag);
            }
            // worldPos is refreshed on each read of this property, so OnHoverOut sends the current
            // point position.
            onHoverOutMsg.worldPos = PointPos;
            return onHoverOutMsg;
        }
    }

    protected virtual void OnHoverOut()
    {
        SendMsg(OnHoverOutMsg);
        onHoverOut.Invoke();
        isBeginHover = false;
    }

    protected TiggerCharacter_OnDropMsg onDropMsg;
    protected TiggerCharacter_OnDropMsg OnDropMsg
    {
        get
        {
            if (onDropMsg == null)
            {
                onDropMsg = new TiggerCharacter_OnDropMsg(string.Empty, tiggerTag);
            }
            return onDropMsg;
        }
    }

    protected virtual void OnDrop(GameObject go)
    {

    }

    /// <summary>
    /// Sends one drop message per collider, then resets the hover state so the next hover starts
    /// with a fresh OnHoverBegin.
    /// </summary>
    protected virtual void OnDrop(Collider2D[] col)
    {
        for (int i = 0; i < col.Length; i++)
        {
            OnDropMsg.name = col[i].gameObject.name;
            OnDropMsg.worldPos = PointPos;
            SendMsg(OnDropMsg);
            OnDropSomething(col[i]);
        }
        isBeginHover = false;
    }

    protected virtual void OnDropSomething(Collider2D col)
    {

    }

    #region EventInit
    ToolBase_ToolBeginDragMsg _ToolBeginDragMsg;
    protected ToolBase_ToolBeginDragMsg ToolBeginDragMsg
    {
        get
        {
            if(_ToolBeginDragMsg == null)
            {
                // Built with a zero position; the pointer callbacks set worldPos before each send.
                _ToolBeginDragMsg = new ToolBase_ToolBeginDragMsg(Vector3.zero);
            }
            return _ToolBeginDragMsg;
        }
    }

    ToolBase_ToolDragingMsg _ToolDragingMsg;
    protected ToolBase_ToolDragingMsg ToolDragingMsg
    {
        get
        {
            if (_ToolDragingMsg == null)
            {
                _ToolDragingMsg = new ToolBase_ToolDragingMsg(Vector3.zero);
            }
            return _ToolDragingMsg;
        }
    }

    ToolBase_ToolEndDragMsg _ToolEndDragMsg;
    protected ToolBase_ToolEndDragMsg ToolEndDragMsg
    {
        get
        {
            if (_ToolEndDragMsg == null)
            {
                _ToolEndDragMsg = new ToolBase_ToolEndDragMsg();
            }
            return _ToolEndDragMsg;
        }
    }

    #endregion
}
