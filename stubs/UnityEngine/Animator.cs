// Stand-in for the Unity engine's Animator (not rebuilt): no clips run; it keeps its bool
// parameters and the state last played, for the code and the tests to read back; a state has no
// clip and so lasts one second of frame time from its Play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The state last asked for by Play.</summary>
        public string lastPlayedState { get; private set; }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void Play(string stateName) { lastPlayedState = stateName; playedAt = Time.time; }

        float playedAt;

        /// <summary>The state last played; its normalizedTime reaches 1 one second after its Play.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = Time.time - playedAt };
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }
}
