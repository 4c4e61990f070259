/*
 * Base for locks: it holds the unlocked flag and lockID, and it routes message registration and
 * sending through LockManager.Instance, so a LockManager must have run Awake first. Any IDs placed
 * in msgIDs are unregistered in OnDestroy.
 */
using UnityEngine;

public class LockBase : MonoBase{

    protected bool isUnLock;
    public ushort[] msgIDs;
    public string lockID;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
    }

    protected new void Start ()
    {
        RegistThisLock();
    }

    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        LockManager.Instance.RegistMsg(mono, msgs);
    }

    public void RegistSelf(MonoBase mono, ushort msg)
    {
        RegistSelf(mono, new[] { msg });
    }

    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        LockManager.Instance.UnRegistMsg(mono, msgs);
    }

    public void UnRegistSelf(MonoBase mono, ushort msg)
    {
        UnRegistSelf(mono, new[] { msg });
    }

    public void SendMsg(MsgBase msg)
    {
        LockManager.Instance.SendMsg(msg);
    }

    public void SendMsg(ushort msgid)
    {
        SendMsg(new MsgBase(msgid));
    }
    protected virtual void OnDestroy()
    {
        // Set by subclasses such as ToolVideoLock when they register extra IDs; null means there
        // is nothing to remove.
        if (msgIDs != null)
            UnRegistSelf(this, msgIDs);
        
        UnRegisThisLock();
    }

    private void RegistThisLock()
    {
    }
    private void UnRegisThisLock()
    {
    }


}
