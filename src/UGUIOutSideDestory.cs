/*
 * Destroys a dragged UI element once it is dragged outside checkRect, and plays a warning
 * animation while it is within warringDistance of the edge. Each drag event checks both bounds,
 * pauses the warning when back inside, and runs a one-time shrink-then-destroy sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UGUIOutSideDestory : UIBase {

    public RectTransform checkRect;

    /// <summary>
    /// 离开边界多远开始警告的距离
    /// </summary>
    public float warringDistance = 10f;

    DOTweenAnimation animation;

    RectTransform _rt;

    RectTransform RT
    {
        get
        {
            if (_rt == null)
            {
                _rt = GetComponent<RectTransform>();
            }
            return _rt;
        }
    }

    // Use this for initialization
    void Start () {

        // The scale is recorded at Start.
        scale = RT.localScale;
        animation = GetComponent<DOTweenAnimation>();

    }

    Vector3 scale;
    Tweener loopTween;
    bool isWarring = false;
    bool isDestroy = false;

    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDrag(eventData);

        if (isDestroy)
        {
            return;
        }


        //离开边界多远就销毁
        if (Check(0f))
        {
            // The full-size check runs first, so an element past the edge is destroyed, not
            // warned.
            DestroySelf();
            return;
        }
        //离开边界多远  就警告
        if (Check(warringDistance))
        {
            Warring();

            return;
        }
        else
        {
            // Back inside the inner box, the warning animation pauses.
            animation.DOPause();
        }
    }

    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if (isDestroy)
        {
            return;
        }
        animation.DOPause();

    }

    /// <summary>
    /// Each half-extent of checkRect is shrunk by distance/2 and compared against the screen-space
    /// offset between the two centers. Example: a 200x100 checkRect with distance 10 gives limits
    /// (95, 45), so a 96-pixel horizontal offset returns true.
    /// </summary>
    bool Check(float distance)
    {
        //计算出警告区域
        Vector2 checkSize = checkRect.sizeDelta / 2 - new Vector2(distance / 2f, distance / 2f);

        //check的中心
        Vector2 checkPos = Camera.main.WorldToScreenPoint(checkRect.position);
        //当前图片的中心
        Vector2 screenPos = Camera.main.WorldToScreenPoint(RT.position);

        bool isExcess = false;
        if (Mathf.Abs(screenPos.x - checkPos.x) > checkSize.x)
        {
            isExcess = true;
        }
        else if (Mathf.Abs(checkPos.y - screenPos.y) > checkSize.y)
        {
            isExcess = true;
        }
        return isExcess;
    }

    void Warring()
    {
        animation.DOPlay();
    }

    void DestroySelf()
    {
        // The flag is set before the coroutine starts, so later drag events return early and the
        // sequence cannot start twice.
        isDestroy = true;
        StartCoroutine(DestroyAction());
    }

    IEnumerator DestroyAction()
    {
        animation.DOKill();
        // Dragging is turned off so the element stays where it is while it shrinks.
        GetComponent<UGUIDrag>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        yield return DOTween.Sequence().Append(RT.DOScale(0f, 0.2f).SetEase(Ease.InBack)).WaitForCompletion();
        // The object is destroyed 0.4 s after the 0.2 s InBack shrink finishes, which comes 0.1 s
        // after the start.
        Destroy(this.gameObject, 0.4f);
    }


}
