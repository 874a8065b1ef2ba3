/*
 * Sends named custom events to Unity Analytics, each with a dictionary of parameters. The arrive
 * and sell events share PenguinEvent, so they carry the same four fields.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Custom analytics events of the game.
/// </summary>
public class UnityAnalyticsManager : Singleton<UnityAnalyticsManager>
{
    public void AccelerateBatchEvent(GlobalData.CURRENCY_TYPE currencyType, int acceleratedSeconds)
    {
        // The currency is sent as the enum member's name, not its number.
        Analytics.CustomEvent("accelerate_batch", new Dictionary<string, object>
        {
            { "currency", currencyType.ToString() },
            { "seconds", acceleratedSeconds }
        });
    }

    public void BuyPenguinEvent(int penguinId, int order, int worldId, GlobalData.CURRENCY_TYPE currencyType, int maxUnlockedOrder)
    {
        // This is the only event that carries both currency and max_order.
        Analytics.CustomEvent("buy_penguin", new Dictionary<string, object>
        {
            { "penguin_id", penguinId },
            { "order", order },
            { "world", worldId },
            { "currency", currencyType.ToString() },
            { "max_order", maxUnlockedOrder }
        });
    }

    public void ArrivePenguinEvent(int penguinId, int order, int worldId, int maxUnlockedOrder)
    {
        // Uses the same parameter set as the sell event, under its own event name.
        PenguinEvent("arrive_penguin", penguinId, order, worldId, maxUnlockedOrder);
    }

    public void SellPenguinEvent(int penguinId, int order, int worldId, int maxUnlockedOrder)
    {
        PenguinEvent("sell_penguin", penguinId, order, worldId, maxUnlockedOrder);
    }

    public void UnlockFloatieEvent(int floatieIndex, int worldId)
    {
        // Carries only the floatie index and the world.
        Analytics.CustomEvent("unlock_floatie", new Dictionary<string, object>
        {
            { "floatie", floatieIndex },
            { "world", worldId }
        });
    }

    public void UnlockPenguinEvent(int penguinId, int order, int worldId)
    {
        // Has no max_order field, unlike the buy, arrive and sell events.
        Analytics.CustomEvent("unlock_penguin", new Dictionary<string, object>
        {
            { "penguin_id", penguinId },
            { "order", order },
            { "world", worldId }
        });
    }

    private void PenguinEvent(string eventName, int penguinId, int order, int worldId, int maxUnlockedOrder)
    {
        // Builds a new dictionary for each call, with max_order holding the highest unlocked order
        // passed in by the caller.
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
            { "penguin_id", penguinId },
            { "order", order },
            { "world", worldId },
            { "max_order", maxUnlockedOrder }
        });
    }
}
