namespace CALVADOR.Data
{
    /// <summary>
    /// One chat line. ChatContent is "speaker|text"; NextChatID is the next line's ChatID, "-1" at the end.
    /// </summary>
    [System.Serializable]
    public class ChatDetails
    {
        public int ChatID;
        public string ChatContent;
        public string NextChatID;
        public ChatType chatType;
        public string imageUrl;
        public string videoUrl;
    }
}
