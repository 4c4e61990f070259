// Stand-in for the engine's UnityEngine.Rendering.BlendMode (the engine is not rebuilt here): the
// blend factors a material's blend properties are set to. Only the factors the game names.
namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10,
    }
}
