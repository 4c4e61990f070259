/*
 * Level lock that fades and pops in, then opens the MiniStorePanel by itself unless the player has
 * already pressed it. It opens when a broadcast mask contains the Level bit, playing a sound. It
 * also opens when CheckLock finds the Level bit, or a reward-ad window stored under lockID with
 * the CharacterIndex suffix.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class SceneVideoLock : VideoLock
{

    private bool isShowMiniStorePanel;


    // Use this for initialization
    protected new void Start ()
    {
        LockType = StorePanelState.Level;

        base.Start();
        
        // The suffix is added after base.Start, so the check inside VideoLock.Start uses the bare
        // lockID and the check below uses the suffixed one.
        lockID += GlobalData.GetInt("CharacterIndex");

        if(CheckLock())
        {
            onUnlock.Invoke();
            Destroy(this.gameObject);

        }
        else
        {
            StartCoroutine(ShowLock());
        }
    }
        public override void OnPointerDown(PointerEventData eventData)
        {
            if(!isUnLock)
            {
                // Stops ShowLock from opening a second panel when its animation ends.
                isShowMiniStorePanel = true;
                PanelBase.OpenPanel<MiniStorePanel>(
                    "MiniStorePanel",
                    PanelLayer.Tips, 0,
                    new UnityAction(this.SetUnLock),
                    1);
            }
        }

        protected IEnumerator ShowLock()
        {
            // Requires the Item child found in VideoLock.Start. The sequence takes about 2.1 s: a
            // 1 s fade, two 0.3 s scales and a 0.5 s wait.
            var oScale = item.transform.localScale;

            var col = GetComponent<Image>().color;

            float tmpAlpha = col.a;

            col.a = 0;

            GetComponent<Image>().color = col;

            item.transform.localScale = new Vector3(0, 0, 1);

            yield return GetComponent<Image>().DOFade(tmpAlpha, 1f).WaitForCompletion();

            yield return item.transform.DOScale(oScale + new Vector3(0.1f, 0.1f), 0.3f).WaitForCompletion();

            yield return item.transform.DOScale(oScale, 0.3f).WaitForCompletion();

            yield return new WaitForSeconds(0.5f);

            if (!isShowMiniStorePanel)
            {
                PanelBase.OpenPanel<MiniStorePanel>(
                    "MiniStorePanel",
                    PanelLayer.Tips, 0,
                    new UnityAction(this.SetUnLock),
                    1);
            }
    }

    protected override void OnSetUnlockMsgCall(int state)
    {
        if ((state & (int) StorePanelState.Level) != 0)
        {
            Debug.Log("!!!!!!!!!!!!!Level UnLock!!!!!!!!!!!!");
            SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.Once, false, 1f, null));
            onUnlock.Invoke();
            Destroy(this.gameObject);
        }
    }


}
