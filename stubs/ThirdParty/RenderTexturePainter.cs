// Stand-in for the third-party painter asset (RenderTexturePainter), outside code that can't be
// had here. It paints into the real pixels of a RenderTexture the size of its RectTransform: a
// stroke stamps a round brush (or a brush texture) tinted with the pen colour along the pointer's
// path, blended over what is there; an erasing stroke clears what it passes; ClickDraw stamps a
// whole texture once. Paint stays inside the opaque part of the mask texture when one is set.
// A painter that no one has initialised by its Start initialises itself then. Nothing is shown on
// screen.
using System;
using UnityEngine;
using UnityEngine.UI;

public class RenderTexturePainter : MonoBehaviour
{
    public RenderTexture renderTexture;
    public Texture maskTexture;
    public Material canvasMat;
    public Material penMat;
    public Texture penTex;
    public Color penColor = Color.black;
    /// <summary>The round brush's diameter in canvas pixels, before brushScale.</summary>
    public float brushSize = 16f;
    public float brushScale = 1f;

    Vector2 lastPixel;
    bool hasLast;
    bool initialized;

    void Start()
    {
        if (!initialized) Init();
    }

    /// <summary>Makes the canvas texture (if none is set) and its materials, and clears it.</summary>
    public void Init()
    {
        initialized = true;
        if (renderTexture == null)
        {
            Rect r = ((RectTransform)transform).rect;
            renderTexture = new RenderTexture((int)r.width, (int)r.height, 0);
        }
        if (canvasMat == null) canvasMat = new Material((Shader)null);
        if (penMat == null) penMat = new Material((Shader)null);
        canvasMat.mainTexture = renderTexture;
        RawImage raw = GetComponent<RawImage>();
        if (raw != null) raw.texture = renderTexture;
        ClearCanvas();
    }

    public void ClearCanvas()
    {
        renderTexture.Fill(Color.clear);
        hasLast = false;
    }

    /// <summary>One step of a stroke: paints (or erases) from the stroke's last point to this screen point.</summary>
    public void Drawing(Vector3 screenPos, Camera camera, Texture brush, bool isEraser)
    {
        Vector2 to = ToPixel(screenPos, camera, renderTexture);
        Vector2 from = hasLast ? lastPixel : to;
        float w = (brush != null ? brush.width : brushSize) * brushScale, h = (brush != null ? brush.height : brushSize) * brushScale;
        int steps = Math.Max(1, (int)Math.Ceiling((to - from).magnitude / Math.Max(1f, Math.Min(w, h) / 4f)));
        for (int i = hasLast ? 1 : 0; i <= steps; i++)
            Stamp(from + (to - from) * ((float)i / steps), brush, w, h, penColor, isEraser, renderTexture);
        lastPixel = to;
        hasLast = true;
    }

    /// <summary>Ends the stroke: the next Drawing starts a new one.</summary>
    public void EndDraw() { hasLast = false; }

    /// <summary>Stamps the texture, scaled, centred on the screen point, tinted with the material's colour.</summary>
    public void ClickDraw(Vector3 screenPos, Camera camera, Texture tex, float scale, Material mat, RenderTexture rt)
    {
        Stamp(ToPixel(screenPos, camera, rt), tex, tex.width * scale, tex.height * scale, mat != null ? mat.color : Color.white, false, rt);
    }

    Vector2 ToPixel(Vector3 screenPos, Camera camera, RenderTexture rt)
    {
        RectTransform rect = (RectTransform)transform;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPos, camera, out Vector2 local);
        Rect r = rect.rect;
        return new Vector2((local.x - r.x) / r.width * rt.width, (local.y - r.y) / r.height * rt.height);
    }

    static Color Sample(Texture t, float u, float v)
    {
        int x = Mathf.Clamp((int)(u * t.width), 0, t.width - 1), y = Mathf.Clamp((int)(v * t.height), 0, t.height - 1);
        return t.Pixels[y * t.width + x];
    }

    void Stamp(Vector2 center, Texture tex, float w, float h, Color tint, bool erase, RenderTexture rt)
    {
        int x0 = (int)Math.Floor(center.x - w / 2f), y0 = (int)Math.Floor(center.y - h / 2f);
        for (int y = Math.Max(0, y0); y < Math.Min(rt.height, y0 + (int)Math.Ceiling(h)); y++)
            for (int x = Math.Max(0, x0); x < Math.Min(rt.width, x0 + (int)Math.Ceiling(w)); x++)
            {
                Color src;
                if (tex == null)
                {
                    if ((new Vector2(x + 0.5f, y + 0.5f) - center).magnitude > w / 2f) continue;
                    src = tint;
                }
                else src = Sample(tex, (x + 0.5f - (center.x - w / 2f)) / w, (y + 0.5f - (center.y - h / 2f)) / h) * tint;
                float a = src.a * (maskTexture != null ? Sample(maskTexture, (x + 0.5f) / rt.width, (y + 0.5f) / rt.height).a : 1f);
                if (a <= 0f) continue;
                Color dst = rt.Pixels[y * rt.width + x];
                if (erase) { dst.a *= 1f - a; rt.Pixels[y * rt.width + x] = dst; continue; }
                float outA = a + dst.a * (1f - a);
                Color rgb = (src * a + dst * (dst.a * (1f - a))) * (1f / outA);
                rt.Pixels[y * rt.width + x] = new Color(rgb.r, rgb.g, rgb.b, outA);
            }
    }
}
