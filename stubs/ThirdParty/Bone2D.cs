// Stand-in for the third-party 2D bone animation runtime's Armature (outside code that can't be
// had here): only the Animator it drives, which keeps the state last played.
using UnityEngine;

namespace Bone2D
{
    /// <summary>A bone-animated character; its clips run through its animator.</summary>
    public class Armature : MonoBehaviour
    {
        public Animator animator;
    }
}
