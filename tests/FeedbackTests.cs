/*
 * Checks the small feedback components. One group swaps sprites on a call, by tool index and by
 * action tag. Another reacts to press and drag: it scales, shows objects, swaps the image, plays
 * particles and pauses NotDragDoScaleLoop's breathing. The last group covers hover particles,
 * particles played on a call, toggle colours and a pulsing material colour. Components are added
 * straight to objects and driven with ExecuteEvents and Host, and each assertion reads the
 * resulting sprite, scale, active state or colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class FeedbackTests : GameTest
{
    /// <summary>
    /// Each call makes a distinct sprite, so Assert.Same can tell a, b and c apart.
    /// </summary>
    static Sprite NewSprite() { return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero); }
    /// <summary>
    /// Builds pointer data with no event system at the given screen point.
    /// </summary>
    static PointerEventData At(float x, float y) { return new PointerEventData(null) { position = new Vector2(x, y) }; }

    [Fact]
    public void SpritesSwapOnCallOnTheirToolIndexAndOnAnActionOfTheirTag()
    {
        Sprite a = NewSprite(), b = NewSprite(), c = NewSprite();
        GameObject go = new GameObject("Nail");
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = a;
        ChangeSprite change = go.AddComponent<ChangeSprite>();
        change.changeSprite = b;
        ChangeSpriteCharacterBase byIndex = go.AddComponent<ChangeSpriteCharacterBase>();
        byIndex.targetRenderer = sr;
        byIndex.toolIndex = 2;
        OnActionCallChangeSprite byAction = go.AddComponent<OnActionCallChangeSprite>();
        int changed = 0;
        byAction.onChangeSprite.AddListener(() => changed++);
        Host.Step();

        change.Change();
        Assert.Same(b, sr.sprite);
        // Index 1 does not match toolIndex 2, so the sprite stays b.
        byIndex.SendMsg(new Character_ChangeSpriteMsg(1, c));
        Assert.Same(b, sr.sprite);
        byIndex.SendMsg(new Character_ChangeSpriteMsg(2, c));
        Assert.Same(c, sr.sprite);
        // The action for tag 1 is ignored. The one for None sets sprite a and raises
        // onChangeSprite, which is why changed ends at 1.
        byIndex.SendMsg(new Character_ActionMsg(TiggerCharacterTag.TiggerCharacterTag_1, a));
        Assert.Same(c, sr.sprite);
        byIndex.SendMsg(new Character_ActionMsg(TiggerCharacterTag.None, a));
        Assert.Same(a, sr.sprite);
        Assert.Equal(1, changed);
    }

    [Fact]
    public void PressAndDragFeedbackScalesShowsSwapsPlaysAndPausesTheBreathing()
    {
        Sprite normal = NewSprite(), pressed = NewSprite();
        GameObject shown = new GameObject("Shine");
        shown.SetActive(false);
        ParticleSystem ps = new GameObject("ps").AddComponent<ParticleSystem>();
        Particle2DUGUI ps2d = new GameObject("ps2d").AddComponent<Particle2DUGUI>();
        GameObject btn = new GameObject("Brush", typeof(RectTransform), typeof(Image));
        btn.GetComponent<Image>().sprite = normal;
        OnClickScale click = btn.AddComponent<OnClickScale>();
        int finished = 0;
        click.onFinish.AddListener(() => finished++);
        btn.AddComponent<OnDragActiveGameObject>().tagGameObject = new[] { shown };
        btn.AddComponent<OnDragChangeImage>().changeSprite = pressed;
        OnDragPlayParticle particles = btn.AddComponent<OnDragPlayParticle>();
        particles.ps = new[] { ps };
        particles.ps2d = new[] { ps2d };
        // NotDragDoScaleLoop is expected to pulse the scale above 1 on its own, here within 0.3 s.
        GameObject breathing = new GameObject("Breath", typeof(NotDragDoScaleLoop));
        Host.Run(0.3f);
        Assert.True(breathing.transform.localScale.x > 1f);

        ExecuteEvents.Execute(btn, At(0, 0), ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(btn, At(0, 0), ExecuteEvents.beginDragHandler);
        // Dragging the breathing object holds its scale at one until the drag ends, even across
        // the extra 0.5 s below.
        ExecuteEvents.Execute(breathing, At(0, 0), ExecuteEvents.beginDragHandler);
        Host.Run(0.1f);
        // Pointer down is expected to scale the button to 1.1 within 0.1 s.
        Assert.Equal(1.1f, btn.transform.localScale.x, 3);
        Assert.True(shown.activeSelf && ps.isPlaying && ps2d.isPlaying);
        Assert.Same(pressed, btn.GetComponent<Image>().sprite);
        Assert.Equal(Vector3.one, breathing.transform.localScale);
        Host.Run(0.5f);
        Assert.Equal(Vector3.one, breathing.transform.localScale);

        ExecuteEvents.Execute(btn, At(0, 0), ExecuteEvents.endDragHandler);
        ExecuteEvents.Execute(breathing, At(0, 0), ExecuteEvents.endDragHandler);
        Host.Run(0.3f);
        Assert.Equal(Vector3.one, btn.transform.localScale);
        // onFinish fires once, when the scale settles back after the drag ends.
        Assert.Equal(1, finished);
        Assert.False(shown.activeSelf || ps.isPlaying || ps2d.isPlaying);
        Assert.Same(normal, btn.GetComponent<Image>().sprite);
        Assert.True(breathing.transform.localScale.x > 1f);
    }

    [Fact]
    public void ParticlesPlayOnHoverAndOnCallToggleColourFollowsAndMaterialColourPulses()
    {
        // The hand's 100 by 100 collider at the origin is the hover area; the tool starts outside
        // it at x 300.
        new GameObject("Hand", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
        GameObject tool = new GameObject("Foam", typeof(RectTransform), typeof(Image), typeof(UGUIDrag));
        tool.transform.position = new Vector3(300, 0);
        OnHoverPlayParticle hover = tool.AddComponent<OnHoverPlayParticle>();
        hover.ps = new[] { new GameObject("bubbles").AddComponent<ParticleSystem>() };
        GameObject stars = new GameObject("stars", typeof(ParticleSystem));
        PlayParticle call = new GameObject("Caller").AddComponent<PlayParticle>();
        call.ps = new[] { stars.GetComponent<ParticleSystem>() };
        // With createNew set, playing starts a copy under the caller that is destroyed after
        // destroyTime, while the source system stays idle.
        call.createNew = true;
        call.destroyTime = 1f;
        Toggle toggle = new GameObject("Toggle", typeof(Toggle)).GetComponent<Toggle>();
        ToggleSwitchColor colour = toggle.gameObject.AddComponent<ToggleSwitchColor>();
        colour.onStateColor = Color.red;
        colour.offStateColor = Color.blue;
        MaterialColorAction pulse = new GameObject("Outline").AddComponent<MaterialColorAction>();
        pulse.material = new Material((Shader)null);
        // nameStr names the material colour property that the pulse writes.
        pulse.nameStr = "_OutlineColor";
        pulse.srcColor = Color.black;
        pulse.dstColor = Color.white;
        pulse.isFade = true;
        Host.Step();

        ExecuteEvents.Execute(tool, At(300, 0), ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(tool, At(0, 0), ExecuteEvents.dragHandler);
        Assert.True(hover.ps[0].isPlaying);
        ExecuteEvents.Execute(tool, At(300, 0), ExecuteEvents.dragHandler);
        Assert.False(hover.ps[0].isPlaying);

        call.Play();
        ParticleSystem copy = call.transform.GetChild(0).GetComponent<ParticleSystem>();
        Assert.True(copy.isPlaying && !stars.GetComponent<ParticleSystem>().isPlaying);

        toggle.isOn = true;
        // The toggle's highlighted colour is expected to follow its on or off state.
        Assert.Equal(Color.red, toggle.colors.highlightedColor);
        toggle.isOn = false;
        Assert.Equal(Color.blue, toggle.colors.highlightedColor);

        // 1.5 s is past the 1 s destroyTime, so the copied particle system is expected to be gone.
        Host.Run(1.5f);
        Assert.True(copy == null);
        // Up to white in one second, then half way back down.
        Assert.Equal(0.5f, pulse.material.GetColor("_OutlineColor").r, 1);
    }
}
