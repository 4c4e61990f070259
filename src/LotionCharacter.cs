/*
 * Lotion tool that, on its first drop, plays a sound, sends MSG_CharacterCloseEyesShow and fades
 * lotion1 in over 0.5 s, then activates the touch panel and accepts its messages. Each drag
 * message cross-fades lotion1 into lotion2, then lotion2 into lotion3, and finally fades lotion3
 * out, with curState tracking the stage. When lotion3's alpha drops below 0.05, the touch panels
 * are deactivated, MSG_CharacterCloseEyesHide is sent and later drags are ignored.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class LotionCharacter : TiggerCharacter {
    /// <summary>
    /// Stages advance in declaration order: OneToTow, TowToThree, ThreeToNull, then Compelete; None
    /// is never assigned here.
    /// </summary>
    public enum State
    {
        None = 0,
        OneToTow,
        TowToThree,
        ThreeToNull,
        Compelete,
    }
    SpriteRenderer lotion1;
    SpriteRenderer lotion2;
    SpriteRenderer lotion3;

    private State curState = State.OneToTow;
    /// <summary>
    /// 角色启用动作
    /// </summary>
    private bool isStart = false;
    /// <summary>
    /// 完成标识
    /// </summary>
    private bool isComplete = false;
    private float fadeSpeed = 0.6f;
    private bool isPlay = false;


    /// <summary>
    /// Each lotion renderer is looked up once, on first access, from a child named lotion1, lotion2
    /// or lotion3.
    /// </summary>
    SpriteRenderer Lotion1
    {
        get
        {
            if (lotion1 == null)
            {
                lotion1 = this.transform.Find("lotion1").GetComponent<SpriteRenderer>();
            }
            return lotion1;
        }
    }

    SpriteRenderer Lotion2
    {
        get
        {
            if (lotion2 == null)
            {
                lotion2 = this.transform.Find("lotion2").GetComponent<SpriteRenderer>();
            }
            return lotion2;
        }
    }
    SpriteRenderer Lotion3
    {
        get
        {
            if (lotion3 == null)
            {
                lotion3 = this.transform.Find("lotion3").GetComponent<SpriteRenderer>();
            }
            return lotion3;
        }
    }
    protected override void OnCharacterDrop(MsgBase msg)
    {
        base.OnCharacterDrop(msg);
        Action();
    }
    private void Action()
    {
        // isStart makes later drops do nothing, so the sequence starts only once per object.
        if (isStart)
            return;
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_011));

        isStart = true;
        SendMsg(new MsgBase(MessageDefine.MSG_CharacterCloseEyesShow));
        Lotion1.DOFade(1f, 0.5f).OnComplete(() =>
        {
            curState = State.OneToTow;
            SendMsg(new TipsTouchPanel_ActiveTouchPanelMsg(TiggerCharacterTag.None));
            IsRecvTipPanelMsg = true;
        });
    }

    private bool TransLotion(SpriteRenderer lhs, SpriteRenderer rhs)
    {
        // Returns true only on the call that sees rhs above 0.99; that call snaps lhs to
        // transparent white and rhs to opaque white.
        if (rhs.color.a > 0.99f)
        {
            lhs.color = new Color(1, 1, 1, 0);
            rhs.color = Color.white;
            return true;
        }
        // Example with fadeSpeed 0.6 and deltaTime 0.02: each call moves 0.012 of alpha from lhs
        // to rhs, because rhs gets lhs's colour with alpha 1 minus lhs's. After 83 calls rhs is at
        // 0.996, so the 84th call snaps.
        float inValue = fadeSpeed * Time.deltaTime;
        Color curC = lhs.color;
        curC.a -= inValue;
        lhs.color = curC;
        curC.a = 1 - curC.a;
        rhs.color = curC;
        return false;
    }

    protected override void OnTipTouchPanel_Draging(MsgBase msg)
    {
        base.OnTipTouchPanel_Draging(msg);

        if (isComplete)
            return;

        // PlayAudio guards itself with isPlay, so the rub sound and MSG_RubSuds go out at most
        // once every 2 s, however often drags arrive.
        StartCoroutine(PlayAudio());

        if (curState == State.OneToTow)
        {
            if (TransLotion(Lotion1, Lotion2))
            {
                curState = State.TowToThree;
            }
        }
        else if (curState == State.TowToThree)
        {
            if (TransLotion(Lotion2, Lotion3))
            {
                curState = State.ThreeToNull;
            }
        }
        else if (curState == State.ThreeToNull)
        {

            // Below 0.05 the lotion is cleared and the stage completes at once, as isComplete then
            // stops the drags before alpha could drop below 0.01 here.
            if (Lotion3.color.a < 0.01f)
            {
                curState = State.Compelete;
                Lotion3.color = new Color(1, 1, 1, 0);
                SendMsg(new TipsTouchPanel_UnactiveTouchPanelMsg());
                return;
            }
            float inValue = fadeSpeed * Time.deltaTime;
            Color curC = Lotion3.color;
            curC.a -= inValue;
            Lotion3.color = curC;
            // From full alpha at 0.012 per call, this is reached after 80 calls (1 − 80 × 0.012 =
            // 0.04).
            if (curC.a < 0.05f)
            {
                isComplete = true;
                curState = State.Compelete;
                Lotion3.color = new Color(1, 1, 1, 0);
                SendMsg(new TipsTouchPanel_UnactiveTouchPanelMsg());
                SendMsg(new MsgBase(MessageDefine.MSG_UnActive_TouchPanel));
                SendMsg(new MsgBase(MessageDefine.MSG_CharacterCloseEyesHide));
            }
        }
    }

    private IEnumerator PlayAudio()
    {
        if (!isPlay)
        {
            isPlay = true;
            SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_003));
            SendMsg(new MsgBase(MessageDefine.MSG_RubSuds));
            yield return new WaitForSeconds(2f);
            isPlay = false;
        }
    }
}
