/*
 * Carries an object from one spot to another in two hover steps. Hovering a "Tool3"-tagged object
 * picks it up as a child of this tool and calls tary.BeginIn. Hovering a "Plate"-tagged object
 * drops the held item onto it, calls tary.BeginOut and destroys the item. The drop also adds a
 * mission point and raises onComplete. isCatch and canAction keep these steps in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

using UnityEngine.UI;

public class Lv5Tool3_Weldezo4004 : ToolBase
{
    public Lv5Tary_Weldezo4004 tary;

    public Transform point;
    bool isCatch = false;
    Transform catchObject;

    public UnityEvent onComplete;
    /// <summary>
    /// Cleared during the release animation so hovers cannot pick up or drop anything until the
    /// held item is destroyed.
    /// </summary>
    bool canAction = true;

    protected override void OnHover(Collider2D[] col)
    {
        if (!canAction) return;
        base.OnHover(col);
        var go = col[0].gameObject;
        // Objects with any other tag are ignored.
        if (go.tag == "Tool3")
        {
            CatchAction(go);
        }
        else if (go.tag == "Plate")
        {
            ReleaseAction(go);
        }
    }


    void CatchAction(GameObject go)
    {
        // Only one object can be held at a time. ReleaseAction likewise does nothing unless
        // something was caught first.
        if (isCatch) return;
        isCatch = true;
        StartCoroutine(_CatchAction(go));
    }
    IEnumerator _CatchAction(GameObject go)
    {
        SendMsg(new PlayAudioMsg("tape", AudioPlayTag.Once, false, 1, null));
        catchObject = go.transform;
        catchObject.SetParent(this.transform);
        catchObject.GetComponent<BoxCollider2D>().enabled = false;
        yield return catchObject.transform.DOLocalMove(point.localPosition, 0.2f).WaitForCompletion();

        tary.BeginIn();
    }
    void ReleaseAction(GameObject go)
    {
        if (!isCatch) return;
        isCatch = false;
        StartCoroutine(_ReleaseAction(go));
    }
    IEnumerator _ReleaseAction(GameObject go)
    {
        SendMsg(new PlayAudioMsg("tape", AudioPlayTag.Once, false, 1, null));

        canAction = false;
        // The item is reparented to the plate before the jump, so it follows the plate. It is
        // destroyed 0.4 s after BeginOut.
        catchObject.SetParent(go.transform);
        yield return catchObject.DOJump(go.transform.position, 1, 1, 0.5f).WaitForCompletion();
        tary.BeginOut();
        yield return new WaitForSeconds(0.4f);
        Destroy(catchObject.gameObject);
        catchObject = null;
        canAction = true;

        SendMsg(new SceneCharacter_AddMissionPointMsg(1, 1));
        onComplete.Invoke();
    }


}
