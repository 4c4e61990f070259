/*
 * Plays a cutting animation when this tool hovers over a target. The tool's own image is hidden
 * while the separate image overlay moves from movePointBegin to movePointEnd. The overlay
 * alternates between the tool sprite and its own sprite. Afterwards the target's sprite fades out,
 * the tool returns, and onCompelte is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class Lv5Tool4_Weldezo4004 : ToolBase
{
    public UnityEvent onCompelte;
    public Transform movePointBegin, movePointEnd;
    public Image image;

    protected override void OnHoverBegin(Collider2D[] col)
    {
        base.OnHoverBegin(col);
        StartCoroutine(_Action(col[0].gameObject));
    }
    IEnumerator _Action(GameObject go)
    {
        this.GetComponent<UGUIDrag>().enabled = false;
        image.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
        // Zero alpha hides the tool itself so only the moving overlay shows. The last step sets
        // alpha back to 1.
        this.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        yield return image.transform.DOMove(movePointBegin.position, 0.8f).WaitForCompletion();
        yield return new WaitForSeconds(0.2f);
        // This move is not awaited. Six rounds of 0.3 s + 0.3 s take 3.6 s, the same as the move,
        // so the flicker ends as the overlay arrives.
        image.transform.DOMove(movePointEnd.position, 3.6f);
        var overlaySprite = image.sprite;
        var toolSprite = this.GetComponent<Image>().sprite;
        int count = 0;
        while (count < 6)
        {
            image.sprite = toolSprite;
            yield return new WaitForSeconds(0.3f);
            SendMsg(new PlayAudioMsg("scissors", AudioPlayTag.None, false, 1, null));
            image.sprite = overlaySprite;
            yield return new WaitForSeconds(0.3f);
            count++;
        }
        // Only the first collider's object is faded, so that object is the one marked as cut.
        go.GetComponent<SpriteRenderer>().DOFade(0, 0.4f);
        yield return image.GetComponent<CanvasGroup>().DOFade(0, 0.2f).WaitForCompletion();
        this.GetComponent<UGUIDrag>().enabled = true;
        this.GetComponent<UGUIDrag>().BackPosition();
        this.GetComponent<Image>().color = new Color(1, 1, 1, 1);


        onCompelte.Invoke();
    }
}
