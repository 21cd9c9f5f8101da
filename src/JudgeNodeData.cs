/*
 * Serializable judge-node record, keyed by Guid, kept in StoryContainer.JudgeNodeDatas.
 */
using UnityEngine;

[System.Serializable]
public class JudgeNodeData
{
    public string Guid;

    public int JudgeType;
    public string ValueName;

    public float Value;
    
    public Vector2 Position;
}
