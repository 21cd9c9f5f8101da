/*
 * Builds the PhoneEditor scene in code. One UI_PhoneEditor on the canvas gets the DialogueData_SO
 * asset, a chat dropdown, the name and content areas, and the head URL fields with their save and
 * preview buttons. It also gets a preview image, a tips window and a ChatItem row template under
 * Prefabs. The Dropdown helper creates a dropdown with options in the given order and connects its
 * change event to the given method.
 */
using System.Collections.Generic;
using CALVADOR.Data;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// PhoneEditor: the chat-script editor over the dialogue asset, with its row template, the head
    /// image fields and their preview, and a tips window.
    /// </summary>
    public static class PhoneEditorScene
    {
        public static void Build()
        {
            var canvas = Kit.Root("Canvas");
            var prefabs = Kit.Root("Prefabs").transform;
            var editor = canvas.AddComponent<UI_PhoneEditor>();
            editor._dialogueDataSo = Resources.Load<DialogueData_SO>("DialogueData_SO");
            // The chat dropdown starts with no options; its caption Text is created as a child and
            // assigned afterwards.
            editor._dialogueDro = Dropdown(canvas.transform, "ChatDropdown", editor.SelectChat);
            editor._dialogueDro.captionText = Kit.Text(editor._dialogueDro.transform, "Caption", "");
            editor._chatName = Kit.Text(canvas.transform, "ChatName", "");
            editor._content = Kit.Node(canvas.transform, "Content").transform;
            Kit.Button(canvas.transform, "Btn_NewChat", editor.NewChat, sprite: "新建");
            editor.headUrlInp = Kit.Node(canvas.transform, "HeadUrl").AddComponent<InputField>();
            Kit.Button(canvas.transform, "Btn_SaveHead", editor.OnXiuGaiSaveHeadUrl, sprite: "保存");
            // Both preview buttons call OnJYButtonHead, with 1 stored for the friend head and 2
            // for the player head.
            UnityEventTools.AddIntPersistentListener(Kit.Button(canvas.transform, "Btn_PreviewHead", sprite: "预览").onClick, editor.OnJYButtonHead, 1);
            editor.playerHeadUrlInp = Kit.Node(canvas.transform, "PlayerHeadUrl").AddComponent<InputField>();
            Kit.Button(canvas.transform, "Btn_SavePlayerHead", editor.OnXiuGaiSavePlayerHeadUrl, sprite: "保存");
            UnityEventTools.AddIntPersistentListener(Kit.Button(canvas.transform, "Btn_PreviewPlayerHead", sprite: "预览").onClick, editor.OnJYButtonHead, 2);
            editor._hedaJY = Kit.Image(canvas.transform, "HeadPreview", null);
            editor._TipsWnd = Kit.Tips(canvas.transform);
            // The row template lives under the Prefabs root, which is not activated here; the
            // canvas is activated last.
            editor._ChatGo = ChatRow(prefabs);
            canvas.SetActive(true);
        }

        /// <summary>A chat line: speaker and type dropdowns, the fields of each type, alter and delete.</summary>
        static GameObject ChatRow(Transform prefabs)
        {
            var row = Kit.Node(prefabs, "ChatItem");
            var item = row.AddComponent<ChatItem>();
            item._img = row.AddComponent<Image>();
            // Option indices follow the argument order: speaker 0 is 好友 and 1 is 玩家, and type 0 is
            // Text, 1 Image, 2 Video.
            item._Dropdown = Dropdown(row.transform, "Speaker", item.OnObjAlter, "好友", "玩家");
            item._ChatTypeInputField = Dropdown(row.transform, "ChatType", item.OnChatType, "Text", "Image", "Video");
            item._InputFieldTextMode = Kit.Node(row.transform, "TextInput").AddComponent<InputField>();
            // The image and video fields sit in their own group nodes, so each group can be shown
            // or hidden as a whole.
            item._imgMode = Kit.Node(row.transform, "ImageMode");
            item._imgUrlInp = Kit.Node(item._imgMode.transform, "ImageUrl").AddComponent<InputField>();
            item._videoMode = Kit.Node(row.transform, "VideoMode");
            item._videoImgUrlInp = Kit.Node(item._videoMode.transform, "VideoImageUrl").AddComponent<InputField>();
            item._videoUrlInp = Kit.Node(item._videoMode.transform, "VideoUrl").AddComponent<InputField>();
            item._AlterBtn = Kit.Button(row.transform, "Btn_Alter", item.OnAlterButtonClick, sprite: "修改");
            item._DelBtn = Kit.Button(row.transform, "Btn_Delete", item.OnDelButtonClick, sprite: "删除");
            return row;
        }

        static Dropdown Dropdown(Transform parent, string name, UnityEngine.Events.UnityAction onChange, params string[] options)
        {
            var dropdown = Kit.Node(parent, name).AddComponent<Dropdown>();
            // Options are appended in order, so an option's index equals its position in the
            // argument list.
            foreach (var option in options) dropdown.options.Add(new Dropdown.OptionData(option));
            Kit.Listen(dropdown.onValueChanged, onChange);
            return dropdown;
        }
    }
}
