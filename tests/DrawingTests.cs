/*
 * Paints through UGUIDrawCharacter, sending drags straight to its handlers and reading single
 * pixels back from each painter's render texture. The constructor builds a canvas with a 200 by
 * 200 surface centred at (100, 100), so screen points line up with painter pixels. It points both
 * painters at one RenderTexturePainter until a test swaps in a separate temp painter. StartDraw,
 * touchErser and penColorIndex decide whether a stroke paints, whether it erases, and which colour
 * it uses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DrawingTests : GameTest
{
    UGUIDrawCharacter draw;

    static RenderTexturePainter Painter(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
        RenderTexturePainter p = go.AddComponent<RenderTexturePainter>();
        p.Init();
        return p;
    }

    /// <summary>
    /// Makes the painter's render texture active and copies one pixel into a 1 by 1 texture;
    /// RenderTexture.active is left pointing at that painter.
    /// </summary>
    static Color Pixel(RenderTexturePainter p, int x, int y)
    {
        RenderTexture.active = p.renderTexture;
        Texture2D t = new Texture2D(1, 1);
        t.ReadPixels(new Rect(x, y, 1, 1), 0, 0);
        return t.GetPixel(0, 0);
    }

    /// <summary>
    /// Draws a horizontal stroke at height y, from x 50 to 150 in steps of 25, with drag events at
    /// 50, 75, 100, 125 and 150.
    /// </summary>
    void Stroke(float y)
    {
        PointerEventData data = new PointerEventData(null) { position = new Vector2(50, y) };
        ExecuteEvents.Execute(draw.gameObject, data, ExecuteEvents.beginDragHandler);
        for (float x = 50; x <= 150; x += 25)
        {
            data.position = new Vector2(x, y);
            ExecuteEvents.Execute(draw.gameObject, data, ExecuteEvents.dragHandler);
        }
        ExecuteEvents.Execute(draw.gameObject, data, ExecuteEvents.endDragHandler);
    }

    public DrawingTests()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        GameObject surface = new GameObject("Draw", typeof(RectTransform), typeof(Image));
        surface.transform.SetParent(canvas.transform);
        surface.transform.position = new Vector3(100, 100);
        draw = surface.AddComponent<UGUIDrawCharacter>();
        // Both fields share one painter, so in the first test every stroke lands directly on the
        // main painter.
        draw.mainPainter = draw.tempPainter = Painter("Main", surface.transform);
        draw.penColors = new[] { Color.red, Color.blue };
        Host.Step();
    }

    [Fact]
    public void AFingerDragPaintsItsStrokeIntoThePixelsAndTheEraserClearsIt()
    {
        Stroke(100);
        // StartDraw is still off, so the stroke must leave the pixel clear.
        Assert.Equal(0f, Pixel(draw.mainPainter, 100, 100).a);

        draw.StartDraw = true;
        Assert.True(draw.GetComponent<Image>().raycastTarget);
        Stroke(100);
        Assert.Equal(Color.red, Pixel(draw.mainPainter, 60, 100));
        // y 102 lies within the pen's width of the stroke at 100, while y 130 is expected to stay
        // clear.
        Assert.Equal(Color.red, Pixel(draw.mainPainter, 140, 102));
        Assert.Equal(0f, Pixel(draw.mainPainter, 100, 130).a);

        draw.touchErser = true;
        Stroke(100);
        Assert.Equal(0f, Pixel(draw.mainPainter, 100, 100).a);
        Assert.Equal(0f, Pixel(draw.mainPainter, 140, 102).a);
    }

    [Fact]
    public void AStrokeOnTheTempPainterMovesToTheMainPainterWhenItEnds()
    {
        draw.tempPainter = Painter("Temp", draw.transform);
        draw.penColorIndex = 1;
        draw.StartDraw = true;
        PointerEventData data = new PointerEventData(null) { position = new Vector2(50, 100) };
        ExecuteEvents.Execute(draw.gameObject, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(draw.gameObject, data, ExecuteEvents.dragHandler);
        // During the stroke only the temp painter holds the paint; endDrag is expected to copy it
        // to the main painter and clear the temp one.
        Assert.Equal(Color.blue, Pixel(draw.tempPainter, 50, 100));
        Assert.Equal(0f, Pixel(draw.mainPainter, 50, 100).a);

        ExecuteEvents.Execute(draw.gameObject, data, ExecuteEvents.endDragHandler);
        Assert.Equal(Color.blue, Pixel(draw.mainPainter, 50, 100));
        Assert.Equal(0f, Pixel(draw.tempPainter, 50, 100).a);
    }
}
