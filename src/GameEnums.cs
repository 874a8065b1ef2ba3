/// <summary>
/// Game-wide enums for menu screens, floating buttons, store products, mergeable kinds, spawn and
/// despawn causes, and penguin categories.
/// </summary>
public enum MenuScreenId
{
    None,
    AcceleratorUI,
    InAppStoreUI,
    MenuUI,
    MissionsUI,
    NewFloatieUI,
    NewPenguin,
    PenguinStoreUI,
    PiguCardUI,
    PingudexUI,
    SettingsUI,
    TrashcanPopupUI
}

public enum FloatingButtonId
{
    PendingCollectibles,
    PendingPuzzles
}

/// <summary>
/// The value of each product is the number of gems it gives.
/// </summary>
public enum StoreProduct
{
    Buy10Gems = 10,
    Buy80Gems = 80,
    BuyGemsBundle = 100,
    Buy150Gems = 150
}

public enum MergeableType
{
    Character,
    GiftBox
}

public enum SpawnType
{
    ByCreate,
    ByMerge,
    ByOpenGiftbox,
    ByDefault,
    /// <summary>
    /// Loaded is an alias with the same value as ByDefault, so code cannot tell the two apart.
    /// </summary>
    Loaded = ByDefault
}

public enum DespawnType
{
    ByMerge,
    ByRecycle
}

public enum PenguinCategory
{
    Classic,
    Sporty,
    Fancy,
    Royal
}
