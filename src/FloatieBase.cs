using UnityEngine;

/// <summary>
/// A floatie of the grid: shows its sprite once bought and takes penguins and gift boxes from the pools.
/// </summary>
public class FloatieBase : MergeableBase
{
    public override void Init(Sprite mySprite, SaveGame.MergeBaseData saveData)
    {
        defaultSprite = mySprite;
        spriteRenderer.sprite = mySprite;
        spriteRenderer.color = defaultColor;
        spriteRenderer.enabled = saveData.bought;
        orderText.text = "";
        SaveData = saveData;
    }

    public override void Spawn(int order, SpawnType spawnType, MergeableType mergeableType)
    {
        string poolKey = mergeableType == MergeableType.GiftBox ? GlobalData.PoolKeys.PINGU_GIFTBOX_KEY : GlobalData.PoolKeys.PINGU_KEY;
        Pingu pingu = PoolManager.Instance.GetPrefabPool(poolKey).Spawn(BasePosition, Quaternion.identity).GetComponent<Pingu>();
        pingu.Init(order);
        SetMergeableObject(pingu);

        Singleton<PingusManager>.Instance.PenguinSpawned(order, spawnType, mergeableType);
    }
}
