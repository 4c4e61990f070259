/*
 * Covers scene start-up. ChangeScene brings up LuanchPanel and passes through ClearScene on the
 * way to HomeScene. LoadScene.LoadSceneStart reports start, progress and end through callbacks,
 * and ClearScene.ClearSceneAction runs a callback. An empty scene or panel name must open nothing.
 * Each test steps Host until a condition holds or a time limit runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void ChangeSceneLoadsHomeSceneThroughTheLaunchPanel()
    {
        new GameObject("ChangeScene").AddComponent<ChangeScene>();

        // The panel is found by its clone name, and its disappearance later marks the end of
        // loading.
        Assert.True(Host.RunUntil(() => GameObject.Find("LuanchPanel(Clone)") != null, 5f));
        Slider bar = GameObject.Find("LuanchPanel(Clone)/ProgressBar").GetComponent<Slider>();
        float highest = 0f;
        Assert.True(Host.RunUntil(() =>
        {
            // The bar is sampled every frame because the panel is destroyed at the end; the
            // highest value seen must be exactly 1.
            if (bar != null) highest = Mathf.Max(highest, bar.value);
            return GameObject.Find("LuanchPanel(Clone)") == null;
        }, 30f));

        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, highest);
        // The log must show ClearScene loading before HomeScene.
        Assert.True(Host.log.IndexOf("Scene loaded: ClearScene") < Host.log.IndexOf("Scene loaded: HomeScene"));
        // The debug switches stay off, so the saved purchases are left as they were.
        Assert.False(PlayerPrefs.HasKey("StoreState"));
    }

    [Fact]
    public void LoadSceneStartCallsItsCallbacksInOrder()
    {
        List<string> calls = new List<string>();
        float last = -1f;
        bool rising = true;
        // Progress values must never fall and never pass 1, and the last value must be 1.
        LoadScene.LoadSceneStart("Lv1Scene", "LoadingPanel", 0, 0, false,
            () => calls.Add("start"),
            p => { calls.Add("loading"); rising &= p >= last && p <= 1f; last = p; },
            () => calls.Add("end"));

        Assert.True(Host.RunUntil(() => calls.Contains("end"), 20f));
        Assert.Equal("start", calls[0]);
        Assert.Equal("end", calls[calls.Count - 1]);
        Assert.True(calls.IndexOf("loading") > 0 && rising);
        Assert.Equal(1f, last);
        Assert.Equal("Lv1Scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachClearRunsOnlyItsOwnCallbackOnce()
    {
        new GameObject("ClearScene").AddComponent<ClearScene>();
        int first = 0, second = 0;
        // A clear started later must not run the earlier callback again, so each counter ends at
        // 1.
        ClearScene.ClearSceneAction(() => first++);
        Host.Run(1.5f);
        ClearScene.ClearSceneAction(() => second++);
        Host.Run(1.5f);

        Assert.Equal((1, 1), (first, second));
    }

    [Fact]
    public void AnEmptySceneOrPanelNameOpensNothing()
    {
        bool started = false;
        LoadScene.LoadSceneStart("", "LoadingPanel", 0, 0, false, () => started = true);
        LoadScene.LoadSceneStart("HomeScene", "", 0, 0, false, () => started = true);
        Host.Run(3f);

        Assert.False(started);
        Assert.Empty(Object.FindObjectsOfType<LoadingPanel>());
        // The active scene name stays empty, which shows that no scene was loaded.
        Assert.Equal("", SceneManager.GetActiveScene().name);
    }
}
