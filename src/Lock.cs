/*
 * Defines the lock-state messages and the Lock component that listens for them through
 * LockManager. A SetUnLockMsg carries the store-state mask to OnSetUnlockMsgCall, and the third ID
 * re-runs CheckLock. OnUnLock plays the subclass's UnLockAction before destroying the object.
 * Subclasses supply CheckLock, the click handling and the reaction to the mask.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SetLockMsg : MsgBase
{
    public SetLockMsg()
    {
        msgID = 0x5DC1;
    }
}

public class SetUnLockMsg : MsgBase
{
    public int state;
    public SetUnLockMsg(int state)
    {
        msgID = 0x5DC2;
        this.state = state;
    }
}

public class Lock:LockBase
{
    protected const string c_NoConection = "Please connect to internet and try again!";
    protected const string c_Alert = "Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.";


    private Image lockImage;
    public UnityEvent onUnlock;

    private ushort[] lockMsgIDs;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            case 0x5DC1:
                {
                    break;
                }
            case 0x5DC2:
                {
                    // A message sent with this ID must be a SetUnLockMsg, or the cast throws
                    // InvalidCastException.
                    SetUnLockMsg sm = (SetUnLockMsg) tmpMsg;
                    OnSetUnlockMsgCall(sm.state);
                    break;
                }
            case 0x5DC3:
                {
                    if (CheckLock())
                        StartCoroutine(_unLockAction());
                    break;
                }

        }
    }

    // Use this for initialization
    protected new void Start ()    
    {
        base.Start();

        lockMsgIDs = new ushort[] { 0x5DC1, 0x5DC2, 0x5DC3 };
        RegistSelf(this, lockMsgIDs);
    }

    protected virtual void OnUnLock()
    {
        StartCoroutine(_unLockAction());

        if (onUnlock != null)
        {
            onUnlock.Invoke();
        }
    }

    IEnumerator _unLockAction()
    {
        // isUnLock is set before the first yield, so a second call while the animation runs exits
        // here and the object is destroyed only once.
        if (isUnLock)
            yield break;

        isUnLock = true;

        yield return UnLockAction();

        Destroy(this.gameObject);
    }

    protected virtual IEnumerator UnLockAction()
    {
        yield return 0;
    }

    public virtual void OnBtnClickEvent( UnityAction onUnlock)
    {

    }

    public virtual void SetUnLock()
    {
    }


    protected virtual void OnSetUnlockMsgCall(int state)
    {

    }
    protected new void OnDestroy()
    {
        base.OnDestroy();

        // Null if Start never ran, in which case nothing was registered.
        if(lockMsgIDs != null)
            UnRegistSelf(this, lockMsgIDs);
    }

    protected virtual bool CheckLock()
    {
        return false;
    }
}
