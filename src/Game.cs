/*
 * Drives playback of a chapter's story graph. SetCurrentChapter finds the entry node,
 * SetCurStoryByChoice moves currentNode along NodeLinks by port name, and judge nodes are resolved
 * on the spot by comparing a favorability value from GameData with a threshold. Each time
 * currentNode changes, RefreshChoiceDatas rebuilds the map from outgoing port names to target
 * GUIDs that the next choice reads. Nodes without a video show choice buttons; nodes with one are
 * played through videoController, and then the node's events open chats or change favorability.
 * videoController is assigned elsewhere and must be set before a chapter starts.
 */
using System.Collections.Generic;
using UnityEngine;
using CALVADOR.Data;

/// <summary>
/// 游戏主界面
/// </summary>
public class Game : MonoBehaviour
{
    //当前大章节
    [HideInInspector] public StoryContainer currentChapter;
    //当前小节点
    [HideInInspector] public StoryNodeData currentNode;

    //视频播放器
    [HideInInspector] public VideoController videoController;

    //当前游戏选择
    private Dictionary<string, string> choiceDatas = new Dictionary<string, string>();

    //游戏数据
    private GameData _gameData;

    public bool isChat;

    /// <summary>
    /// True when play started from a saved node GUID rather than the start link; it is passed to
    /// PlayVideo as its last argument.
    /// </summary>
    private bool res;

    private static Game _instance;
    public static Game Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        _gameData = GetComponent<GameData>();
    }

    //更改交互界面与播放器状态
    public void DisposeStoryEvents()
    {
        // Events are strings split on '|'. "chat|x" pauses any video and opens the phone UI with
        // x, and "achievement|..." is ignored. Anything else is read as kind|role|amount, so
        // "fav|roleA|5" adds 5 to roleA's favorability.
        if (currentNode.StoryEvents.Count < 1)
            return;
        foreach (string eventContent in currentNode.StoryEvents) //确定视频播放完暂停，显示聊天界面
        {
            switch (eventContent.Split('|')[0])
            {
                case "achievement"://其他
                    break;
                case "chat"://显示聊天界面
                    // The string "null" marks a node with no video, so there is nothing to pause.
                    if (currentNode.VideoName != "null")
                    {
                        videoController.OnClickPause();
                    }
                    UIController.Instance.OpenUIPhone(eventContent.Split('|')[1]);
                    isChat = true;
                    break;
                default:
                    _gameData.UpdateCharacterValue(string.Format("{0}|{1}", eventContent.Split('|')[0], eventContent.Split('|')[1]), float.Parse(eventContent.Split('|')[2]));
                    break;
            }
        }
    }

    public void SetCurrentChapter(StoryContainer storyContainer,string guid="")
    {
        Debug.Log("SetCurrentCHapter:"+storyContainer);
        currentChapter = storyContainer;
        Debug.Log("Here-1");
        // A non-empty guid resumes at that node; otherwise play begins at the node after the start
        // link.
        if(guid!="")
        {
            Debug.Log("Here-1a");
            Debug.Log("guid:" + guid);
            SetCurStoryByChoice( null,guid);//在执行自动跳的线路-跳至开始的下一个节点,选择下一个小节点-初始化数据
        }
        else
        {
            Debug.Log("Here0");
            SetCurStoryByChoice();//在执行自动跳的线路-跳至开始的下一个节点,选择下一个小节点-初始化数据
        }
        if (currentNode.VideoName == "null")
        {
            Debug.Log("Here1");
            //连线中存在当前节点设定
            int count = 0;
            // For a node with no video, one button is added per outgoing link. Each button's
            // callback moves along its port, plays the target node's video, runs its events and
            // hides the panel.
            if (currentChapter.NodeLinks.Count > 0)
            {
                foreach (NodeLinkData link in currentChapter.NodeLinks)
                {
                    if (link.BaseNodeGuid == currentNode.Guid)
                    {
                        videoController.videoChooser.AddChooserButton(link.PortName, () =>
                        {
                            Debug.Log("做出选择:" + link.PortName);
                            SetCurStoryByChoice(link.PortName);
                            videoController.PlayVideo(link.TargetNodeGuid, TryGetStoryNodeDataByGUID(link.TargetNodeGuid).VideoName, false);
                            DisposeStoryEvents();
                            videoController.chooserPanel.SetActive(false);
                            SoundManager.Instance.PlayAudioByIndex(SoundManager.Instance.VOICE, 0);
                        });
                        count++;
                    }
                }
            }

            // The panel is shown only when there are at least two choices.
            if (count > 1)
            {
                Debug.Log("Here2");
                videoController.chooserPanel.SetActive(true);
            }
        }
        else
        {
            Debug.Log("Here3");
            videoController.PlayVideo(currentNode.Guid, currentNode.VideoName, res);
        }
        Debug.Log("Here-4");
        // The new node's events run after the video or choice setup in both branches.
        DisposeStoryEvents();
    }

    public void SetCurStoryByChoice( string choice = null,string guid="")
    {
        // With no choice, a non-empty guid jumps straight to that node on the first loop pass,
        // which needs NodeLinks to be non-empty. Otherwise the first link named "开始" sets
        // currentNode to its target and records that target as the save position.
        if (string.IsNullOrEmpty(choice))
        {
            foreach (NodeLinkData link in currentChapter.NodeLinks)
            {
                if(guid!="")
                {
                    res = true;
                    currentNode = TryGetStoryNodeDataByGUID(guid);
                    RefreshChoiceDatas();
                    return;
                }
                if (link.PortName == "开始")
                {
                    res = false;
                    currentNode = GetStoryNodeDataByGUID(link.TargetNodeGuid);
                    SaveLoadManager.Instance.curGuid = link.TargetNodeGuid;
                    RefreshChoiceDatas();
                    return;
                }
            }

        }
        // Unknown choices leave currentNode unchanged.
        if (!choiceDatas.ContainsKey(choice))
        {
            return;
        }
        StoryNodeData storyNodeData = null;
        Debug.Log(choice);
        
        // A target that is a judge node is resolved to its yes or no branch at once, so
        // currentNode becomes that branch's story node rather than the judge node.
        if (TryGetStoryNodeDataByJudgeNode(choiceDatas[choice], out storyNodeData))
        {
            currentNode = storyNodeData;
            RefreshChoiceDatas();
            return;
        }
        foreach (StoryNodeData data in currentChapter.StoryNodeDatas)
        {
            if (data.Guid == choiceDatas[choice])
            {
                currentNode = data;
                RefreshChoiceDatas();
                return;
            }
        }
    }

    private StoryNodeData GetStoryNodeDataByGUID(string guid)
    {
        foreach (StoryNodeData data in currentChapter.StoryNodeDatas)
        {
            if (data.Guid == guid)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true whenever guid names a judge node, even if the chosen branch has no link, in
    /// which case storyNodeData is null. False means guid is not a judge node.
    /// </summary>
    private bool TryGetStoryNodeDataByJudgeNode(string guid, out StoryNodeData storyNodeData)
    {
        storyNodeData = null;
        foreach (JudgeNodeData node in currentChapter.JudgeNodeDatas)
        {
            if (node.Guid == guid)
            {
                string yesGUID = string.Empty; string noGUID = string.Empty;
                currentChapter.NodeLinks.ForEach((NodeLinkData link) => {
                    if (link.BaseNodeGuid == node.Guid)
                    {
                        // Port "是" is the branch taken when the comparison holds and "否" the
                        // branch taken otherwise; if several links match, the last one wins.
                        if (link.PortName == "是")
                        {
                            yesGUID = link.TargetNodeGuid;
                        }
                        if (link.PortName == "否")
                        {
                            noGUID = link.TargetNodeGuid;
                        }
                    }
                });
                float realValue = _gameData.GetNPCValue(node.ValueName); 

                // JudgeType 0 to 4 compares realValue with node.Value as >, <, ==, >= and <=. Type
                // 3 with value 10 and real value 10 takes the yes branch. Other types leave
                // storyNodeData null.
                switch (node.JudgeType)
                {
                    case 0://大于
                        if (realValue > node.Value)
                        {
                            storyNodeData = GetStoryNodeDataByGUID(yesGUID);
                        }
                        else
                        {
                            storyNodeData = GetStoryNodeDataByGUID(noGUID);
                        }
                        break;
                    case 1:
                        if (realValue < node.Value)
                        {
                            storyNodeData = GetStoryNodeDataByGUID(yesGUID);
                        }
                        else
                        {
                            storyNodeData = GetStoryNodeDataByGUID(noGUID);
                        }
                        break;
                    case 2:
                        if (realValue == node.Value)
                        {
                            storyNodeData = GetStoryNodeDataByGUID(yesGUID);
                        }
                        else
                        {
                            storyNodeData = GetStoryNodeDataByGUID(noGUID);
                        }
                        break;
                    case 3:
                        if (realValue >= node.Value)
                        {
                            storyNodeData = GetStoryNodeDataByGUID(yesGUID);
                        }
                        else
                        {
                            storyNodeData = GetStoryNodeDataByGUID(noGUID);
                        }
                        break;
                    case 4:
                        if (realValue <= node.Value)
                        {
                            storyNodeData = GetStoryNodeDataByGUID(yesGUID);
                        }
                        else
                        {
                            storyNodeData = GetStoryNodeDataByGUID(noGUID);
                        }
                        break;
                }
                Debug.Log($"值名称：{node.ValueName},大小类型：{node.JudgeType},比较值{node.Value},实际值{realValue}");
                return true;
            }
        }
        return false;
    }

    private void RefreshChoiceDatas()
    {
        choiceDatas.Clear();
        currentChapter.NodeLinks.ForEach((NodeLinkData link) => {
            // A null currentNode opens the save UI once per link and adds nothing.
            if (currentNode == null)
            {
                UIController.Instance.OpenUI(UIType.Save, "", false);
                return;
            }
                
            if (link.BaseNodeGuid == currentNode.Guid)
            {
                choiceDatas.Add(link.PortName, link.TargetNodeGuid);
            }
        });
    }

    /// <summary>
    /// Checks judge nodes first, so a judge node's GUID yields its resolved branch. Plain story
    /// nodes are looked up directly, and the result is null if none matches.
    /// </summary>
    public StoryNodeData TryGetStoryNodeDataByGUID(string guid)
    {
        StoryNodeData storyNodeData = null;
        if (TryGetStoryNodeDataByJudgeNode(guid, out storyNodeData))
        {
            return storyNodeData;
        }
        return GetStoryNodeDataByGUID(guid);
    }
}
