using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    /// <summary>Notes the IDs of the messages it is registered for, on any manager.</summary>
    class Heard : UIBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }

    /// <summary>The level framework with its hooks noted.</summary>
    class Lv : LvBase
    {
        public List<string> log = new List<string>();
        protected override void CharacterStartAction_0() { log.Add("start"); }
        protected override void OnToolComplete(int toolIndex) { base.OnToolComplete(toolIndex); log.Add("done " + toolIndex); }
        protected override void ToolAction_1(int point) { log.Add("tool1 " + point); }
    }

    static Heard Hear(ManagerBase manager, params ushort[] ids)
    {
        Heard heard = new GameObject("Heard").AddComponent<Heard>();
        manager.RegistMsg(heard, ids);
        Object.DontDestroyOnLoad(heard);
        return heard;
    }

    /// <summary>A scene object as the scene holds it: its script's fields are set before it wakes.</summary>
    static T Place<T>(Action<T> setup = null, params Type[] components) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name, components);
        go.SetActive(false);
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        if (setup != null) setup(c);
        go.SetActive(true);
        return c;
    }

    static void Begin()
    {
        CharacterManager.Instance.SendMsg(new LvInitMsg());
        CharacterManager.Instance.SendMsg(new LvStartMsg());
        Host.Step();
    }

    static void Point(int toolIndex) { CharacterManager.Instance.SendMsg(new SceneCharacter_AddMissionPointMsg(toolIndex)); }

    [Fact]
    public void TheLoadingPanelStartsTheLevelBehindItsLockWithItsMusicAndTheRatePromptOnce()
    {
        Lv lv = null;
        GameObject lk = null;
        SceneManager.sceneContent["LvScene"] = () =>
        {
            lk = new GameObject("Lock", typeof(Image));
            new GameObject("Item", typeof(Image)).transform.SetParent(lk.transform);
            lk.AddComponent<SceneVideoLock>();
            lk.SetActive(false);
            lv = Place<Lv>(l => { l.sceneLock = lk.GetComponent<SceneVideoLock>(); l.showRateUs = true; });
        };
        Heard music = Hear(AudiosManager.Instance, 18010, 18011);
        GlobalData.SetInt("ShowRateUs", 1);
        LoadScene.LoadSceneStart("LvScene", "LoadingPanel");

        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadingPanel>() == null, 20f));
        Assert.Equal(new ushort[] { 18010, 18011 }, music.got);
        Assert.True(lk.activeSelf);
        Host.Run(1f);
        Assert.Empty(lv.log);

        Object.Destroy(lk);
        Host.Run(0.2f);
        Assert.Equal(new[] { "start" }, lv.log);
        Assert.NotNull(Object.FindObjectOfType<RatePanel>());
        Assert.Equal(0, GlobalData.GetInt("ShowRateUs"));
    }

    [Fact]
    public void EachToolCountsItsPointsAndCompletesOnceWithATickOnItsButton()
    {
        Lv lv = Place<Lv>(l => l.MissionPoint = new[] { 2, 1 });
        Heard ticks = Hear(UIManager.Instance, 3141);
        Host.Step();
        Begin();
        Point(1); Point(1); Point(1); Point(2);

        Assert.Equal(new[] { "start", "tool1 1", "done 1", "tool1 2", "tool1 2", "done 2" }, lv.log);
        Assert.Equal(new ushort[] { 3141, 3141 }, ticks.got);
    }
}
