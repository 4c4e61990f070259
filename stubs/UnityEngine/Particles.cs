// Stand-in for the Unity engine (not rebuilt): ParticleSystem. Nothing is drawn; it keeps its play
// state, and Play and Stop reach the particle systems of the children too, as in Unity.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing, paused;
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing; } }

        public void Play(bool withChildren = true) { Each(withChildren, p => { p.playing = true; p.paused = false; }); }
        public void Stop(bool withChildren = true) { Each(withChildren, p => { p.playing = false; p.paused = false; }); }
        public void Pause(bool withChildren = true) { Each(withChildren, p => p.paused = p.playing); }
        public void Clear(bool withChildren = true) { }
        public void Emit(int count) { }

        void Each(bool withChildren, System.Action<ParticleSystem> a)
        {
            if (!withChildren) { a(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }
    }
}
