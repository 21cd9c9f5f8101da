/*
 * Builds the phone screen for GameScene. PhoneUI gets the dialogue asset and the friend list with
 * its row template. It also gets the chat panel with left and right bubble templates, a reply
 * button template and the ClickEvent popup. Templates go under Prefabs, while the panels go under
 * the screen. FriendRow, LeftBubble and RightBubble create children in a fixed order, which their
 * summaries describe by index.
 */
using CALVADOR.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Scenes
{
    public static partial class GameScene
    {
        /// <summary>
        /// UI_Phone: the friend list, the chat with its bubbles and reply button, and the popup that shows
        /// a chat picture or video.
        /// </summary>
        static GameObject Phone()
        {
            var screen = Kit.Node(prefabs, "UI_Phone");
            var phone = screen.AddComponent<PhoneUI>();
            Kit.Set(phone, "btnBack", Kit.Button(screen.transform, "Btn_Continue"));
            // This is the same asset the PhoneEditor scene loads, under the same resource name.
            Kit.Set(phone, "dialogData", Resources.Load<DialogueData_SO>("DialogueData_SO"));

            var friend = Kit.Node(screen.transform, "Friend");
            Kit.Node(friend.transform, "Title").AddComponent<TextMeshProUGUI>().text = "聊天";
            Kit.Set(phone, "friend", friend);
            Kit.Set(phone, "friendList", Kit.Node(friend.transform, "FriendList").transform);
            Kit.Set(phone, "friendItem", FriendRow());

            // Chat, the popup and both popup parts are created with false, while the friend list
            // is not.
            var chat = Kit.Node(screen.transform, "Chat", false);
            Kit.Set(phone, "chat", chat);
            Kit.Set(phone, "chatTitle", Kit.Node(chat.transform, "ChatTitle").AddComponent<TextMeshProUGUI>());
            Kit.Set(phone, "btnBackToFriend", Kit.Button(chat.transform, "Btn_BackToFriend", sprite: "返回"));
            phone.scrollRect = Kit.Node(chat.transform, "Scroll").AddComponent<ScrollRect>();
            Kit.Set(phone, "chatList", Kit.Node(phone.scrollRect.transform, "ChatList").transform);
            Kit.Set(phone, "chooseList", Kit.Node(chat.transform, "ChooseList").transform);
            Kit.Set(phone, "chatItemLeft", LeftBubble());
            Kit.Set(phone, "chatItemRight", RightBubble());
            // The reply template is only a node with a Button.
            var reply = Kit.Node(prefabs, "ReplyButton");
            reply.AddComponent<Button>();
            Kit.Set(phone, "chooseItem", reply);

            var popup = Kit.Node(screen.transform, "ClickEvent", false);
            // PhoneUI and the popup share this one ClickEvent.
            var clickEvent = phone._ClickEvent = popup.AddComponent<ClickEvent>();
            clickEvent.imgGo = Kit.Node(popup.transform, "ImagePopup", false);
            clickEvent._img = clickEvent.imgGo.AddComponent<Image>();
            clickEvent.videoGo = Kit.Node(popup.transform, "VideoPopup", false);
            clickEvent._VideoPlayer = clickEvent.videoGo.AddComponent<VideoPlayer>();
            Kit.Button(popup.transform, "Btn_Close", clickEvent.OnHideClickEvent, sprite: "关闭");
            return screen;
        }

        /// <summary>Child 0 holds the icon, child 1 the name and child 2 the last line.</summary>
        static GameObject FriendRow()
        {
            var row = Kit.Node(prefabs, "FriendItem");
            row.AddComponent<Button>();
            // IconBG is made first and holds Icon, so it is child 0; Name and Preview follow as
            // children 1 and 2. Reordering these calls changes those indices.
            Kit.Image(Kit.Image(row.transform, "IconBG", "头像框").transform, "Icon", null);
            Kit.Node(row.transform, "Name").AddComponent<TextMeshProUGUI>();
            Kit.Node(row.transform, "Preview").AddComponent<TextMeshProUGUI>();
            return row;
        }

        /// <summary>Child 1's child 0 is the text part; the image part opens the popup.</summary>
        static GameObject LeftBubble()
        {
            var row = Kit.Node(prefabs, "ChatItemLeft");
            var item = row.AddComponent<TalkingItemLeft>();
            // Creating Head first, then Content, keeps Content at child 1 and TextPart as its
            // child 0.
            item.headIco = Kit.Image(row.transform, "Head", null);
            var content = Kit.Node(row.transform, "Content").transform;
            item.textGo = Kit.Node(content, "TextPart", false);
            item._chatText = Kit.Text(item.textGo.transform, "Text", "");
            item.imgGo = Kit.Node(content, "ImagePart", false);
            // The two Images in the picture part go to AmendmentImg, not to the bubble item.
            item.am = item.imgGo.AddComponent<AmendmentImg>();
            item.am._img = Kit.Image(item.imgGo.transform, "Picture", null);
            item.am._head = Kit.Image(item.imgGo.transform, "Head", null);
            // The picture part is itself a Button whose click goes to its AmendmentImg.
            Kit.Listen(item.imgGo.AddComponent<Button>().onClick, item.am.OnClickButton);
            return row;
        }

        /// <summary>Child 0's child 0 is the reply text.</summary>
        static GameObject RightBubble()
        {
            var row = Kit.Node(prefabs, "ChatItemRight");
            var item = row.AddComponent<TalkingItemRight>();
            // Bubble is created before Head, so it stays child 0.
            Kit.Text(Kit.Node(row.transform, "Bubble").transform, "Text", "");
            item.playerHead = Kit.Image(row.transform, "Head", null);
            return row;
        }
    }
}
