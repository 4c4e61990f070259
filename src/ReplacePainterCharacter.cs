using UnityEngine;

/// <summary>
/// Finger drawing on a UI surface with two painters. A stroke is drawn on tempPainter, in the pen
/// colour penColors[penColorIndex], in a colour running through the rainbow with colorFulLine, or
/// with tempPainter's pen texture with isDrawPenTexture; when it ends, a stroke made on a
/// tempPainter other than mainPainter is stamped onto mainPainter and tempPainter is cleared. An
/// erasing stroke clears mainPainter where it passes. Each step is told to the paint checkers as a
/// PaintCheckerCharacter_OnDrawingMsg.
/// </summary>
public class ReplacePainterCharacter : CharacterBase
{
    public RenderTexturePainter mainPainter;
    public RenderTexturePainter tempPainter;
    public PaintCheckerCharacterTag paintTag;

    public Color[] penColors;
    public int penColorIndex;
    public bool colorFulLine;
    /// <summary>
    /// How far along the rainbow the colourful line goes at each step; 1 is the whole rainbow.
    /// </summary>
    public float colorFulStep = 0.02f;
    public bool isDrawPenTexture;

    protected bool isDrawBegin;
    private bool isErasing;
    private float rainbowPos;

    static readonly Color[] rainbow = { Color.red, new Color(1, 0.5f, 0), Color.yellow, Color.green, new Color(0, 1, 1), Color.blue, new Color(0.6f, 0, 1) };

    Camera CanvasCamera
    {
        get
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            return canvas == null || canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.rootCanvas.worldCamera;
        }
    }

    static Color Rainbow(float pos)
    {
        float t = (pos - Mathf.Floor(pos)) * rainbow.Length;
        int i = (int)t;
        return Color.Lerp(rainbow[i % rainbow.Length], rainbow[(i + 1) % rainbow.Length], t - i);
    }

    Color PenColor
    {
        get
        {
            if (isDrawPenTexture) return Color.white;
            if (colorFulLine) return Rainbow(rainbowPos += colorFulStep);
            return penColors[penColorIndex];
        }
    }

    protected void BeginDraw(bool isEraser)
    {
        isDrawBegin = true;
        isErasing = isEraser;
    }

    protected void Drawing(Vector3 screenPos, TiggerCharacterTag tag, bool isEraser)
    {
        if (!isDrawBegin)
        {
            return;
        }
        RenderTexturePainter painter = isEraser ? mainPainter : tempPainter;
        painter.penColor = PenColor;
        painter.Drawing(screenPos, CanvasCamera, isDrawPenTexture && !isEraser ? painter.penTex : null, isEraser);
        SendMsg(new PaintCheckerCharacter_OnDrawingMsg(screenPos, paintTag, tag, isEraser));
    }

    protected void EndDraw()
    {
        isDrawBegin = false;
        mainPainter.EndDraw();
        tempPainter.EndDraw();
        if (tempPainter != mainPainter && !isErasing)
        {
            Camera cam = CanvasCamera;
            mainPainter.ClickDraw(RectTransformUtility.WorldToScreenPoint(cam, tempPainter.transform.position), cam, tempPainter.renderTexture, 1, null, mainPainter.renderTexture);
            tempPainter.ClearCanvas();
        }
    }
}
