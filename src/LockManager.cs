/*
 * Keeps the store unlock state as a bit mask, both in memory and in PlayerPrefs, and relays
 * messages either to its own ProcessEvent or to MsgCenter. Saving a state ORs in its bits and
 * broadcasts the new mask as a SetUnLockMsg, which Lock components receive. The static helpers all
 * reach the manager through Instance, which Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockManager : ManagerBase
{
    private static LockManager instance;

    private Dictionary<ushort, LockBase> lockDict;
    private int storeState;

    private const string C_STORESTATENAME = "StoreState";

    public static LockManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    

    public void SendMsg(MsgBase msg)
    {
        // Messages tagged for this manager are handled here; all others go through MsgCenter.
        if (msg.GetManager() == ManagerID.LockManager)
        {
            ProcessEvent(msg);
        }
        else
        {
            MsgCenter.Instance.SendToMsg(msg);
        }
        
    }

    private Dictionary<ushort, LockBase> LockDict
    {
        get
        {
            if (lockDict == null)
            {
                lockDict = new Dictionary<ushort, LockBase>();
            }
            return lockDict;
        }
    }

    private static ushort LockIDCount = 1;

    public ushort RegistLock(LockBase _lock)
    {
        LockDict.Add(LockIDCount, _lock);
        // IDs start at 1, and the static counter is shared by every instance. After 65535 the
        // ushort wraps to 0, and Dictionary.Add throws if a reused ID is still registered.
        return LockIDCount++;
    }

    public void UnRegistLock(ushort LockID)
    {
        if (LockDict.ContainsKey(LockID))
        {
            LockDict.Remove(LockID);
        }
    }

    public static int GetLockState()
    {
        // Without a saved key, the in-memory value is kept.
        if (PlayerPrefs.HasKey(C_STORESTATENAME))
            Instance.storeState = PlayerPrefs.GetInt(C_STORESTATENAME);
        return Instance.storeState;
    }

    public static void SaveLockState(StorePanelState state)
    {
        // Bits accumulate: a mask of 1 saved with state 4 becomes 5.
        Instance.storeState = Instance.storeState | (int)state;
        PlayerPrefs.SetInt(C_STORESTATENAME, Instance.storeState);
		Debug.Log(Instance.storeState + " | " + (int)state + " = Save : " + Instance.storeState);
        Instance.SendLockStateMsg();
    }
	
	public static void ResetLockState(){	
		// Clears the mask without broadcasting, so live locks are not told.
		Instance.storeState = 0;
        PlayerPrefs.SetInt(C_STORESTATENAME, Instance.storeState);
    }

    public static bool JudgeLockState(StorePanelState state)
    {
        GetLockState();
        return JudgeLockState((int)state);
    }

    /// <summary>
    /// Reads the cached mask without reloading from PlayerPrefs.
    /// </summary>
    public static bool JudgeLockState(int state)
    {
        return ((Instance.storeState & state) != 0);
    }

    public static bool IsFullUnlock()
    {
        // Only an exact match counts; any extra set bit makes this false.
        if ((int)Instance.storeState == 0x0d)
        {
            return true;
        }
        return false;
    }
    public static bool IsLevelUnlock()
    {
        if ((int)(StorePanelState.Level & (StorePanelState)Instance.storeState) != 0)
        {
            return true;
        }
        return false;
    }

    public static bool IsCharacterUnlock()
    {
        if ((int)(StorePanelState.Character & (StorePanelState)Instance.storeState) != 0)
        {
            return true;
        }
        return false;
    }

    public static bool IsToolUnlock()
    {
        if ((int)(StorePanelState.Tool & (StorePanelState)Instance.storeState) != 0)
        {
            return true;
        }
        return false;
    }
    public static bool IsNoAdsUnlock()
    {
        if ((int)(StorePanelState.NoAds & (StorePanelState)Instance.storeState) != 0)
        {
            return true;
        }
        return false;
    }

    private void SendLockStateMsg()
    {
        SendMsg(new SetUnLockMsg(storeState));

        SendMsg(new MsgBase(3138));
    }
}
