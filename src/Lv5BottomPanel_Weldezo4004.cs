/*
 * ShowPage moves the current page to x = -1000, slides the requested one to 0 over 0.6 s, then
 * records it as current. BeginShowPanel has no body.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System.Collections;

#region 工具类

public class Lv5BottomPanel_Weldezo4004 : UIBase {
    public RectTransform[] pages;

    int curPage = 0;

    public void ShowPage(int index)
    {
        StartCoroutine(_ShowPage(index));
    }

    IEnumerator _ShowPage(int index)
    {
        pages[curPage].anchoredPosition = new Vector2(-1000, 0);
        yield return pages[index].DOAnchorPosX(0, 0.6f).WaitForCompletion();

        curPage = index;
    }

    public void BeginShowPanel()
    {
    }
}
#endregion
