/// <summary>
/// One floatie of a world: its sprite in the floaties atlas and the save data a new game starts with.
/// </summary>
[System.Serializable]
public class FloatAssetRef
{
    public string SpriteName;
    public SaveGame.MergeBaseData DefaultSaveData;
}
