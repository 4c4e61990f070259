/// <summary>
/// Once plays a clip on its one reusable source; None plays it on a source of its own.
/// </summary>
public enum AudioPlayTag
{
    None,
    Once,
}
