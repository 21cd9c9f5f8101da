/*
 * Drives an in-game phone chat. The dialogue IDs given to SetCurDialogID are loaded and localized,
 * and RefreshFriendList turns them into friend buttons. That list is only built if SetCurDialogID
 * ran before Start, since RefreshFriendList returns while the list is null. Picking a friend
 * clears the chat and has AddChatContent walk the entries by ChatID: type 1 entries are incoming
 * messages that chain on to the next ID, and type 2 entries offer reply buttons. Update reveals
 * queued bubbles at most one per second, enables reply buttons two seconds after the queue
 * empties, and holds the scroll position except while the mouse is down.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using CALVADOR.Data;
using System.Linq;
using UnityEngine.Video;


public class PhoneUI : MonoBehaviour
{

    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnBackToFriend;

    [SerializeField] private GameObject friend;
    [SerializeField] private Transform friendList;
    [SerializeField] private GameObject friendItem;

    [SerializeField] private GameObject chat;
    [SerializeField] private TextMeshProUGUI chatTitle;
    [SerializeField] private Transform chatList;
    [SerializeField] private GameObject chatItemLeft;
    [SerializeField] private GameObject chatItemRight;
    [SerializeField] private Transform chooseList;
    [SerializeField] private GameObject chooseItem;

    [SerializeField] private DialogueData_SO dialogData;
    public ScrollRect scrollRect;
    private List<DialogueDetails> dialogueDetailList;
    /// <summary>
    /// The ChatID of the entry AddChatContent shows next; each conversation starts at 1.
    /// </summary>
    private int curChatID;

    private DialogueDetails curDialogueDetail;

    /// <summary>
    /// Keyed by ChatName; true until that conversation reaches an end ID.
    /// </summary>
    private Dictionary<string, bool> dicHasNewMsg;
    /// <summary>
    /// Per ChatName, records each shown line as "text|nextID".
    /// </summary>
    private Dictionary<string, List<string>> dicChatID;
    private void Start()
    {
        LocalizationManager LocManager = LocalizationManager.Instance;
        btnBack.gameObject.SetActive(false);
        btnBack.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);


            // Only when the phone sits over the video screen and the current node names a video
            // does closing it resume playback.
            if (UIController.Instance.CurrentUIObj.name == "UI_Video(Clone)" && Game.Instance.currentNode.VideoName != "null")
            {
                //Lazy:将Game.isChat设为false，避免触发RemovePhone
                Game.Instance.isChat = false;
                UIController.Instance.CurrentUIObj.GetComponent<VideoController>().OnClickPlay();
            }
            Destroy(gameObject);
        });
        btnBackToFriend.onClick.AddListener(() =>
        {
            chat.SetActive(false);
            friend.SetActive(true);
        });

        dicChatID = new Dictionary<string, List<string>>();

        curChatID = 1;

        RefreshFriendList();

        // Searches inactive children too and keeps the first button with this object name in a
        // static field.
        foreach (Button btn in gameObject.GetComponentsInChildren<Button>(true))
        {
            if (btn.gameObject.name == "Btn_Continue")
            {
                _Btn_Continue = btn;
                break;
            }
        }
        // The title label is matched by its authored text, so this must run before that text is
        // replaced with the localized string below.
        foreach (TextMeshProUGUI label in friend.GetComponentsInChildren<TextMeshProUGUI>(true))
        {
            if (label.text == "聊天")
            {
                _phone_chat_title = label;
                break;
            }
        }
        LocManager.SetupButton(_Btn_Continue, "phone_btn_continue", 28, new Color(0.4f, 0.57f, 0.5f));
        _phone_chat_title.text = LocManager.GetLocalizedString("phone_chat_title");
        _phone_chat_title.font = LocManager.GetTMPFont();
    }
    public void SetCurDialogID(string dialogIDs)
    {
        // Both collections are rebuilt on each call. "3#7" gives two entries, and a non-numeric
        // part makes int.Parse throw.
        dialogueDetailList = new List<DialogueDetails>();
        dicHasNewMsg = new Dictionary<string, bool>();
        foreach (string dialogID in dialogIDs.Split('#'))
        {
            var details = dialogData.GetDialogueDetails(int.Parse(dialogID));
            LocalizeDialogueDetails(details);
            dialogueDetailList.Add(details);
            // A second entry with the same ChatName overwrites the flag instead of adding a key.
            dicHasNewMsg[details.ChatName] = true;
        }
    }

    public void RefreshFriendList()
    {
        if (dialogueDetailList == null) return;

        friend.SetActive(true);
        chat.SetActive(false);

        // Destroy is deferred to the end of the frame, so childCount does not shrink during this
        // loop.
        for (int i = 0; i < friendList.childCount; i++)
        {
            Destroy(friendList.GetChild(i).gameObject);
        }

        for (int i = 0; i < dialogueDetailList.Count; i++)
        {
            var obj = Instantiate(friendItem, friendList);

            var btn = obj.GetComponent<Button>();
            // Copied into a per-iteration local so each listener keeps its own entry.
            var dialogueDetail = dialogueDetailList[i];

            btn.onClick.RemoveAllListeners();
            var LocManagerFriend = LocalizationManager.Instance;
            btn.onClick.AddListener(() =>
            {
                friend.SetActive(false);
                chat.SetActive(true);
                curDialogueDetail = dialogueDetail;
                chatTitle.text = dialogueDetail.ChatName;
                chatTitle.font = LocManagerFriend.GetTMPFont();
                // Reopening a friend restarts that conversation from its first entry.
                curChatID = 1;

                ClearAllChatItem();
                AddChatContent();
            });
            btn.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = dialogueDetail.ChatName;
            obj.transform.Find("IconBG").transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Head/" + dialogueDetail.HeadUrl);

            // The preview shows the text after the first '|' of the first entry; "1|Hello" shows
            // "Hello".
            btn.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = dialogueDetail.ChatContent[0].ChatContent.Split("|")[1];
            btn.transform.GetChild(2).GetComponent<TextMeshProUGUI>().font = LocManagerFriend.GetTMPFont();

            btn.transform.GetChild(1).GetComponent<TextMeshProUGUI>().font = LocManagerFriend.GetTMPFont();

        }

        friend.gameObject.SetActive(true);
    }


    List<GameObject> chatQue = new List<GameObject>();
    float timeChat = 1.0f;
    float timeBtnClick = 2.0f;
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.K))
        {
            Debug.Log(chatQue.Count);
        }
        // Both timers keep counting down even when nothing is waiting, so a bubble queued after a
        // long pause appears on the next frame.
        timeChat -= Time.deltaTime;
        timeBtnClick -= Time.deltaTime;
        // Shows one hidden bubble and restarts the one-second delay, so queued bubbles appear in
        // the order they were added.
        if(timeChat <= 0 && chatQue.Count != 0)
        {
            chatQue[0].SetActive(true);
            chatQue.RemoveAt(0);
            timeChat = 1.0f;
            chatIndex++;
        }
        // Reply buttons stay disabled until every queued bubble has been shown.
        if (timeBtnClick <= 0 && optionObj != null && chatQue.Count == 0)
        {
            foreach (Transform option in chooseList) option.GetComponent<Button>().interactable = true;
            timeBtnClick = 2.0f;
        }
        // While the left button is held, the user's scroll is recorded; on other frames the view
        // is pinned to the recorded value.
        if (Input.GetMouseButton(0))
        {
            curVerticalNormalizedPosition = scrollRect.verticalNormalizedPosition;
            return;
        }

        scrollRect.verticalNormalizedPosition = curVerticalNormalizedPosition;
    }


    int chatIndex = 0;
    float curVerticalNormalizedPosition = 0.0f;
    /// <summary>
    /// 添加聊天内容
    /// </summary>
    private void AddChatContent()
    {
        #region 添加聊天内容

        if (curDialogueDetail == null) return;

        // A missing ID returns here, which is how a chain ends on an ID with no entry.
        ChatDetails chatDetails = curDialogueDetail.ChatContent.Find(i => i.ChatID == curChatID);
        if (chatDetails == null) return;

        if (!dicChatID.ContainsKey(curDialogueDetail.ChatName))
        {
            dicChatID[curDialogueDetail.ChatName] = new List<string>();
        }

        // Content is "type|text"; for example "1|Hi" is an incoming line reading "Hi".
        string[] str = chatDetails.ChatContent.Split("|");

        if (str[0] == "1")
        {
            GameObject chatItemObj = Instantiate(chatItemLeft, chatList);
            // With nothing queued the bubble shows at once. After a reply has been queued, the
            // following incoming lines are hidden and revealed one per second behind it.
            if(chatQue.Count != 0)
            {
                chatQue.Add(chatItemObj);
                chatItemObj.SetActive(false);
                // chatQue非空则先存到队列
            }
            // Zero is the bottom of the ScrollRect, so each incoming line scrolls the view to the
            // newest message.
            curVerticalNormalizedPosition = 0.0f;
            dicChatID[curDialogueDetail.ChatName].Add(str[1] + "|" + chatDetails.NextChatID);
            var icon = Resources.Load<Texture2D>("Head/" + curDialogueDetail.HeadUrl);
            var image = Resources.Load<Texture2D>("Image/" + chatDetails.imageUrl);
            if (chatDetails.chatType == ChatType.TextMode)
            {
                chatItemObj.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                chatItemObj.GetComponent<TalkingItemLeft>().ShowTxtGo(str[1], icon);
            }
            else if (chatDetails.chatType == ChatType.ImageMode)
            {
                chatItemObj.GetComponent<TalkingItemLeft>().ShowImgGo(_ClickEvent, chatDetails, image, icon, ChatType.ImageMode);
            }
            else if(chatDetails.chatType == ChatType.VideoMode)
            {
                chatItemObj.GetComponent<TalkingItemLeft>().ShowImgGo(_ClickEvent, chatDetails, image, icon, ChatType.VideoMode);
            }
            // "-1" ends the conversation: the new-message flag is cleared, both back buttons
            // appear, and the friend preview shows this last line.
            if (chatDetails.NextChatID == "-1")
            {
                if (dicHasNewMsg.ContainsKey(curDialogueDetail.ChatName) && dicHasNewMsg[curDialogueDetail.ChatName])
                {
                    dicHasNewMsg[curDialogueDetail.ChatName] = false;
                }
                btnBackToFriend.gameObject.SetActive(true);
                // Relies on friendList children being in the same order as dialogueDetailList, as
                // RefreshFriendList creates them.
                friendList.GetChild(dialogueDetailList.IndexOf(curDialogueDetail)).GetChild(2).GetComponent<TextMeshProUGUI>().text = str[1];
                btnBack.gameObject.SetActive(true);
                return;
            }
            else
            {
                // Incoming lines chain by recursion, one call per consecutive message, until an
                // end ID or a choice entry.
                curChatID = int.Parse(chatDetails.NextChatID);
                AddChatContent();
            }
        }
        else if (str[0] == "2")
        {
            // Options and targets pair by index; "Yes#No" with NextChatID "4|6" sends Yes to 4 and
            // No to 6.
            string[] options = str[1].Split("#");
            string[] nextChatIDs = chatDetails.NextChatID.Split("|");
            // Each option gets its own button, named by the ID that option leads to.
            void AddOnClick(int index)
            {
                // Passing the index as a parameter gives each listener its own index instead of a
                // shared loop variable.
                optionObj = Instantiate(chooseItem, chooseList);
                optionObj.name = nextChatIDs[index];
                // Starts disabled; Update enables the whole list once the timer and the queue
                // allow it.
                optionObj.GetComponent<Button>().interactable = false;
                string optionStr = options[index];
                LocalizationManager.Instance.SetupButton(optionObj.GetComponent<Button>(), "phone_btn_reply", 28, new Color(0.4f, 0.57f, 0.5f));
                optionObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    dicChatID[curDialogueDetail.ChatName].Add(optionStr + "|" + nextChatIDs[index]);

                    // The player's bubble is always queued hidden, so it appears through Update,
                    // and the next incoming lines queue behind it.
                    var obj = Instantiate(chatItemRight, chatList);
                    obj.SetActive(false);
                    chatQue.Add(obj);
                    var texture = Resources.Load<Texture2D>("Head/" + curDialogueDetail.PlayerHeadUrl);
                    obj.GetComponent<TalkingItemRight>().SetPlayerDataUI(texture);
                    obj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = optionStr;

                    // All option buttons are removed once any one is chosen.
                    for (int j = 0; j < chooseList.childCount; j++)
                    {
                        Destroy(chooseList.GetChild(j).gameObject);
                    }

                    if (nextChatIDs[index] == "-1")
                    {
                        if (dicHasNewMsg.ContainsKey(curDialogueDetail.ChatName) && dicHasNewMsg[curDialogueDetail.ChatName])
                        {
                            dicHasNewMsg[curDialogueDetail.ChatName] = false;
                        }
                        btnBackToFriend.gameObject.SetActive(true);
                        btnBack.gameObject.SetActive(true);
                        friendList.GetChild(dialogueDetailList.IndexOf(curDialogueDetail)).GetChild(2).GetComponent<TextMeshProUGUI>().text = optionStr;
                    }
                    openChat = true;
                    // An ID of "-1" parses to ChatID -1, which normally has no entry, so the
                    // recursive call then stops.
                    curChatID = int.Parse(nextChatIDs[index]);
                    AddChatContent();
                });
            }
            for (int i = 0; i < options.Length; i++)
            {
                AddOnClick(i);
            }


        }
        #endregion
    }

    public bool openChat = false;
    public ClickEvent _ClickEvent;

    GameObject optionObj = null;

    private static Button _Btn_Continue;

    private static TextMeshProUGUI _phone_chat_title;

    /// <summary>
    /// Mutates the given entry in place. The name is replaced unless the localized lookup contains
    /// "MISSING". Lines are then replaced by position from phoneChatTable, keyed by the ID as a
    /// string.
    /// </summary>
    public void LocalizeDialogueDetails(DialogueDetails details)
    {
        var LocManager = LocalizationManager.Instance;
        if (details == null) return;


        if (!LocManager.GetLocalizedString(details.ChatName).Contains("MISSING"))
        {
            details.ChatName = LocManager.GetLocalizedString(details.ChatName);
        }

        string detailsStr = details.ID.ToString();
        if (!LocManager.phoneChatTable.ContainsKey(detailsStr)) { return; }

        if (LocManager.phoneChatTable.ContainsKey(detailsStr))
        {
            var translatedLines = LocManager.phoneChatTable[detailsStr];

            Debug.Log("translated lines:" + translatedLines);

            for (int i = 0; i < details.ChatContent.Count; i++)
            {
                if (i < translatedLines.Count && !string.IsNullOrEmpty(translatedLines[i]))
                {
                    details.ChatContent[i].ChatContent = translatedLines[i];
                }
            }
        }
    }

    public void ClearAllChatItem()
    {
        // The queued bubbles and reply buttons belong to the chat that is cleared.
        chatQue.Clear();
        // The queue is emptied first, so Update has nothing left from the cleared chat to reveal.
        for (int i = 0; i < chatList.childCount; i++)
        {
            Destroy(chatList.GetChild(i).gameObject);
        }
        for (int i = 0; i < chooseList.childCount; i++)
        {
            Destroy(chooseList.GetChild(i).gameObject);
        }
    }
}
