/// <summary>
/// 存档数据：最远解锁的章节
/// </summary>
[System.Serializable]
public class GameSaveData
{
    public int gameChapter;
}
