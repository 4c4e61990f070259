/*
 * Tests the message bus. Components derive from one base per manager (UIBase, DataBase, AudioBase,
 * LockBase, CharacterBase, AssetBase) and register themselves for ushort ids with RegistSelf.
 * SendMsg from any base hands the message to the manager that owns the id's block, and that
 * manager calls ProcessEvent on every listener registered for the id. The probes record each id
 * they receive, in order, so the tests can check both who got a message and how often.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MessageBusTests : GameTest
{
    /// <summary>
    /// Recording into a list rather than a flag shows duplicate deliveries as well as missing ones.
    /// </summary>
    class UiProbe : UIBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }
    class DataProbe : DataBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }
    class AudioProbe : AudioBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }
    class LockProbe : LockBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }
    class CharacterProbe : CharacterBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }
    class AssetProbe : AssetBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }

    static T Add<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

    [Fact]
    public void AMessageFromAnyBaseReachesEveryListenerOfItsIdOnce()
    {
        UiProbe ui = Add<UiProbe>(); DataProbe data = Add<DataProbe>(); AudioProbe audio = Add<AudioProbe>();
        LockProbe lck = Add<LockProbe>(); LockProbe lck2 = Add<LockProbe>(); AssetProbe asset = Add<AssetProbe>(); CharacterProbe ch = Add<CharacterProbe>();
        // Every listener registers in a different manager's block, so the sends below cross
        // managers.
        ui.RegistSelf(ui, 3500); data.RegistSelf(data, 9500); audio.RegistSelf(audio, 18500);
        // lck registers twice for 24500 yet receives it once, so a repeated registration of the
        // same listener and id is not delivered twice. lck2 on the same id still gets its own
        // copy.
        lck.RegistSelf(lck, 24500); lck.RegistSelf(lck, 24500); lck2.RegistSelf(lck2, 24500); asset.RegistSelf(asset, 6500); ch.RegistSelf(ch, (ushort)15500);

        // Each base sends into another manager's block.
        ui.SendMsg(new MsgBase(24500));
        data.SendMsg(new MsgBase(3500));
        audio.SendMsg(new MsgBase(9500));
        lck.SendMsg(new MsgBase(18500));
        asset.SendMsg(new MsgBase(6500));
        // 6500 is sent from the asset, UI and character bases, and asset receives all three.
        // Delivery depends only on the id, not on which base sent it.
        ui.SendMsg(new MsgBase(6500));
        ch.SendMsg(new MsgBase(6500));
        data.SendMsg(new MsgBase(15500));

        Assert.Equal(new ushort[] { 24500 }, lck.got);
        Assert.Equal(new ushort[] { 24500 }, lck2.got);
        Assert.Equal(new ushort[] { 3500 }, ui.got);
        Assert.Equal(new ushort[] { 9500 }, data.got);
        Assert.Equal(new ushort[] { 18500 }, audio.got);
        Assert.Equal(new ushort[] { 6500, 6500, 6500 }, asset.got);
        Assert.Equal(new ushort[] { 15500 }, ch.got);

        // A subclass of MsgBase carrying id 3500 is delivered like a plain message.
        ui.SendMsg(new OpenPanelMsg(3500, "StorePanel", null));
        Assert.Equal(new ushort[] { 3500, 3500 }, ui.got);
    }

    [Fact]
    public void UnregisteredOrDestroyedListenersNoLongerGetTheMessage()
    {
        UiProbe a = Add<UiProbe>(); UiProbe b = Add<UiProbe>(); UiProbe c = Add<UiProbe>();
        // The test expects a, whose msgIDs lists 3600, to receive nothing once its object is
        // destroyed. b, unregistered only from 3600, still gets 3601.
        a.msgIDs = new ushort[] { 3600 };
        a.RegistSelf(a, 3600); b.RegistSelf(b, 3600, 3601); c.RegistSelf(c, 3600);

        b.UnRegistSelf(b, 3600);
        Object.Destroy(a.gameObject);
        // Object.Destroy is deferred to the end of the frame, so a step has to pass before the
        // send.
        Host.Step();
        a.SendMsg(new MsgBase(3600));
        c.SendMsg(new MsgBase(3601));

        Assert.Empty(a.got);
        Assert.Equal(new ushort[] { 3601 }, b.got);
        Assert.Equal(new ushort[] { 3600 }, c.got);
    }

    class Unregistering : UIBase
    {
        public UiProbe other; public int count;
        /// <summary>
        /// During delivery this listener removes itself and the other listener, then registers
        /// itself again. The test expects it to be called once and the second listener, removed
        /// before its turn, not at all.
        /// </summary>
        public override void ProcessEvent(MsgBase m) { count++; UnRegistSelf(this, m.msgID); UnRegistSelf(other, m.msgID); RegistSelf(this, m.msgID); }
    }

    [Fact]
    public void ListenersMayRegisterAndUnregisterWhileAMessageIsDelivered()
    {
        Unregistering first = Add<Unregistering>();
        UiProbe second = Add<UiProbe>();
        first.other = second;
        first.RegistSelf(first, 3700); second.RegistSelf(second, 3700);

        first.SendMsg(new MsgBase(3700));

        Assert.Equal(1, first.count);
        Assert.Empty(second.got);
    }

    [Fact]
    public void GetManagerPicksTheBlockOf3000AndUnownedBlocksAreDropped()
    {
        // Ids group into blocks of 3000 starting at 3000. For example, 3000 falls in the UI block,
        // 6123 in the asset block and 26999 in the lock block, while 2999, below the first block,
        // maps to 0.
        Assert.Equal(ManagerID.AssetManager, new MsgBase(6123).GetManager());
        Assert.Equal(ManagerID.UImanager, new MsgBase(3000).GetManager());
        Assert.Equal(ManagerID.LockManager, new MsgBase(26999).GetManager());
        Assert.Equal(ManagerID.AudioManager, new MsgBase((ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO).GetManager());
        Assert.Equal((ManagerID)0, new MsgBase(2999).GetManager());

        UiProbe ui = Add<UiProbe>();
        // 21500 lies in a block no manager owns, and 100 lies below every block. Both are dropped
        // without delivery, and the first is logged as "no manager for message 21500".
        ui.SendMsg(new MsgBase(21500));
        ui.SendMsg(new MsgBase(100));
        Assert.Empty(ui.got);
        Assert.Contains(Host.log, l => l.Contains("no manager for message 21500"));
    }

    [Fact]
    public void ManagersSurviveASceneChangeAndUIManagerFindsTheNewCanvas()
    {
        GameObject oldCanvas = UIManager.Instance.Canvas;
        // sceneContent maps a scene name to a builder that runs on load, so the next scene holds
        // only a bare "Canvas".
        UnityEngine.SceneManagement.SceneManager.sceneContent["Next"] = () => new GameObject("Canvas").AddComponent<RectTransform>();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Next");
        // The asynchronous load needs a few steps. Afterwards the old canvas is destroyed, while
        // UIManager survives, points at the new canvas and has given it a "Tips" child.
        Host.Step(3);

        Assert.True(oldCanvas == null);
        Assert.NotNull(UIManager.Instance.Canvas);
        Assert.NotNull(UIManager.Instance.Canvas.transform.Find("Tips"));
        UiProbe ui = Add<UiProbe>();
        ui.RegistSelf(ui, 3800);
        // DataManager sends into the UI block, and the listener registered after the change
        // receives the message once.
        DataManager.Instance.SendMsg(new MsgBase(3800));
        Assert.Single(ui.got);
    }
}
