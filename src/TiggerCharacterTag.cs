/// <summary>
/// Pairs tools with the characters they act on: a ToolBase's hover and drop messages carry its
/// tag, and only the TiggerCharacters of that tag take them. None is the default of both.
/// </summary>
public enum TiggerCharacterTag
{
    None,
    TiggerCharacterTag_1,
}
