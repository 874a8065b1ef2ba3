using UnityEngine;
using UnityEngine.ResourceManagement;

/// <summary>
/// A penguin on the grid: it merges with a penguin of its own order.
/// </summary>
public class Pingu : MergeableObject
{
    /// <summary>
    /// A light grey tint that SetTargeted applies, in place of white.
    /// </summary>
    public Color targetedColor = new Color(0.8f, 0.8f, 0.8f, 1f);

    protected int order;
    protected PenguinSO penguinData;

    public void Init(int order)
    {
        this.order = order;
        // Every price and id property reads penguinData, so Init must run before any of them is
        // used.
        penguinData = Singleton<PingusManager>.Instance.GetPenguinDataByOrder(order);
        transform.localScale = Vector3.one;
        isSelected = false;
        EnableSelection(true);
        SetTargeted(false);
        // The sprite loads asynchronously. Until Completed fires, the renderer keeps whatever
        // sprite it had before, which matters for pooled instances.
        penguinData.SpriteReference.LoadAsset<Sprite>().Completed += OnFinishLoadingSprite;
    }

    private void OnFinishLoadingSprite(IAsyncOperation<Sprite> loadedSprite)
    {
        spriteRenderer.sprite = loadedSprite.Result;
    }

    public override int Id => penguinData.id;
    public override int Order => order;
    public override int BuyPrice => penguinData.coinBuyBasePrice;
    public override int SalePrice => penguinData.salePrice;
    public override int EntryPayment => penguinData.entryPayment;
    /// <summary>
    /// The object is targetable exactly while its collider is enabled.
    /// </summary>
    public override bool IsTargetable => collider2d.enabled;
    public override bool IsDraggable => true;
    public override MergeableType MergeableType => MergeableType.Character;

    protected virtual string PoolKey => GlobalData.PoolKeys.PINGU_KEY;

    public override bool CanMerge(MergeableObject other)
    {
        // Two penguins merge only if they are different objects of the same type and order, and a
        // next order exists. For example, two order-3 penguins merge only when order-4 data
        // exists, so the highest order never merges.
        return other != this && other.MergeableType == MergeableType && other.Order == Order
            && Singleton<PingusManager>.Instance.GetPenguinDataByOrder(Order + 1) != null;
    }

    public override void SetTargeted(bool isTargeted)
    {
        spriteRenderer.color = isTargeted ? targetedColor : Color.white;
    }

    public override void TryMerge(MergeableObject mergeActor)
    {
        // The merge itself is delegated to baseReference.
        baseReference.TryMerge(mergeActor);
    }

    protected override void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
    }

    /// <summary>
    /// Called from the switch animation.
    /// </summary>
    public void OnSwitchAnimationFinish()
    {
        EnableSelection(true);
    }

    public override void Despawn(DespawnType despawnType)
    {
        // The save data is updated before the object goes back to its pool. PoolKey is virtual, so
        // a subclass returns to its own pool.
        Singleton<PingusManager>.Instance.PenguinDespawned(order, despawnType, MergeableType);
        PoolManager.Instance.GetPrefabPool(PoolKey).Despawn(gameObject);
    }
}
