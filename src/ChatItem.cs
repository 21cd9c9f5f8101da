/*
 * Edits one chat entry in a phone editor list. SetChatData unpacks a ChatDetails whose ChatContent
 * is "speaker|text". It sets the speaker dropdown and shows one of three input panels by chatType:
 * text, image URL, or video image plus video URL. The speaker and type dropdown handlers change
 * the held speaker code and chatType. The alter button sends the visible inputs with id to the
 * UI_PhoneEditor singleton, and delete removes the entry there and destroys this row. SetChatData
 * must run first, because OnChatType reads the stored details and both buttons use id.
 */
using CALVADOR.Data;
using UnityEngine;
using UnityEngine.UI;

public class ChatItem : MonoBehaviour
{
    //按钮
    public Button _AlterBtn;

    public Button _DelBtn;

    public Dropdown _Dropdown;

    public InputField _InputFieldTextMode;

    public InputField _imgUrlInp;

    public InputField _videoImgUrlInp;
    
    public InputField _videoUrlInp;

    public GameObject _imgMode;

    public GameObject _videoMode;
    
    public Dropdown _ChatTypeInputField;

    public Image _img;

    /// <summary>
    /// Key under which UI_PhoneEditor alters or deletes this entry; only SetChatData sets it.
    /// </summary>
    public int id;

    /// <summary>
    /// Speaker code sent with every alter call: the raw first field from SetChatData, or "1"/"2"
    /// after OnObjAlter.
    /// </summary>
    string _objStr;

    string _str;

    private ChatDetails _dialogueDetails;

    private ChatType chatType;

   //设置聊天数据
    public void SetChatData(int _id, ChatDetails dialogueDetails)
    {
        _dialogueDetails = dialogueDetails;
        chatType = dialogueDetails.chatType;
        // Content needs at least one '|': "1|hello" gives speaker "1" and text "hello", while
        // content with no '|' throws at temStr[1].
        string[] temStr = dialogueDetails.ChatContent.Split('|');
        id = _id;
        _objStr = temStr[0];
        //设置chat组件的数据
        if (temStr[0] == "1")
        {
            _Dropdown.value = 0;
            _ChatTypeInputField.gameObject.SetActive(true);
        }
        else
        {
            _Dropdown.value = 1;
            _img.color = Color.cyan;
            _ChatTypeInputField.gameObject.SetActive(false);
        }
        
        _InputFieldTextMode.text = temStr[1];
        switch (chatType)
        {
            case ChatType.TextMode:
                _InputFieldTextMode.gameObject.SetActive(true);
                _videoMode.SetActive(false);
                _imgMode.SetActive(false);
                break;
            case ChatType.ImageMode:
                // For any speaker other than "1", an image or video entry switches no panels, so
                // they stay as they were.
                if (temStr[0] == "1")
                {
                    _InputFieldTextMode.gameObject.SetActive(false);
                    _videoMode.SetActive(false);
                    _imgMode.SetActive(true);
                    _imgUrlInp.text = dialogueDetails.imageUrl;
                    _ChatTypeInputField.value = 1;
                }
                break;
            case ChatType.VideoMode:
                if (temStr[0] == "1")
                {
                    _videoMode.SetActive(true);
                    _InputFieldTextMode.gameObject.SetActive(false);
                    _imgMode.SetActive(false);
                    _videoImgUrlInp.text = dialogueDetails.imageUrl;
                    _videoUrlInp.text = dialogueDetails.videoUrl;
                    _ChatTypeInputField.value = 2;
                }
                break;
            default:
                throw new System.ArgumentOutOfRangeException(nameof(chatType), chatType, null);
        }
    }

    /// <summary>
    /// Runs when the speaker dropdown changes. Option 0 becomes code "1" and option 1 becomes "2",
    /// the reverse of the mapping SetChatData applies.
    /// </summary>
    public void OnObjAlter()
    {
        _objStr = (_Dropdown.value+1).ToString();
        //控制输入框的显示隐藏
        if (_objStr == "1")
        {
            _ChatTypeInputField.gameObject.SetActive(true);
            _img.color = Color.clear;
        }
        else
        {
            // Another speaker only sends text, so the text view is forced and sent as text.
            chatType = ChatType.TextMode;
            _img.color = Color.cyan;
            _ChatTypeInputField.gameObject.SetActive(false);
            _InputFieldTextMode.gameObject.SetActive(true);
            _videoMode.SetActive(false);
            _imgMode.SetActive(false);
        }
    }

    /// <summary>
    /// Sends only the inputs of the panel chosen by chatType, so text typed into hidden panels is
    /// not sent.
    /// </summary>
    public void OnAlterButtonClick()
    {
        switch (chatType)
        {
            case ChatType.TextMode:
                Singleton<UI_PhoneEditor>.Instance.AlterChatData(ChatType.TextMode,id, _objStr, _InputFieldTextMode.text);
                break;
            case ChatType.ImageMode:
                Singleton<UI_PhoneEditor>.Instance.AlterImgMode(ChatType.ImageMode,id, _objStr, _imgUrlInp.text);
                break;
            case ChatType.VideoMode:
                Singleton<UI_PhoneEditor>.Instance.AlterVideoMode(ChatType.VideoMode,id, _objStr, _videoImgUrlInp.text,_videoUrlInp.text);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
      
       
    }

    public void OnDelButtonClick()
    {
        // The entry is removed from the editor by id before this row is destroyed.
        Singleton<UI_PhoneEditor>.Instance.DelChatData(id);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Runs when the type dropdown changes. Each branch refills its inputs from the details given
    /// to SetChatData, which replaces unsaved edits in that panel. Values outside 0–2 change
    /// nothing.
    /// </summary>
    public void OnChatType()
    {
        switch (_ChatTypeInputField.value)
        {
            case 0:
                chatType = ChatType.TextMode;
                _InputFieldTextMode.gameObject.SetActive(true);
                _imgMode.SetActive(false);
                _videoMode.SetActive(false);
                var temStr = _dialogueDetails.ChatContent.Split('|');
                _InputFieldTextMode.text = temStr[1];
                break;
            case 1:
                chatType = ChatType.ImageMode;
                _InputFieldTextMode.gameObject.SetActive(false);
                _imgMode.SetActive(true);
                _videoMode.SetActive(false);
                _imgUrlInp.text = _dialogueDetails.imageUrl;
                break;
            case 2:
                chatType = ChatType.VideoMode;
                _InputFieldTextMode.gameObject.SetActive(false);
                _imgMode.SetActive(false);
                _videoMode.SetActive(true);
                _videoImgUrlInp.text = _dialogueDetails.imageUrl;
                _videoUrlInp.text = _dialogueDetails.videoUrl;
                break;
            default:
                return;
        }
    }
}
