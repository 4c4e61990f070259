// Stand-in for the Unity engine (not rebuilt): AnimationEvent, the data of an event that an
// animation clip calls on its object's scripts by method name (for a host or a test: SendMessage).
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName = "";
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
        public float time;
    }
}
