/*
 * Plays a pouring animation when a dragged object hovers over this character. The object tilts and
 * moves to end, takes Tool6_2's sprite, and Tool6_1 fades in and out. The character's own sprite
 * fades away, and the object fades back in at its drag start before onComplete is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

using UnityEngine.UI;

public class Lv5Tool6_Weldezo4004 : ActionToolCharacter
{
    public UnityEvent onComplete;
    public Transform end;
    public SpriteRenderer Tool6_1, Tool6_2;
    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);
        StartCoroutine(_Action(go));
    }
    IEnumerator _Action(GameObject go)
    {
        go.GetComponent<UGUIDrag>().enabled = false;
        go.transform.DORotate(new Vector3(0, 0, 270), 1.2f);
        yield return go.transform.DOMove(end.position, 1.2f).WaitForCompletion();
        SendMsg(new PlayAudioMsg("drop", AudioPlayTag.None, false, 1, null));
        // The object keeps Tool6_2's sprite after it returns, because nothing here restores its
        // former sprite.
        go.GetComponent<Image>().sprite = Tool6_2.sprite;
        yield return Tool6_1.DOFade(1, 1.2f).WaitForCompletion();
        go.GetComponent<Image>().DOFade(0, 0.4f);
        this.transform.GetComponent<SpriteRenderer>().DOFade(0, 1.2f);
        yield return Tool6_1.DOFade(0, 1.2f).WaitForCompletion();
        // Only this fade back in is left unawaited, so onComplete fires while the object is still
        // reappearing.
        go.GetComponent<Image>().DOFade(1, 0.2f);
        go.GetComponent<UGUIDrag>().enabled = true;
        go.GetComponent<UGUIDrag>().BackPosition();
        onComplete.Invoke();
    }
}
