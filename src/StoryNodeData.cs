using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized story node. Reselect and Over hold the targets used for replay and for after
/// playback; Position is only the node's place in the graph.
/// </summary>
[System.Serializable]
public class StoryNodeData
{
    public string Guid;
    /// <summary>
    /// 视频路径
    /// </summary>
    public string VideoName;
    //剧情标题
    public string StoryTittle;
    /// <summary>
    /// 循环时间
    /// </summary>
    public float LoopingTime=0;
    /// <summary>
    /// 播放重读
    /// </summary>
    public string Reselect;
    /// <summary>
    /// 播放完毕之后
    /// </summary>
    public string Over;
    /// <summary>
    /// 剧情当中的事件
    /// </summary>
    public List<string> StoryEvents;
    /// <summary>
    /// 节点的位置
    /// </summary>
    public Vector2 Position;

    public bool isPlayOwer;
}
