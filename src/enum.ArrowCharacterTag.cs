/// <summary>
/// Twelve tags with implicit values 0 to 11, so ArrowCharacterTag_1 equals 0.
/// </summary>
public enum ArrowCharacterTag
{
    ArrowCharacterTag_1,
    ArrowCharacterTag_2,
    ArrowCharacterTag_3,
    ArrowCharacterTag_4,
    ArrowCharacterTag_5,
    ArrowCharacterTag_6,
    ArrowCharacterTag_7,
    ArrowCharacterTag_8,
    ArrowCharacterTag_9,
    ArrowCharacterTag_10,
    ArrowCharacterTag_11,
    ArrowCharacterTag_12,
}
