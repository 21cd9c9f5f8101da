/*
 * Opens the phone chat editor scene, edits the chat data asset loaded from Resources through the
 * editor's inputs and buttons, and reads the asset's lines back after each step. Deleting a line
 * renumbers the ids from 1 and rewires each next id so that the last line points to -1.
 */
using CALVADOR.Data;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
    [Fact]
    public void EditorChangesTextImageAndVideoLinesDeletesWithRenumberingAddsAndPreviewsHeads()
    {
        Start("PhoneEditor");
        InOrder(Run("pick ChatDropdown 1", "look"), "dropdown ChatDropdown 1 苏晴", "input TextInput \"明天见！\"", "input TextInput \"别迟到哦\"");
        InOrder(Run("pick ChatDropdown 0", "look"), "dropdown ChatDropdown 0 林夏", "input TextInput \"你到家了吗？\"", "input ImageUrl \"photo1\"",
            "dropdown Speaker 1 玩家", "input VideoUrl \"chat1\"");
        // The asset is loaded once, and every later check reads this same chat object after the
        // editor changes it.
        var chat = Resources.Load<DialogueData_SO>("DialogueData_SO").GetDialogueDetails(1);

        Assert.Contains("text 修改成功！", Run("type TextInput hello", "click Btn_Alter", "look"));
        Run("type ImageUrl photo2", "click Btn_Alter#2", "type VideoUrl clip2", "click Btn_Alter#4");
        Assert.Equal("1|hello", chat.ChatContent[0].ChatContent);
        Assert.Equal("photo2", chat.ChatContent[1].imageUrl);
        Assert.Equal("clip2", chat.ChatContent[3].videoUrl);

        Run("click Btn_Delete#2");
        // With the second of four lines deleted, the ids become 1 to 3 and the next ids 2, 3 and
        // -1.
        Assert.Equal(new[] { 1, 2, 3 }, chat.ChatContent.Select(c => c.ChatID));
        Assert.Equal(new[] { "2", "3", "-1" }, chat.ChatContent.Select(c => c.NextChatID));
        Run("type TextInput#2 Changed", "click Btn_Alter#2");
        Assert.Equal(new[] { "1|hello", "2|Changed", "1|" }, chat.ChatContent.Select(c => c.ChatContent));
        Run("pick Speaker#3 1", "type TextInput#3 Bye", "click Btn_Alter#3"); // the player's line is text
        Assert.Equal(("2|Bye", ChatType.TextMode), (chat.ChatContent[2].ChatContent, chat.ChatContent[2].chatType));

        Run("click Btn_NewChat");
        // A new chat line goes in before the end, extending the next ids to 4 and then -1, and
        // starts with the empty content "1|".
        Assert.Equal(new[] { "2", "3", "4", "-1" }, chat.ChatContent.Select(c => c.NextChatID));
        Assert.Equal("1|", chat.ChatContent[3].ChatContent);

        // The head image name is saved and then previewed, and the preview shows that image.
        Run("type HeadUrl suqing", "click Btn_SaveHead", "click Btn_PreviewHead");
        Assert.Contains("image suqing", Look());
    }
}
