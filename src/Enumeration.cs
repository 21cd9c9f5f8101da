/// <summary>
/// Enums for video playback state, UI screens and chat display modes.
/// </summary>
public enum VIDEOSTATE 
{
    NONE, PLAYING, PAUSED, CHOOSING
};


public enum UIType
{
    Directory,
    Video,
    Phone,
    Rank,
    Chapter,
    CharacterInfo,
    Setting,
    Loading,
    Save,
    End
};

public enum ChatType
{
    TextMode,
    ImageMode,
    VideoMode
};
