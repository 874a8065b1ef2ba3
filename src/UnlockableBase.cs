/// <summary>
/// A base that is bought once the grid's penguin value reaches unlockPenguinValue.
/// </summary>
[System.Serializable]
public class UnlockableBase
{
    public ulong unlockPenguinValue;
    public MergeableBase mergeBase;
}
