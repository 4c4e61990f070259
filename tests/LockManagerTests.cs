/*
 * Checks LockManager's store unlocks: each purchase flag is OR-ed into a total saved under the
 * PlayerPrefs key "StoreState", each save sends that total to registered locks, and the queries
 * test single bits. The state is static and shared, so the steps depend on their order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LockManagerTests : GameTest
{
    class LockProbe : LockBase
    {
        public List<int> states = new List<int>();
        /// <summary>
        /// Keeps only SetUnLockMsg states, so the list holds the total sent after each save.
        /// </summary>
        public override void ProcessEvent(MsgBase m) { if (m is SetUnLockMsg s) states.Add(s.state); }
    }

    [Fact]
    public void PurchaseFlagsAreOredSavedAndJudgedBitByBit()
    {
        LockProbe probe = new GameObject("lock").AddComponent<LockProbe>();
        probe.RegistSelf(probe, (ushort)0x5DC2);

        LockManager.SaveLockState(StorePanelState.Level);
        LockManager.SaveLockState(StorePanelState.Tool);
        Assert.Equal(5, LockManager.GetLockState());
        Assert.Equal(5, PlayerPrefs.GetInt("StoreState"));
        Assert.True(LockManager.JudgeLockState(StorePanelState.Level));
        Assert.False(LockManager.JudgeLockState(StorePanelState.Character));
        Assert.True(LockManager.IsToolUnlock());
        Assert.False(LockManager.IsFullUnlock());
        // Saving Level alone sent 1; adding Tool raised the total to 5.
        Assert.Equal(new[] { 1, 5 }, probe.states);

        LockManager.SaveLockState(StorePanelState.Full);
        Assert.True(LockManager.IsFullUnlock());
        Assert.True(LockManager.IsNoAdsUnlock());
        LockManager.SaveLockState(StorePanelState.Character);
        // Full is the exact value 13: the character pack on top of it is not "full".
        Assert.False(LockManager.IsFullUnlock());
        Assert.True(LockManager.IsCharacterUnlock());

        // Clears the shared total so no unlock carries into later tests.
        LockManager.ResetLockState();
        Assert.Equal(0, LockManager.GetLockState());
        Assert.False(LockManager.IsLevelUnlock());
    }
}
