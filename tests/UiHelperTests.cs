/*
 * Drives the small UI helper components (sticker bounds, focus, sorting, auto size, drag relays,
 * DragonBones display and event parsing, listener lists) and checks their visible effect. Each
 * test builds UI objects with Ui, which gives them a RectTransform and parents them without
 * keeping world position. Pointer data is made without an event system, and events are sent
 * straight to the objects. Host.Step or Host.Run then lets Start and timed work happen before the
 * asserts.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiHelperTests : GameTest
{
    static PointerEventData At(float x, float y) { return new PointerEventData(null) { position = new Vector2(x, y) }; }
    /// <summary>
    /// Parenting with false keeps local values, so a child starts at its parent's position.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params System.Type[] types)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (System.Type t in types) go.AddComponent(t);
        return go;
    }

    [Fact]
    public void AStickerDraggedNearTheEdgeWarnsAndDraggedOutIsDeleted()
    {
        // Orthographic camera centred on (375, 667) with half-height 667, so it views a
        // 1334-unit-high region centred there.
        Camera cam = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.position = new Vector3(375, 667, -10);
        cam.orthographicSize = 667;
        GameObject area = Ui("Area", null);
        // The area is 400 wide around x 375, so it spans 175 to 575.
        area.transform.position = new Vector3(375, 667);
        ((RectTransform)area.transform).sizeDelta = new Vector2(400, 400);
        GameObject sticker = Ui("Sticker", area.transform, typeof(Image), typeof(UGUIDrag));
        DOTweenAnimation warn = sticker.AddComponent<DOTweenAnimation>();
        warn.animationType = DOTweenAnimation.AnimationType.Scale;
        warn.endValueV3 = new Vector3(1.2f, 1.2f, 1);
        warn.loops = -1;
        // Looping scale tween that starts only when the outside check calls for a warning.
        warn.autoPlay = false;
        UGUIOutSideDestory outside = sticker.AddComponent<UGUIOutSideDestory>();
        outside.checkRect = (RectTransform)area.transform;
        // Warning band width; the three drag points below show the sticker warning near the edge,
        // not warning farther in, and being deleted outside.
        outside.warringDistance = 100;
        Host.Step();

        ExecuteEvents.Execute(sticker, At(375, 667), ExecuteEvents.beginDragHandler);
        // From x 375 to 545, 30 short of the right edge at 575: the warning tween plays.
        ExecuteEvents.Execute(sticker, At(545, 667), ExecuteEvents.dragHandler);
        Assert.True(warn.tween.IsPlaying());
        // At 475, 100 from the edge, the warning stops.
        ExecuteEvents.Execute(sticker, At(475, 667), ExecuteEvents.dragHandler);
        Assert.False(warn.tween.IsPlaying());
        // At 625, 50 past the edge: the tween is removed and dragging is switched off.
        ExecuteEvents.Execute(sticker, At(625, 667), ExecuteEvents.dragHandler);
        Assert.Null(warn.tween);
        Assert.False(sticker.GetComponent<UGUIDrag>().enabled);
        ExecuteEvents.Execute(sticker, At(625, 667), ExecuteEvents.endDragHandler);
        // The sticker still exists after 0.6 seconds and is gone by 0.9.
        Host.Run(0.6f);
        Assert.True(sticker != null);
        Host.Run(0.3f);
        Assert.True(sticker == null);
    }

    [Fact]
    public void UiHelpersSortFocusSizeAndPassDragsOn()
    {
        GameObject canvas = Ui("Canvas", null, typeof(Canvas));
        GameObject below = Ui("Below", canvas.transform, typeof(Image));
        // Above is drawn after Below; unfocused, its UIFocus keeps it out of the raycast.
        GameObject above = Ui("Above", canvas.transform, typeof(Image), typeof(UIFocus));
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem es = new GameObject("EventSystem").AddComponent<EventSystem>();
        es.RaycastAll(At(0, 0), hits);
        Assert.Equal(new[] { below }, hits.ConvertAll(h => h.gameObject));
        above.GetComponent<UIFocus>().IsFocus = true;
        es.RaycastAll(At(0, 0), hits);
        // Once focused, Above is hit first, ahead of Below.
        Assert.Equal(new[] { above, below }, hits.ConvertAll(h => h.gameObject));

        // On a UI object, UIDepth should give it a Canvas with overrideSorting on the UI layer and
        // order 7.
        above.AddComponent<UIDepth>().order = 7;
        GameObject world = new GameObject("Nail", typeof(SpriteRenderer));
        new GameObject("Shine", typeof(SpriteRenderer)).transform.SetParent(world.transform);
        UIDepth depth = world.AddComponent<UIDepth>();
        // With isUI false, UIDepth sets the order on every SpriteRenderer in the object and its
        // children, here 3.
        depth.isUI = false;
        depth.order = 3;
        ModifySortingOrder sorting = new GameObject("Ring", typeof(SpriteRenderer)).AddComponent<ModifySortingOrder>();
        sorting.sortingOrder = 5;
        sorting.sortingLayerName = "Front";
        GameObject list = Ui("List", canvas.transform);
        for (int i = 0; i < 4; i++) ((RectTransform)Ui("Item", list.transform).transform).sizeDelta = new Vector2(120, 80);
        // Horizontal auto size adds up the children's widths: 4 × 120 = 480.
        list.AddComponent<PanelAutoSizeFromChild>().adjustmentHorizontal = true;

        ScrollRect scroll = Ui("Scroll", canvas.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
        scroll.content = (RectTransform)list.transform;
        GameObject btn = Ui("Btn", scroll.transform, typeof(Image), typeof(Button), typeof(ScrollRectPatch));
        btn.GetComponent<ScrollRectPatch>().scrollRect = scroll;
        // With igoneButton set, the patch disables the button while a drag is in progress, so
        // letting go does not count as a click.
        btn.GetComponent<ScrollRectPatch>().igoneButton = true;
        GameObject shine = new GameObject("Shine");
        OnDragActiveGameObject target = Ui("Target", canvas.transform, typeof(OnDragActiveGameObject)).GetComponent<OnDragActiveGameObject>();
        target.tagGameObject = new[] { shine };
        GameObject handle = Ui("Handle", canvas.transform, typeof(Image), typeof(DragPatch));
        handle.GetComponent<DragPatch>().TargetUI = target;
        Host.Step();

        Canvas c = above.GetComponent<Canvas>();
        Assert.True(c.overrideSorting && c.sortingLayerName == "UI" && c.sortingOrder == 7);
        Assert.All(world.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(3, r.sortingOrder));
        Assert.True(sorting.GetComponent<Renderer>().sortingOrder == 5 && sorting.GetComponent<Renderer>().sortingLayerName == "Front");
        // The sizes and orders above are applied by the time the single Host.Step has run.
        Assert.Equal(480f, ((RectTransform)list.transform).sizeDelta.x);

        PointerEventData drag = At(0, 0);
        ExecuteEvents.Execute(btn, drag, ExecuteEvents.beginDragHandler);
        // The same event goes to the handle, whose DragPatch switches off its raycast and
        // activates the target's tagGameObject.
        ExecuteEvents.Execute(handle, drag, ExecuteEvents.beginDragHandler);
        Assert.False(btn.GetComponent<Button>().enabled);
        Assert.False(handle.GetComponent<Image>().raycastTarget);
        Assert.True(shine.activeSelf);
        drag.delta = new Vector2(-30, 0);
        ExecuteEvents.Execute(btn, drag, ExecuteEvents.dragHandler);
        // The patch passes the drag to the ScrollRect, which moves its content by the drag delta
        // of -30.
        Assert.Equal(-30f, scroll.content.anchoredPosition.x);
        ExecuteEvents.Execute(btn, drag, ExecuteEvents.endDragHandler);
        ExecuteEvents.Execute(handle, drag, ExecuteEvents.endDragHandler);
        // Ending both drags restores the button and the raycast and hides Shine again.
        Assert.True(btn.GetComponent<Button>().enabled && handle.GetComponent<Image>().raycastTarget && !shine.activeSelf);
    }

    [Fact]
    public void DragonBonesUiDisplayShowsItsTextureAndAnimEventSplitsItsString()
    {
        DragonBones.UnityUGUIDisplay display = Ui("Armature", null).AddComponent<DragonBones.UnityUGUIDisplay>();
        Texture2D atlas = new Texture2D(8, 8), own = new Texture2D(4, 4);
        // Until a texture of its own is set, the display's mainTexture is the material's.
        display.material = new Material((Shader)null) { mainTexture = atlas };
        Assert.Same(atlas, display.mainTexture);
        display.texture = own;
        Assert.Same(own, display.mainTexture);
        Assert.NotNull(display.GetComponent<CanvasRenderer>());

        Bone2D.AnimEvent relay = new GameObject("Bones").AddComponent<Bone2D.AnimEvent>();
        List<Bone2D.EventData> got = new List<Bone2D.EventData>();
        relay.onDragonBoneEvent += e => got.Add(e);
        // The string is split on '$' into event name, string parameter and sound; an empty middle
        // part gives a null parameter, and intParameter is passed through.
        relay.SendMessage("OnAnimEvent", new AnimationEvent { stringParameter = "jump$$step", intParameter = 2 });
        relay.SendMessage("OnAnimEvent", new AnimationEvent { stringParameter = "wave$left" });
        Assert.Equal(new[] { "jump", null, "step", "2" }, new[] { got[0].eventName, got[0].stringParam, got[0].sound, got[0].intParam.ToString() });
        // With only two parts, sound is null.
        Assert.Equal(new[] { "wave", "left", null }, new[] { got[1].eventName, got[1].stringParam, got[1].sound });
    }

    [Fact]
    public void EachActionAddedToAButtonToggleOrSliderRunsOnceForItself()
    {
        List<string> calls = new List<string>();
        // Each UIBehaivour sits beside the UI control whose listener methods it uses.
        UIBehaivour button = Ui("Btn", null, typeof(Button)).AddComponent<UIBehaivour>();
        UIBehaivour toggle = Ui("Tog", null, typeof(Toggle)).AddComponent<UIBehaivour>();
        UIBehaivour slider = Ui("Slider", null, typeof(Slider)).AddComponent<UIBehaivour>();
        button.AddButtonListener(m => calls.Add("a"));
        button.AddButtonListener(m => calls.Add("b"));
        toggle.AddToggleListener((on, m) => calls.Add("c"));
        toggle.AddToggleListener((on, m) => calls.Add("d"));
        slider.AddSliderListener((v, m) => calls.Add("e"));
        slider.AddSliderListener((v, m) => calls.Add("f"));
        Tap(button);
        // Flipping the current value makes sure the toggle fires its change.
        toggle.SetToggleIsOn(!toggle.GetComponent<Toggle>().isOn);
        slider.GetComponent<Slider>().value = 0.5f;

        // Each added action runs exactly once, in the order it was added, and only for its own
        // control.
        Assert.Equal(new[] { "a", "b", "c", "d", "e", "f" }, calls);
    }
}
