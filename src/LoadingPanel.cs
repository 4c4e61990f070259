/*
 * Shows a full-screen loading overlay that fades in, tracks load progress on a slider and closes
 * itself once the level has been started. Callers run OnLoadStart, then OnLoading for each
 * progress report, then OnLoadEnd. Loading reports fill only the first 70% of the bar. The close
 * coroutine waits for that 70%, sends the level init message, fills the bar to full, sends the
 * level start message and closes the panel, whose close handler fades it out and destroys it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class LoadingPanel : PanelBase
{
    private bool isStartLoad = false;

    private bool isFinish = false;

    private float tweenTime = 0.5f;

    private float timer = 0;

    /// <summary>
    /// Counted from messages 3151 and 3152, which arrive only after OnLoadStart has registered for
    /// them.
    /// </summary>
    private int PreLoadCount;
    private int PreLoadCompleteCount;

    private bool isEnd;
    private float Limittimer;

    private Slider progressBar;
    /// <summary>
    /// Looked up on first use and cached.
    /// </summary>
    private Slider ProgressBar
    {
        get
        {
            if (progressBar == null)
            {
                progressBar = GetUIBehaivorByName("ProgressBar").gameObject.GetComponent<Slider>();
            }
            return progressBar;
        }
    }

    private Sequence _sequence;
    /// <summary>
    /// Created once on first access and shared by every later Append.
    /// </summary>
    private Sequence sequence
    {
        get
        {
            if (_sequence == null)
            {
                _sequence = DOTween.Sequence();
            }
            return _sequence;
        }
    }

    /// <summary>
    /// 处理消息
    /// </summary>
    /// <param name="tmpMsg"></param>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 3152:
                PreLoadCompleteCount++;
                break;
            case 3151:
                PreLoadCount++;
                break;
        }
    }

    private void Start()
    {
        RectTransform rt = GetComponent<RectTransform>();
        // The edge calls are followed by anchors set to the full parent and a zero offset, so the
        // overlay spans its parent.
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 10f);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 10f);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 10f);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 10f);
        rt.anchorMax = Vector2.one;
        rt.anchorMin = Vector2.zero;
        rt.anchoredPosition = Vector2.zero;
    }

    public void OnLoadStart()
    {
        // Registration happens here rather than in Start, so preload messages are counted only
        // once loading begins.
        msgIDs = new ushort[]
        {
            3151,
            3152,
        };
        RegistSelf(this, msgIDs);
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchoredPosition = Vector2.zero;
    }

    public void OnLoading(float val)
    {
        // Loading reports fill at most 70% of the bar: a val of 0.5 gives 0.35, and a val of 1
        // gives 0.7.
        float barValue = val * 0.7f;

        // A sequence takes no tweens once it has started, so only the first update is appended to
        // it; each later one runs on its own from where the bar is, and the bar follows the latest.
        sequence.Append(ProgressBar.DOValue(barValue, tweenTime));
    }

    public void OnLoadEnd()
    {
        StartCoroutine(LoadingPanelClose());
    }

    protected override void OnShowed()
    {
        CanvasGroup canvasGroup = this.GetAndAddComponent<CanvasGroup>();
        canvasGroup.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, tweenTime).OnComplete(() =>
        {
            isStartLoad = true;
        });
    }

    protected override void OnClosed()
    {
        CanvasGroup canvasGroup = this.GetAndAddComponent<CanvasGroup>();
        canvasGroup.alpha = 1;
        canvasGroup.DOFade(0, tweenTime).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    private IEnumerator LoadingPanelClose()
    {
        yield return new WaitForSeconds(1);
        // 0.69 sits just under the 0.7 ceiling of OnLoading, so the wait ends once loading reports
        // are complete.
        while (ProgressBar.value < 0.69f)
        {
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.1f);
        SendMsg(new LvInitMsg());
        yield return new WaitForSeconds(0.2f);

        // Fills the last 30% from wherever the bar is over tweenTime.
        sequence.Append(ProgressBar.DOValue(1, tweenTime));
        yield return new WaitForSeconds(1);
        SendMsg(new LvStartMsg(0));
        Close();
    }
}
