/*
 * Inspector data for one penguin kind, which PingusManager finds by its order field.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Wraps the category so PingusManager can group and list penguins by categoryId.
/// </summary>
[System.Serializable]
public class PenguinCategoryData
{
    public PenguinCategory categoryId;
}

/// <summary>
/// Data of one penguin order: names, category, sprites and prices.
/// </summary>
[CreateAssetMenu(fileName = "DefaultPenguin", menuName = "Penguins/Penguin")]
public class PenguinSO : ScriptableObject
{
    public int id;
    /// <summary>
    /// Pingu.CanMerge needs an entry with order + 1.
    /// </summary>
    public int order;
    public string penguinName;
    public PenguinCategoryData category;
    public AssetReference SpriteReference;
    public AssetReference SpriteUIReference;
    public int entryPayment;
    public int salePrice;
    public int coinBuyBasePrice;
    public int diamondBuyBasePrice;
}
