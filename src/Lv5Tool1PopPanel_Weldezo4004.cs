/*
 * Runs a pop-up puzzle in which loose pieces fly into place along a bottom strip, get dragged onto
 * matching slots, and swap into fixed parts of a finished shape. The show coroutine lays the
 * pieces out one by one and only then makes them draggable. The code that detects a drop calls
 * OnItemTriggerEnter with the slot that was reached. Each placed piece feeds AddCompelteCount, and
 * the fifth one runs the stored completion callback and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Lv5Tool1PopPanel_Weldezo4004 : PopPanelBase
{
    public GameObject tool1Finger;

    public GameObject other_Orgin;
    public GameObject other;
    public GameObject BottomPanel;
    public Transform bottomParent;

    /// <summary>
    /// Counts pieces that finished their placement animation; the fifth placement ends the puzzle.
    /// </summary>
    private int completeCount = 0;
    UnityAction onCompelte;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        // The completion callback comes from the third init parameter. With fewer parameters it
        // stays null, and the ?. in CompleteAction then skips it.
        if (initParams.Length > 2)
        {
            onCompelte = initParams[2] as UnityAction;
        }
    }
    protected override IEnumerator PopShowAction()
    {
        yield return base.PopShowAction();

        yield return new WaitForSeconds(0.2f);
        SendMsg(new PlayAudioMsg("50.Oh this looks bad", AudioPlayTag.Once, false, 1, null));
        // Pieces under other are paired with BottomPanel's children by child index, so BottomPanel
        // needs at least as many children. Each piece starts 0.4 s after the previous one, so the
        // 0.6 s moves overlap.
        for (int i = 0; i < other.transform.childCount; i++)
        {
            var it = other.transform.GetChild(i);
            SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None, false, 1, null));
            it.DOMove(BottomPanel.transform.GetChild(i).transform.position, 0.6f);
            it.GetComponent<RectTransform>().DOSizeDelta(BottomPanel.transform.GetChild(i).GetComponent<RectTransform>().sizeDelta, 0.4f);
            it.DOLocalRotate(BottomPanel.transform.GetChild(i).localRotation.eulerAngles, 0.6f);
            yield return new WaitForSeconds(0.4f);
        }

        yield return new WaitForSeconds(0.1f);

        // Dragging is switched on only after every piece is laid out. The frozen Rigidbody2D lets
        // each piece's collider take part in 2D contacts without physics moving it.
        for (int i = 0; i < other.transform.childCount; i++)
        {
            other.transform.GetChild(i).GetComponent<UGUIDrag>().enabled = true;
            var rig = other.transform.GetChild(i).gameObject.AddComponent<Rigidbody2D>();
            rig.constraints = RigidbodyConstraints2D.FreezeAll;
            other.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void AddCompelteCount()
    {
        completeCount += 1;
        if(completeCount >= 5)
        {
            Debug.Log("Complete");
            StartCoroutine(CompleteAction());
        }
    }
    IEnumerator CompleteAction()
    {
        yield return new WaitForSeconds(1);
        onCompelte?.Invoke();
        Close();
    }
    public void OnItemTriggerEnter(RectTransform Trigger)
    {
        StartCoroutine(_OnItemTriggerEnter(Trigger));
    }
    IEnumerator _OnItemTriggerEnter(RectTransform Trigger)
    {
        SendMsg(new PlayAudioMsg("tape", AudioPlayTag.None, false, 1, null));
        // The slot index is everything after the name's first four characters. For example, a slot
        // named "Abcd2" gives "2", which selects "Item2" in both containers and "Part2" under
        // tool1Finger.
        string index = Trigger.name.Substring(4);
        var it_orgin = other_Orgin.transform.Find("Item" + index);
        // Turning off the slot's collider keeps the same slot from being filled and counted twice.
        Trigger.GetComponent<BoxCollider2D>().enabled = false;
        var it = other.transform.Find("Item" + index);
        it.GetComponent<UGUIDrag>().enabled = false;
        // The -360 added to the original angle, with FastBeyond360, makes the piece spin one full
        // turn while it settles into its original pose.
        it.DOLocalRotate(new Vector3(0,0,-360) + it_orgin.localRotation.eulerAngles, 1.4f, RotateMode.FastBeyond360);
        it.GetComponent<RectTransform>().DOSizeDelta(it_orgin.GetComponent<RectTransform>().sizeDelta, 1.4f);
        it.DOMove(it_orgin.position, 1.4f);
        yield return new WaitForSeconds(1.6f);
        // The loose piece fades out while the matching fixed part fades in, so the part seems to
        // replace the piece in place.
        it.GetComponent<Image>().DOFade(0,0.6f);
        tool1Finger.transform.Find("Part" + index).GetComponent<Image>().DOFade(1, 0.6f);
        yield return new WaitForSeconds(0.6f);

        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None, false, 1, null));
        var effect = CommonFunction.SimplePlayParticle("togetherParticle", Trigger.position);
        effect.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        AddCompelteCount();
    }

}
