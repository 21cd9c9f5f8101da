using System.Collections.Generic;

namespace CALVADOR.Data
{
    /// <summary>
    /// One chat: the friend's name and head image, the player's head image and the chat lines.
    /// </summary>
    [System.Serializable]
    public class DialogueDetails
    {
        public int ID;
        public string ChatName;
        public string HeadUrl;
        public string PlayerHeadUrl;
        public List<ChatDetails> ChatContent = new List<ChatDetails>();
    }
}
