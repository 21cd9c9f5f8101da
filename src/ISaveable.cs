/// <summary>
/// Something whose state goes into the save file; it registers itself with the SaveLoadManager.
/// </summary>
public interface ISaveable
{
    GameSaveData GenerateSaveData();

    void RestoreGameData(GameSaveData saveData);

    void SaveableRegister()
    {
        SaveLoadManager.Instance.RegisterSaveable(this);
    }
}
