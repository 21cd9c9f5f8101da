/*
 * Edits the phone chat scripts stored in a DialogueData_SO asset. Start fills the dropdown with
 * one option per dialogue and shows the rows of the dialogue with ID 1. SelectChat and RefreshChat
 * switch dialogues by rebuilding the ChatItem rows under _content. The Alter methods change
 * entries of the dialogue whose ID is currentChat in place. DelChatData and NewChat keep each
 * ChatID equal to its position plus one and each NextChatID pointing at the following entry, with
 * -1 on the last.
 */
using CALVADOR.Data;
using UnityEngine;
using UnityEngine.UI;

public class UI_PhoneEditor : Singleton<UI_PhoneEditor>
{
    public DialogueData_SO _dialogueDataSo;
    public Dropdown _dialogueDro;
    public Text _chatName;
    public GameObject _ChatGo;
    public Transform _content;
    public TipsWnd _TipsWnd;
    /// <summary>
    /// currentChat is a dialogue ID, not a dropdown index; SelectChat converts with value + 1, so
    /// option 0 maps to ID 1.
    /// </summary>
    public int currentChat;
    public InputField headUrlInp;
    public InputField playerHeadUrlInp;
    public Image _hedaJY;
    // Start is called before the first frame update
    void Start()
    {
        currentChat = 1;
        for (int i = 0; i < _dialogueDataSo.dialogueDetails.Count; i++)
        {
            _dialogueDro.options.Add(new Dropdown.OptionData(_dialogueDataSo.dialogueDetails[i].ChatName));
            if (_dialogueDataSo.dialogueDetails[i].ID == 1)
            {
                // Empty head URLs leave the inputs' current text unchanged here, while RefreshChat
                // overwrites the inputs even with empty values.
                if (_dialogueDataSo.dialogueDetails[i].HeadUrl != "")
                {
                    headUrlInp.text = _dialogueDataSo.dialogueDetails[i].HeadUrl;

                }
                if (_dialogueDataSo.dialogueDetails[i].PlayerHeadUrl != "")
                {
                    playerHeadUrlInp.text = _dialogueDataSo.dialogueDetails[i].PlayerHeadUrl;
                }
                for (int j = 0; j < _dialogueDataSo.dialogueDetails[i].ChatContent.Count; j++)
                {
                    GameObject go = Instantiate(_ChatGo, _content);
                    // Rows are numbered from 1 by list position, which DelChatData relies on when
                    // it removes at id - 1.
                    go.GetComponent<ChatItem>().SetChatData(j+1,_dialogueDataSo.dialogueDetails[i].ChatContent[j]);
                }
            }
        }
        _dialogueDro.captionText.text = _dialogueDro.options[0].text;
        _chatName.text = _dialogueDro.options[0].text;
        _dialogueDro.value = 0;
    }

    /// <summary>
    /// 选择编辑聊天内容
    /// </summary>
    public void SelectChat()
    {

        currentChat = _dialogueDro.value + 1;

        RefreshChat();
    }
    /// <summary>
    ///刷新聊天内容
    /// </summary>
    public void RefreshChat()
    {
        // Destroy takes effect only at the end of the frame, so childCount stays fixed during this
        // loop and every old row goes; rows added below are not touched.
        for (int i = 0; i < _content.childCount; i++)
        {
            Destroy(_content.GetChild(i).gameObject);
        }
        for (int i = 0; i < _dialogueDataSo.dialogueDetails.Count; i++)
        {
            if (_dialogueDataSo.dialogueDetails[i].ID == currentChat)
            {
                Debug.Log(_dialogueDataSo.dialogueDetails[i].ID.ToString() + "----" + currentChat.ToString());
                for (int j = 0; j < _dialogueDataSo.dialogueDetails[i].ChatContent.Count; j++)
                {
                    GameObject go = Instantiate(_ChatGo, _content);
                    go.GetComponent<ChatItem>().SetChatData(j+1,_dialogueDataSo.dialogueDetails[i].ChatContent[j]);
                }
                headUrlInp.text = _dialogueDataSo.dialogueDetails[i].HeadUrl;
                playerHeadUrlInp.text = _dialogueDataSo.dialogueDetails[i].PlayerHeadUrl;
            }
        }
        _dialogueDro.captionText.text = _dialogueDro.options[_dialogueDro.value].text;
        _chatName.text = _dialogueDro.options[_dialogueDro.value].text;
    }
    /// <summary>
    /// 修改文字
    /// </summary>
    /// <param name="chatType"></param>
    /// <param name="id"></param>
    /// <param name="objStr"></param>
    /// <param name="str"></param>
    public void AlterChatData(ChatType chatType,int id,string objStr ,string str)
    {
        DialogueDetails dialogData = _dialogueDataSo.GetDialogueDetails(currentChat);
        for (int i = 0; i < dialogData.ChatContent.Count; i++)
        {
            // Each entry with a matching ChatID is updated and adds its own tip; with no match,
            // nothing changes and no tip appears.
            if (dialogData.ChatContent[i].ChatID == id)
            {
                // Content is stored as objStr and the text joined by a bar; for example, objStr 1
                // and text hi give 1|hi.
                dialogData.ChatContent[i].ChatContent = objStr + "|"+str;
                Debug.Log(objStr + "|" + str);
                dialogData.ChatContent[i].chatType = chatType;
                _TipsWnd.AddTips("修改成功！");
            }
        }
    }
    /// <summary>
    /// 修改图片
    /// </summary>
    /// <param name="chatType"></param>
    /// <param name="id"></param>
    /// <param name="objStr"></param>
    /// <param name="imgUrl"></param>
    public void AlterImgMode(ChatType chatType, int id, string objStr, string imgUrl)
    {
        DialogueDetails dialogData = _dialogueDataSo.GetDialogueDetails(currentChat);
        for (int i = 0; i < dialogData.ChatContent.Count; i++)
        {
            if (dialogData.ChatContent[i].ChatID == id)
            {
                // Image entries keep the URL in imageUrl and store objStr with an empty text part,
                // such as 1|.
                dialogData.ChatContent[i].imageUrl = imgUrl;
                dialogData.ChatContent[i].ChatContent = objStr + "|";
                Debug.Log(imgUrl + "|" + imgUrl);
                dialogData.ChatContent[i].chatType = chatType;
                _TipsWnd.AddTips("修改成功！");

            }
        }
    }
    /// <summary>
    /// 修改视频
    /// </summary>
    /// <param name="chatType"></param>
    /// <param name="id"></param>
    /// <param name="objStr"></param>
    /// <param name="imgUrl"></param>
    /// <param name="videoUrl"></param>
    public void AlterVideoMode(ChatType chatType, int id, string objStr, string imgUrl,string videoUrl)
    {
        DialogueDetails dialogData = _dialogueDataSo.GetDialogueDetails(currentChat);
        for (int i = 0; i < dialogData.ChatContent.Count; i++)
        {
            if (dialogData.ChatContent[i].ChatID == id)
            {
                // Video entries store both URLs in their own fields and leave the text part after
                // the bar empty.
                dialogData.ChatContent[i].imageUrl = imgUrl;
                dialogData.ChatContent[i].videoUrl = videoUrl;
                dialogData.ChatContent[i].ChatContent = objStr + "|";
                Debug.Log(imgUrl + "|" + imgUrl);
                dialogData.ChatContent[i].chatType = chatType;
                _TipsWnd.AddTips("修改成功！");

            }
        }
    }
    /// <summary>
    /// 删除数据
    /// </summary>
    /// <param name="id"></param>
    public void DelChatData(int id)
    {
        DialogueDetails dialogData = _dialogueDataSo.GetDialogueDetails(currentChat);
        if (dialogData == null)
        {
            _TipsWnd.AddTips("删除数据出现问题！");
            return;
        }
        // id - 1 is used as the list index, so ChatID must equal position plus one; an id outside
        // 1 to Count throws ArgumentOutOfRangeException.
        dialogData.ChatContent.RemoveAt(id - 1);
        // Example: IDs 1,2,3,4 with next 2,3,4,-1; deleting 2 renumbers the old 3 and 4 to IDs 2
        // and 3, with next 3 and -2. Every NextChatID must parse as an integer.
        for (int i = id - 1; i < dialogData.ChatContent.Count; i++)
        {
            dialogData.ChatContent[i].ChatID = dialogData.ChatContent[i].ChatID - 1;
            dialogData.ChatContent[i].NextChatID = (int.Parse(dialogData.ChatContent[i].NextChatID) - 1).ToString();
        }
        _TipsWnd.AddTips("删除成功！");

        // The loop turned the last entry's -1 into -2, so it is reset here to mark the end again.
        if (dialogData.ChatContent.Count > 0)
        {
            dialogData.ChatContent[dialogData.ChatContent.Count - 1].NextChatID = "-1";
        }
        // The rows are rebuilt so that each keeps the ID of its own line.
        RefreshChat();
    }


    /// <summary>
    /// 新建
    /// </summary>
    public void NewChat()
    {
        GameObject go = Instantiate(_ChatGo, _content);
        DialogueDetails dialogData = _dialogueDataSo.GetDialogueDetails(currentChat);
        if (dialogData == null)
        {
            _TipsWnd.AddTips("新建数据出现问题！");
            return;
        }
        ChatDetails chatDetails = new ChatDetails();
        dialogData.ChatContent.Add(chatDetails);
        // The previous last entry is linked to the new one. Example: with 3 entries, adding makes
        // Count 4, so entry 3 gets next 4, and the new entry gets ID 4, next -1, text mode and
        // content 1|.
        if (dialogData.ChatContent.Count > 1)
        {
            dialogData.ChatContent[dialogData.ChatContent.Count - 2].NextChatID = dialogData.ChatContent.Count.ToString();
            dialogData.ChatContent[dialogData.ChatContent.Count - 2].ChatID = dialogData.ChatContent.Count - 1;
        }
        dialogData.ChatContent[dialogData.ChatContent.Count - 1].NextChatID = "-1";
        dialogData.ChatContent[dialogData.ChatContent.Count - 1].ChatID = dialogData.ChatContent.Count;
        dialogData.ChatContent[dialogData.ChatContent.Count - 1].chatType = ChatType.TextMode;
        dialogData.ChatContent[dialogData.ChatContent.Count - 1].ChatContent = "1|";
        // The row gets the same ChatDetails instance that was added to the list, numbered with the
        // new Count.
        go.GetComponent<ChatItem>().SetChatData(dialogData.ChatContent.Count, chatDetails);
    }

    public void OnXiuGaiSaveHeadUrl()
    {
        Debug.Log(currentChat);
        // Writes the input straight into the current dialogue's data; if GetDialogueDetails
        // returns null, this throws NullReferenceException.
        _dialogueDataSo.GetDialogueDetails(currentChat).HeadUrl = headUrlInp.text;
    }
    public void OnXiuGaiSavePlayerHeadUrl()
    {
        _dialogueDataSo.GetDialogueDetails(currentChat).PlayerHeadUrl = playerHeadUrlInp.text;
    }
    public void OnJYButtonHead(int index)
    {
        // Index 1 previews HeadUrl and index 2 previews PlayerHeadUrl, both loaded as sprites from
        // the Head folder under Resources; any other value changes nothing.
        if (index == 1)
        {
            DialogueDetails dialogueData = _dialogueDataSo.GetDialogueDetails(currentChat);
            _hedaJY.sprite = Resources.Load<Sprite>("Head/" + dialogueData.HeadUrl);
           

        }
        if (index == 2)
        {
            DialogueDetails dialogueData = _dialogueDataSo.GetDialogueDetails(currentChat);
            _hedaJY.sprite = Resources.Load<Sprite>("Head/" + dialogueData.PlayerHeadUrl);
        }
    }
}
