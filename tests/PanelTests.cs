/*
 * Tests the PanelBase life cycle. OpenPanel<T> takes a view name, a layer, an optional show delay
 * and trailing parameters; it puts the view under that layer, passes the parameters to OnInit, and
 * after the delay fades the CanvasGroup in and calls OnShowed. Close, the scale close and message
 * 3155 all lead through OnCloseBefore to a single destroy. ProbePanel records each hook by name so
 * the tests can check the order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    class ProbePanel : PanelBase
    {
        public object[] initParams;
        public List<string> calls = new List<string>();
        /// <summary>
        /// OnInit receives exactly the arguments after the delay, here "nails" and 2.
        /// </summary>
        protected override void OnInit(params object[] p) { initParams = p; calls.Add("init"); }
        protected override void OnShowed() { calls.Add("showed"); }
        /// <summary>
        /// Yielding once means the destroy happens at least a frame after Close, so the tests step
        /// a few frames before checking.
        /// </summary>
        protected override IEnumerator OnCloseBefore() { calls.Add("closeBefore"); yield return null; }
        protected override void OnDestroy() { base.OnDestroy(); calls.Add("destroyed"); }
        /// <summary>
        /// Makes the protected PanelScaleClose reachable from the tests.
        /// </summary>
        public void ScaleClose(Transform t) { PanelScaleClose(t); }
    }

    [Fact]
    public void OpenPanelOpensTheViewOnItsLayerAndShowDelayFadesItIn()
    {
        // With a 0.5 second delay the panel starts at alpha 0 without OnShowed. After 0.6 seconds
        // it is fully shown and the hooks have run in order.
        ProbePanel panel = PanelBase.OpenPanel<ProbePanel>("LoadingPanel", PanelLayer.Tips, 0.5f, "nails", 2);

        Assert.Equal("Tips", panel.transform.parent.name);
        Assert.Equal(new object[] { "nails", 2 }, panel.initParams);
        Assert.Equal(0f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.DoesNotContain("showed", panel.calls);
        Host.Run(0.6f);
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(new[] { "init", "showed" }, panel.calls);
    }

    [Fact]
    public void CloseRunsOnCloseBeforeThenDestroysOnce()
    {
        ProbePanel panel = PanelBase.OpenPanel<ProbePanel>("LoadingPanel", PanelLayer.Front);
        List<string> calls = panel.calls;
        // The second Close adds no hook, so closeBefore and destroyed each appear once.
        panel.Close();
        panel.Close();
        Host.Step(3);

        Assert.True(panel == null);
        Assert.Equal(new[] { "init", "showed", "closeBefore", "destroyed" }, calls);
    }

    [Fact]
    public void TheScaleCloseAndTheCloseMessageToAHiddenPanelBothCloseThroughOnCloseBefore()
    {
        ProbePanel scaled = PanelBase.OpenPanel<ProbePanel>("LoadingPanel", PanelLayer.Front);
        List<string> calls = scaled.calls;
        // The panel's first child is the one the scale close shrinks. Half a second is enough for
        // it to finish and destroy the panel.
        scaled.ScaleClose(scaled.transform.GetChild(0));
        Host.Run(0.5f);
        Assert.True(scaled == null);
        Assert.Equal(new[] { "init", "showed", "closeBefore", "destroyed" }, calls);

        ProbePanel hidden = PanelBase.OpenPanel<ProbePanel>("LoadingPanel", PanelLayer.Front);
        calls = hidden.calls;
        // Hiding does not stop message 3155 from closing the panel through the same hooks.
        hidden.Hide();
        UIManager.Instance.SendMsg(new MsgBase(3155));
        Host.Step(3);
        Assert.True(hidden == null);
        Assert.Equal(new[] { "init", "showed", "closeBefore", "destroyed" }, calls);
    }

    [Fact]
    public void APanelOnTheUnDestroyLayerSitsOnThePersistentCanvasScaledByHeight()
    {
        ProbePanel panel = PanelBase.OpenPanel<ProbePanel>("LoadingPanel", PanelLayer.UnDestroy);
        Assert.Equal("[UnDestroyCanvas]", panel.transform.parent.name);
        // Exactly one CanvasScaler sits on the persistent canvas, scaling with screen size from a
        // 764 by 1364 reference.
        CanvasScaler scaler = Assert.Single(panel.transform.parent.GetComponents<CanvasScaler>());
        Assert.Equal(CanvasScaler.ScaleMode.ScaleWithScreenSize, scaler.uiScaleMode);
        Assert.Equal(new Vector2(764, 1364), scaler.referenceResolution);
    }

    [Fact]
    public void Message3155ClosesEveryOpenPanel()
    {
        ProbePanel a = PanelBase.OpenPanel<ProbePanel>("LoadingPanel", PanelLayer.Front);
        // One panel sits on the Front layer and the other on the persistent UnDestroy layer, and
        // 3155 closes both.
        ProbePanel b = PanelBase.OpenPanel<ProbePanel>("LuanchPanel", PanelLayer.UnDestroy);
        UIManager.Instance.SendMsg(new MsgBase(3155));
        Host.Step(3);

        Assert.True(a == null);
        Assert.True(b == null);
    }
}
