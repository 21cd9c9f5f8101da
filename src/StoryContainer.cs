/*
 * ScriptableObject asset that stores a story graph as three serializable lists: node links, story
 * nodes and judge nodes, connected through Guid strings.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class StoryContainer : ScriptableObject
{
    public List<NodeLinkData> NodeLinks = new List<NodeLinkData>();
    public List<StoryNodeData> StoryNodeDatas = new List<StoryNodeData>();
    public List<JudgeNodeData> JudgeNodeDatas = new List<JudgeNodeData>();
}
