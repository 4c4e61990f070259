// Stand-in for the DragonBones runtime (third-party bone animation, outside code that can't be
// had here): only the base type that the game's UnityTextureData derives from. The game's own
// UnityUGUIDisplay builds on the engine's UI stand-in.
namespace DragonBones
{
    /// <summary>The data of one texture of an atlas; the runtime's engine layers derive from it.</summary>
    public abstract class TextureData
    {
    }
}
