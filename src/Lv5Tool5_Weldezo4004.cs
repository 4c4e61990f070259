/*
 * Plays an applying animation when a dragged object hovers over this tool. The object moves beside
 * the tool and sweeps upward while too1_1 fades in. Then the object, the tool's sprite and too1_1
 * fade out, and the object is returned and faded back in before onComplete is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

using UnityEngine.UI;

public class Lv5Tool5_Weldezo4004 : ToolBase
{
    public UnityEvent onComplete;
    public SpriteRenderer too1_1;
    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);
        StartCoroutine(_Action(go));
    }

    IEnumerator _Action(GameObject go)
    {
        go.GetComponent<UGUIDrag>().enabled = false;

        yield return new WaitForSeconds(0.5f);

        // The offsets are in world units from the tool's position. The object dips to (0.3, -1)
        // and then sweeps to (0.5, 0.5) while tilting 30 degrees.
        yield return go.transform.DOMove(this.transform.position + new Vector3(0.3f, -1f), 0.4f).WaitForCompletion();
        go.transform.DORotate(new Vector3(0,0,30), 1.2f);
        go.transform.DOMove(this.transform.position + new Vector3(0.5f, 0.5f), 1.2f);
        SendMsg(new PlayAudioMsg("hand_cream", AudioPlayTag.None, false, 1, null));

        too1_1.DOFade(1, 1f);
        // The 1.2 s wait matches the unawaited sweep and rotation, so the fade starts after they
        // finish.
        yield return new WaitForSeconds(1.2f);
        yield return go.GetComponent<Image>().DOFade(0, 0.4f).WaitForCompletion();
        this.transform.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        yield return too1_1.DOFade(0, 0.5f).WaitForCompletion();
        go.GetComponent<UGUIDrag>().enabled = true;
        go.GetComponent<UGUIDrag>().BackPosition();
        go.GetComponent<Image>().DOFade(1, 0.4f);

        onComplete.Invoke();
    }
}
