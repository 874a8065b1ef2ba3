using Lean.Touch;

/// <summary>
/// A bought penguin in its box: it cannot be dragged, and a tap opens it into the penguin of its order.
/// </summary>
public class PinguGiftBox : Pingu
{
    public override bool IsTargetable => false;
    public override bool IsDraggable => false;
    public override MergeableType MergeableType => MergeableType.GiftBox;
    protected override string PoolKey => GlobalData.PoolKeys.PINGU_GIFTBOX_KEY;

    public override bool CanMerge(MergeableObject other)
    {
        return false;
    }

    protected override void OnSelectUp(LeanFinger finger)
    {
        if (finger.Tap)
        {
            OpenGiftBox();
        }
        myLeanSelectable.Deselect();
    }

    private void OpenGiftBox()
    {
        baseReference.Spawn(order, SpawnType.ByOpenGiftbox, MergeableType.Character);
        Despawn(DespawnType.ByMerge);
    }
}
