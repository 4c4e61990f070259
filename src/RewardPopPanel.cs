/*
 * Reward popup that shuffles three boxes, lets the player pick one, then opens it to show a random
 * reward icon and closes itself. PopShowAction looks up BoxBlock_1..3 and Box_1..3, runs the base
 * pop-in and five random swaps, and only then attaches click handlers, so no box can be picked
 * mid-shuffle. A click disables every box's raycast, lifts the chosen block out, fades the rest
 * and closes after two seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class RewardPopPanel : PopPanelBase
{
    public Sprite[] openBoxSprite;
    protected override IEnumerator PopShowAction()
    {
        blocks = new UIBehaivour[3];
        box = new UIBehaivour[3];
        blockPos = new Vector3[3];
        for (int i = 1; i <= 3; i++)
        {
            blocks[i - 1] = GetUIBehaivorByName("BoxBlock_" + i.ToString());
            box[i - 1] = GetUIBehaivorByName("Box_" + i.ToString());
        }
        yield return base.PopShowAction();
        yield return PanelAction();
        AddListen();
    }

    UIBehaivour[] blocks;
    UIBehaivour[] box;
    Vector3[] blockPos;
    bool goon;
    IEnumerator PanelAction()
    {
        int count = 0;
        while (count < 5)
        {
            count++;
            List<UIBehaivour> ls = new List<UIBehaivour>();
            ls.AddRange(blocks);
            // Drops one random block, then takes one of the remaining two as lhs and the other as
            // rhs, so each round swaps a random pair of distinct blocks; e.g. rand 1 and rand_2 0
            // swap blocks 0 and 2.
            int rand = UnityEngine.Random.Range(0, 3);
            ls.RemoveAt(rand);
            int rand_2 = UnityEngine.Random.Range(0, 2);
            RectTransform lhs = ls[rand_2].GetRectTransform();
            ls.RemoveAt(rand_2);
            RectTransform rhs = ls[0].GetRectTransform();
            yield return BoxChangeAction(lhs,rhs, 0.4f);
        }
    }

    IEnumerator BoxChangeAction(RectTransform lhs,RectTransform rhs,float dt)
    {
        SendMsg(new PlayAudioMsg("LeftPanelIn"));
        // lhs jumps in world space to rhs while rhs slides to lhs's anchored position, both read
        // before either moves; the wait lets both finish before the next swap.
        lhs.DOJump(rhs.position, 1, 1, dt);
        rhs.DOAnchorPos(lhs.anchoredPosition, dt);
        yield return new WaitForSeconds(dt);
    }
    void AddListen()
    {
        foreach (var v in box)
        {
            v.GetComponent<OnClickEvent>().OnClick_BackSelf += OnBoxClick;
        }
    }
    protected void OnBoxClick(MonoBehaviour mono)
    {
        foreach (var v in box)
        {
            v.SetImageRaycastTarget(false);
        }
        SendMsg(new PlayAudioMsg("BtnSound"));
        StartCoroutine(ClickAction(mono));
    }
    IEnumerator ClickAction(MonoBehaviour mono)
    {
        // The box must sit inside its block, and the block inside the container; reparenting lifts
        // the chosen block out so it stays visible while the container fades.
        Transform block = mono.transform.parent;
        Transform blocks = mono.transform.parent.parent;
        block.transform.SetParent(blocks.parent);
        RectTransform rt = block.GetComponent<RectTransform>();
        rt.DOAnchorPos(Vector2.zero, 0.5f);
        rt.DOScale(1.2f, 0.5f);
        SendMsg(new PlayAudioMsg("BtnSound"));
        yield return new WaitForSeconds(0.2f);
        blocks.DOScale(0, 0.5f);
        blocks.GetComponent<CanvasGroup>().DOFade(0, 0.6f);
        yield return new WaitForSeconds(0.6f);
        // The number is read after the first four characters of the name, so Box_2 gives 2 and
        // openBoxSprite[1].
        int index = int.Parse(mono.name.Substring(4));
        mono.GetComponent<Image>().sprite = openBoxSprite[index - 1];
        mono.GetComponent<Image>().SetNativeSize();
        GameObject particle = Instantiate(GlobalData.GetPerfab("Particle/togetherParticle"), transform);
        particle.transform.localPosition = Vector3.zero;
        particle.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        SendMsg(new PlayAudioMsg("shine_2"));
        yield return new WaitForSeconds(0.1f);
        GameObject icon = new GameObject("Icon");
        icon.transform.SetParent(mono.transform);
        RectTransform iconRect = icon.AddComponent<RectTransform>();
        Image iconImage = icon.AddComponent<Image>();
        int i = UnityEngine.Random.Range(0, 100);
        // Maps 0..99 to 1..5; e.g. 37 gives 37 % 5 + 1 = 3, which loads RewardIcon_3.
        i = i % 5+1;
        iconImage.sprite = PreloadingData.GetPreLoadingData_Sprite("RewardIcon_"+i);
        iconRect.localPosition = Vector3.zero;
        iconRect.localScale = Vector3.zero;
        particle.GetComponent<ParticleSystem>().Play();
        iconRect.DOScale(Vector3.one, 0.6f);
        iconRect.DOAnchorPosY(20, 0.6f);
        // Only the chosen box loses its handler; the others stay blocked by their disabled raycast
        // targets.
        mono.GetComponent<OnClickEvent>().OnClick_BackSelf -= OnBoxClick;
        StartCoroutine(LateCallAction(Close, 2));
    }
}
