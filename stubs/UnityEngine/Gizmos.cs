// Stand-in for the Unity engine (not rebuilt): Gizmos, the editor's scene-view drawing. There is
// no editor and no renderer, so nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
