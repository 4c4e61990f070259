/*
 * Three message types for drag begin, dragging and drag end, each with its own fixed ID; ToolBase
 * reuses one instance of each and fills worldPos before sending the first two.
 */
using UnityEngine;

#region 标准事件包
/// <summary>
/// 全局处理拖拽动作的开始
/// </summary>
public class ToolBase_ToolBeginDragMsg : MsgBase
{
    public const ushort ID = 15009;

    public Vector3 worldPos;
    public ToolBase_ToolBeginDragMsg(Vector3 worldPos)
    {
        msgID = ID;
        this.worldPos = worldPos;
    }
}

/// <summary>
/// 全局处理拖拽动作过程
/// </summary>
public class ToolBase_ToolDragingMsg : MsgBase
{
    public const ushort ID = 15010;

    public Vector3 worldPos;
    public ToolBase_ToolDragingMsg(Vector3 worldPos)
    {
        msgID = ID;
        this.worldPos = worldPos;
    }
}

/// <summary>
/// 全局处理拖拽动作的结束
/// </summary>
public class ToolBase_ToolEndDragMsg : MsgBase
{
    public const ushort ID = 15011;

    /// <summary>
    /// Carries no position; receivers only learn that a drag ended.
    /// </summary>
    public ToolBase_ToolEndDragMsg()
    {
        msgID = ID;
    }
}

#endregion
