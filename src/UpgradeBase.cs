/*
 * Base class for purchasable upgrades priced per level in an UpgradeDataSO. A levelled upgrade
 * moves currentLevelId up with each purchase until it equals the level count. A reactivable
 * upgrade (maxActivatedTimes above zero) instead adds an activation with each purchase.
 * PurchaseUpgrade checks eligibility, pays through CurrencyManager, lets the subclass apply its
 * effect in OnPurchasedUpgrade and then updates the counters. Time reaches subclasses through
 * ElapseSeconds.
 */
using UnityEngine;

public abstract class UpgradeBase : MonoBehaviour
{
    public UpgradeDataSO data;
    /// <summary>
    /// This is the index into data.levels of the next level to buy; it equals levels.Length once
    /// every level is bought.
    /// </summary>
    public int currentLevelId;
    /// <summary>
    /// Counts the activations of a reactivable upgrade; buying stops once it reaches
    /// data.maxActivatedTimes.
    /// </summary>
    public int activatedTimes;
    public bool isUpgradeActived;
    /// <summary>
    /// These key strings are exposed read-only through typeKey and valueKey.
    /// </summary>
    private string _type_key = "type";
    private string _value_key = "value";

    public abstract void ElapseSeconds(int seconds);
    protected abstract void OnPurchasedUpgrade();

    /// <summary>
    /// Resets the level, the activation count and the active flag, then posts
    /// ON_UPGRADE_INITIALIZATION with this upgrade as the sender.
    /// </summary>
    public virtual void Init()
    {
        currentLevelId = 0;
        activatedTimes = 0;
        isUpgradeActived = false;

        GlobalData.Notification notification = default(GlobalData.Notification);
        notification.sender = this;
        Singleton<NotificationsManager>.Instance.PostNotification
            (notification, GlobalData.GAME_EVENTS.ON_UPGRADE_INITIALIZATION);
    }

    public void PurchaseUpgrade(GlobalData.CURRENCY_TYPE type)
    {
        // Both rejection paths log and return before any charge or state change.
        if(MaxLevelReached)
        {
            Debug.LogError("Upgrade: " + data.name + " cant be purchased by: " + type.ToString() + ", max level for upgrade is reached");
            return;
        }
        else if(!CanBePurchasedBy(type))
        {
            Debug.Log("Upgrade: " + data.name + " cant be purchased by: " + type.ToString());
            return;
        }

        // The price is paid from CurrencyManager's balances.
        switch (type)
        {
            case GlobalData.CURRENCY_TYPE.Coins:
                // The charge is the price of the level about to be bought; for example, with
                // levels of 100 and 250 coins, the first purchase costs 100 and the second 250.
                Singleton<CurrencyManager>.Instance.RemoveCoins(data.levels[currentLevelId].coinPrice);
                break;
            case GlobalData.CURRENCY_TYPE.Diamonds:
                Singleton<CurrencyManager>.Instance.RemoveGems(data.levels[currentLevelId].diamondPrice);
                break;
            // An ad purchase charges nothing here.
            case GlobalData.CURRENCY_TYPE.SeeAd:
                break;
        }

        // Runs before currentLevelId moves, so a levelled upgrade reads the level it just bought.
        OnPurchasedUpgrade();

        // Reactivable upgrades never advance the level, so they always buy at the price of level
        // 0.
        if(IsUpgradeReactivable)
        {
            activatedTimes++;
        }
        else
        {
            // After the last level, currentLevelId equals levels.Length, which makes
            // MaxLevelReached true and blocks further purchases.
            currentLevelId++;
        }
    }

    /// <summary>
    /// Returns false in four cases: a non-reactivable upgrade is fully levelled; a reactivable one
    /// has used all its activations; the currency isn't enabled in data; or the balance is below
    /// the current level's price. An ad purchase needs only sellForAds.
    /// </summary>
    public bool CanBePurchasedBy(GlobalData.CURRENCY_TYPE type)
    {
        bool canBePurchased = false;

        if(MaxLevelReached && !IsUpgradeReactivable)
        {
            return canBePurchased;
        }
        else if (IsUpgradeReactivable)
        {
            bool isMaximumTime = !CanBeReactivated;

            if (isMaximumTime)
            {
                return canBePurchased;
            }
        }

        int coins = Singleton<CurrencyManager>.Instance.TotalCoins;
        int diamonds = Singleton<CurrencyManager>.Instance.Gems;

        switch (type)
        {
            case GlobalData.CURRENCY_TYPE.Coins:
                if(SellForCoins)
                {
                    // This reads data.levels[currentLevelId] directly, so a reactivable upgrade
                    // needs at least one entry in levels.
                    canBePurchased = coins >= data.levels[currentLevelId].coinPrice;
                }
                break;
            case GlobalData.CURRENCY_TYPE.Diamonds:
                if(SellForDiamonds)
                {
                    canBePurchased = diamonds >= data.levels[currentLevelId].diamondPrice;
                }
                break;
            case GlobalData.CURRENCY_TYPE.SeeAd:
                canBePurchased = SellForAds;
                break;
        }

        return canBePurchased;
    }

    public bool MaxLevelReached
    {
        get
        { 
            // Equality is enough, because currentLevelId starts at 0 and PurchaseUpgrade raises it
            // by one only while this check is false.
            return currentLevelId == MaxLevel;
        }
    }

    protected UpgradeLevel CurrentLevel
    {
        get
        { 
            // Out-of-range ids, including levels.Length after the last level, log an error and
            // return a new zero-valued UpgradeLevel instead of throwing.
            if(currentLevelId < 0 || currentLevelId >= data.levels.Length) 
            { 
                Debug.LogError("Something wrong happended, Error with current level id: " + currentLevelId); 
                return new UpgradeLevel();
            }
            else
            {
                return data.levels[currentLevelId];
            }
        }
    }

    protected bool SellForCoins
    { 
        get
        {
            return data.sellForCoins;
        }
    }

    protected bool SellForDiamonds
    { 
        get
        {
            return data.sellForDiamonds;
        }
    }

    protected bool SellForAds
    { 
        get
        {
            return data.sellForAds;
        }
    }

    protected int MaxLevel
    { 
        get
        {
            return data.levels.Length;
        }
    }

    protected bool IsUpgradeReactivable
    { 
        get
        {
            // Any positive maxActivatedTimes switches the upgrade to counting activations; zero or
            // a negative value means it is levelled.
            return data.maxActivatedTimes > 0;
        }
    }

    protected bool CanBeReactivated
    {
        get
        {
            // For example, maxActivatedTimes 3 allows buying again while activatedTimes is 0, 1 or
            // 2.
            return activatedTimes < data.maxActivatedTimes;
        }
    }

    public string typeKey
    { 
        get
        {
            return this._type_key;
        }
    }

    public string valueKey
    { 
        get
        {
            return this._value_key;
        }
    }
}
