/*
 * Character lock that stays in place until the Character bit appears in the store state or a
 * reward-ad window is active, and it re-enables LockButton when it opens. Clicking it opens the
 * MiniStorePanel. The unlock arrives either as a broadcast state mask or through a check made 0.1
 * s after Start, and both paths invoke onUnlock and destroy the lock object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CharacterVideoLock : VideoLock
{

    public Button LockButton;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        OnBtnClickEvent(null);
    }
	
	// Use this for initialization
	protected new  void Start ()
    {
        LockType = StorePanelState.Character;
        // The prefix must be added before base.Start, because the CheckLock call there reads the
        // ad time stamp stored under lockID.
        lockID = "CharacterVideoLock" + lockID;

        onUnlock.AddListener(
            delegate()
            {
                if (LockButton != null)
                {
                    LockButton.interactable = true;
                }
            }
        );

        base.Start();

        StartCoroutine(LateCheck());

    }
	
	public override void OnBtnClickEvent(UnityAction onUnlock)
    {
        if (!isUnLock)
        {
            if (onUnlock != null)
            {
                this.onUnlock.AddListener(onUnlock);
            }
            //打开商店菜单
            PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0f, new UnityAction(this.SetUnLock), 2);
        }
    }

    /// <summary>
    /// A second check 0.1 s after Start; on success the button is re-enabled through the listener
    /// added in Start.
    /// </summary>
    IEnumerator LateCheck()
    {
        yield return new WaitForSeconds(0.1f);
        if (CheckLock())
        {
            onUnlock.Invoke();
            Destroy(gameObject); 
        }
        
    }

    protected override void OnSetUnlockMsgCall(int state)
    {
        if ((state & (int) StorePanelState.Character) != 0)
        {
            Debug.Log("!!!!!!!!!!!!!Character UnLock!!!!!!!!!!!!");
            if (LockButton != null)
            {
                LockButton.interactable = true;
            }
            if(onUnlock != null)
            {
                onUnlock.Invoke();
            }
            Destroy(gameObject);
        }
    }
}
