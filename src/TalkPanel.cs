/*
 * A dialogue box driven by messages: TalkPanel_Say messages set the portrait and name sprites and
 * type the line out with a DOText tween, and TalkPanel_Close messages fade the panel out and
 * destroy it. The panel fades in over 0.2 s before showCallBack runs. An optional third init
 * parameter can hide the portrait frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TalkPanel : PopPanelBase
{
    private UIBehaivour text;
    private UIBehaivour icon;
    private UIBehaivour nameIcon;

    Tweener twText;

    /// <summary>
    /// Start only reads this flag once, so a value set in OnInit hides the icon frame only if
    /// OnInit runs before Start.
    /// </summary>
    private bool showIcon = true;

    public TalkPanel()
    {
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case MsgIDDefine.TalkPanel_Say:
                OnTalkPanel_SayMsgCall((TalkPanel_SayMsg)tmpMsg);
                break;
            case MsgIDDefine.TalkPanel_Close:
                Close();
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        text = GetUIBehaivorByName("Text");
        icon = GetUIBehaivorByName("Icon");
        nameIcon = GetUIBehaivorByName("NameIcon");

        msgIDs = new ushort[]
        {
            MsgIDDefine.TalkPanel_Say,
            MsgIDDefine.TalkPanel_Close,
        };
        RegistSelf(this, msgIDs);

        text.SetText(string.Empty);

        if (!showIcon)
        {
            icon.transform.parent.gameObject.SetActive(false);
        }
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);

        if (initParams != null && initParams.Length > 2)
        {
            // The unboxing cast needs a boxed int and throws on any other type. Only 0 hides the
            // icon; any other number leaves it shown.
            int isShowIcon = (int)initParams[2];
            if (isShowIcon == 0)
            {
                showIcon = false;
            }
        }
    }

    protected override IEnumerator PopShowAction()
    {
        CanvasGroup canvasGroup = this.GetAndAddComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;

        yield return canvasGroup.DOFade(1f, 0.2f).WaitForCompletion();

        if (showCallBack != null)
        {
            showCallBack();
        }
    }

    protected override IEnumerator OnCloseAction()
    {
        // Handlers are unregistered before the fade, so Say or Close messages that arrive during
        // the 0.2 s fade-out are ignored.
        UnRegistSelf(this, msgIDs);
        msgIDs = null;

        CanvasGroup canvasGroup = this.GetAndAddComponent<CanvasGroup>();

        yield return canvasGroup.DOFade(0f, 0.2f).WaitForCompletion();

        if (closeCallBack != null)
        {
            closeCallBack();
        }
        GameObject.Destroy(this.gameObject);
    }

    void OnTalkPanel_SayMsgCall(TalkPanel_SayMsg msg)
    {
        // noIcon shows or hides both sprites on every message. A message without it sets both back
        // to visible, even after an earlier noIcon line.
        if (msg.noIcon)
        {
            if (icon != null)
            {
                icon.gameObject.SetActive(false);
            }

            if (nameIcon != null)
            {
                nameIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            if (icon != null)
            {
                icon.gameObject.SetActive(true);
            }

            if (nameIcon != null)
            {
                nameIcon.gameObject.SetActive(true);
            }
        }

        // A null sprite keeps the sprite already shown, so a line can reuse the previous speaker's
        // portrait.
        if (msg.icon != null && icon != null)
        {
            icon.SetImageSprite(msg.icon);
        }

        if (msg.nameIcon != null && nameIcon != null)
        {
            nameIcon.SetImageSprite(msg.nameIcon);
        }

        // Killing an unfinished tween stops it from writing into the text after the new line
        // starts. Its OnComplete never fires, so that line's onPlayComplete is skipped.
        if (twText != null)
        {
            twText.Kill();
            twText = null;
        }

        text.SetText(string.Empty);
        // Duration is the total typing time for the whole string, e.g. 0.1 s for every length when
        // the default is used. Clearing twText on completion lets the kill step above skip
        // finished tweens; the sender's onPlayComplete then runs.
        twText = text.GetComponent<Text>().DOText(msg.text, msg.duration).OnComplete(() => { twText = null; if (msg.onPlayComplete != null) msg.onPlayComplete(); });
    }
}

/// <summary>
/// A message that carries one line of dialogue. The constructors differ only in which fields they
/// fill; icon, nameIcon and noIcon default to null or false.
/// </summary>
public class TalkPanel_SayMsg : MsgBase
{
    public string text;
    public Sprite icon;
    public Sprite nameIcon;
    public float duration;

    public bool noIcon;
    public UnityEngine.Events.UnityAction onPlayComplete;

    public TalkPanel_SayMsg(string text, float duration, Sprite icon, Sprite nameIcon)
    {
        msgID = MsgIDDefine.TalkPanel_Say;
        this.text = text;
        this.icon = icon;
        this.nameIcon = nameIcon;

        this.duration = duration;
    }
    public TalkPanel_SayMsg(string text, Sprite icon = null, Sprite nameIcon = null)
    {
        msgID = MsgIDDefine.TalkPanel_Say;
        this.text = text;
        this.icon = icon;
        this.nameIcon = nameIcon;

        // With this constructor every line types out in 0.1 s whatever its length.
        this.duration = 0.1f;
    }
    public TalkPanel_SayMsg(string text, float duration)
    {
        msgID = MsgIDDefine.TalkPanel_Say;
        this.text = text;
        this.icon = null;
        this.nameIcon = null;

        this.duration = duration;
    }

    public TalkPanel_SayMsg(string text, bool noIcon, float duration = 0.1f)
    {
        msgID = MsgIDDefine.TalkPanel_Say;
        this.text = text;
        this.icon = null;
        this.nameIcon = null;

        this.duration = duration;

        this.noIcon = noIcon;
    }


}

/// <summary>
/// A message with no data whose ID makes TalkPanel fade out and destroy itself.
/// </summary>
public class TalkPanel_CloseMsg : MsgBase
{
    public TalkPanel_CloseMsg()
    {
        msgID = MsgIDDefine.TalkPanel_Close;
    }
}
