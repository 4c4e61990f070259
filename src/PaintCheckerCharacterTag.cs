/// <summary>
/// Names the painting a drawing message is about, so a character checking that painting takes
/// only its own.
/// </summary>
public enum PaintCheckerCharacterTag
{
    None,
}
