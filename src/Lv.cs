/*
 * Message types for level flow, each setting msgID to its own constant so a receiver can switch on
 * it; LvBase handles the level-start, level-init and add-mission-point ones.
 */
using UnityEngine;

#region Scene&Character

public class SceneCharacter_AddMissionPointMsg : MsgBase
{
    public const ushort ID = 15076;

    public int toolIndex;
    public int point;
    public Transform completeEffectPopPos;
    
    public SceneCharacter_AddMissionPointMsg(int toolIndex, int point = 1)
    {
        msgID = ID;
        this.toolIndex = toolIndex;
        this.point = point;
    }

    /// <summary>
    /// Sets the same fields as the first constructor, then records the Transform that LvBase passes
    /// on in LeftPanel_AddTickToBtnMsg when the tool's target is reached; with the first
    /// constructor it stays null.
    /// </summary>
    public SceneCharacter_AddMissionPointMsg(int toolIndex, Transform popPos, int point = 1) : this(toolIndex, point)
    {
        
        completeEffectPopPos = popPos;
    }
}

#endregion

//LvInitMsg
public class LvInitMsg : MsgBase
{
    public const ushort ID = 15008;

    public LvInitMsg()
    {
        msgID = ID;
    }
}

//LvStartMsg
public class LvStartMsg : MsgBase
{
    public const ushort ID = 15007;

    public int Lv;
    public LvStartMsg(int lv = 0)
    {
        msgID = ID;
        Lv = lv;
    }
}

public class SceneCharacter_MissonCompleteMsg : MsgBase
{
    public const ushort ID = 15077;

    public int level;
    public SceneCharacter_MissonCompleteMsg(int level)
    {
        msgID = ID;
        this.level = level;
    }
}
