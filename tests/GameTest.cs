using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with the object that holds MsgCenter, as the first
/// scene has it, and the ClearScene object placed when that scene loads.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected MsgCenter center;

    protected GameTest()
    {
        Boot(false);
    }

    /// <summary>Starts the game afresh, or, with restart, again on the same device (its saved prefs and SDK state kept).</summary>
    protected void Boot(bool restart)
    {
        Host.Reset(restart);
        SceneManager.sceneContent["ClearScene"] = () => new GameObject("ClearScene").AddComponent<ClearScene>();
        center = new GameObject("MsgCenter").AddComponent<MsgCenter>();
        Host.Step();
    }

    /// <summary>A tap: the click that the event system hands to the object's handlers.</summary>
    protected static void Tap(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    protected static void Tap(Component c)
    {
        Tap(c.gameObject);
    }

    /// <summary>A finger drag of the object by this offset, in steps.</summary>
    protected static void DragBy(Transform item, Vector2 by)
    {
        Vector2 from = item.position;
        ExecuteEvents.Execute(item.gameObject, new PointerEventData(EventSystem.current) { position = from }, ExecuteEvents.beginDragHandler);
        for (int i = 1; i <= 10; i++) ExecuteEvents.Execute(item.gameObject, new PointerEventData(EventSystem.current) { position = from + by * (i / 10f) }, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(item.gameObject, new PointerEventData(EventSystem.current) { position = from + by }, ExecuteEvents.endDragHandler);
    }

    public void Dispose()
    {
        Host.Reset();
    }
}
