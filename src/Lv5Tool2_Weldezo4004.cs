/*
 * Consumes a dragged object hovered over this tool. It pulls the object onto the tool, plays a
 * particle burst and fades the tool's sprite away. It then hands the object back to its drag start
 * and raises onComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Lv5Tool2_Weldezo4004 : ToolBase
{
    public UnityEvent onComplete;
    public GameObject particle;

    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
    }

    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);
        StartCoroutine(_Action(go));
    }
    IEnumerator _Action(GameObject go)
    {
        // Turning off this collider stops further hovers from starting the action again while it
        // runs or after it ends.
        this.GetComponent<BoxCollider2D>().enabled = false;
        go.GetComponent<UGUIDrag>().enabled = false;
        go.GetComponent<OnUGUIDragChangeImage>().enabled = false;
        yield return go.transform.DOMove(this.transform.position, 0.5f).WaitForCompletion();
        var ps = GameObject.Instantiate<GameObject>(particle);
        SendMsg(new PlayAudioMsg("2-1. iceIng", AudioPlayTag.None, false, 1, null));
        ps.GetComponent<ParticleSystem>().Play();
        ps.transform.position = this.transform.position;
        this.GetComponent<SpriteRenderer>().DOFade(0, 0.7f);
        yield return new WaitForSeconds(1.2f);
        ps.GetComponent<ParticleSystem>().Stop();
        // Stop only halts emission. Destroying the instance 5 s later lets the particles already
        // emitted finish.
        Destroy(ps, 5f);
        go.GetComponent<UGUIDrag>().enabled = true;
        go.GetComponent<OnUGUIDragChangeImage>().enabled = true;
        go.GetComponent<UGUIDrag>().BackPosition();
        go.GetComponent<Image>().raycastTarget = true;
        // The object is returned with BackPosition, and OnEndDrag is then sent to it so its drag
        // components leave the drag state.
        go.SendMessage("OnEndDrag", new PointerEventData(EventSystem.current));
        yield return new WaitForSeconds(0.2f);
        onComplete.Invoke();
    }
}
