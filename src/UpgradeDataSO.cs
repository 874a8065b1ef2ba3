/*
 * The design-time definition of an upgrade: its id, type and localization key, per-level values
 * and prices, which currencies may buy it, and how many activations it can stack. UpgradeBase
 * reads it for all pricing and purchase rules.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Upgrade data")]
public class UpgradeDataSO : ScriptableObject
{
    [Tooltip("Id for upgrade")]
    public int upgradeId;
    [Tooltip("Upgrade type")]
    public GlobalData.UPGRADE_TYPE upgradeType;
    [Tooltip("Localization key for name of upgrade")]
    public string localizationKey;
    /// <summary>
    /// Levelled upgrades buy these entries in order; reactivable upgrades use only the first.
    /// </summary>
    [Tooltip("Upgrade levels if has levels")]
    public UpgradeLevel[] levels;
    [Tooltip("Can be bought with coins?")]
    public bool sellForCoins;
    [Tooltip("Can be bought with diamonds?")]
    public bool sellForDiamonds;
    [Tooltip("Can be bought with ads?")]
    public bool sellForAds;
    /// <summary>
    /// Any value above zero makes UpgradeBase count activations instead of levels.
    /// </summary>
    [Tooltip("Times the upgrade can be activated at same time, use this when upgrade has no more than one level")]
    public int maxActivatedTimes;
}

[Serializable]
public class UpgradeLevel
{
    [Tooltip("Value can be duration, multiplier value, etc")]
    public int upgradeValue;
    [Tooltip("Price with coins for this level")]
    public int coinPrice;
    /// <summary>
    /// This price is charged through CurrencyManager.RemoveGems when buying with Diamonds.
    /// </summary>
    [Tooltip("Price with coins for this level")]
    public int diamondPrice;
    [Tooltip("Name for this level")]
    public string levelName = "";
}
