/*
 * A timed upgrade: each purchase adds the current level's upgradeValue to remainingTime. Each tick
 * subtracts the elapsed seconds and recomputes activatedTimes as the number of stacked durations
 * left.
 */
using UnityEngine;

public class UpgradeDurable : UpgradeBase
{
    public int remainingTime;

    public override void ElapseSeconds(int seconds)
    {
        if(!isUpgradeActived)
        {
            return;
        }

        remainingTime = remainingTime - seconds;

        if(remainingTime > 0)
        {
            // The division rounds up; for example, upgradeValue 60 and remainingTime 90 give 2
            // activations. Reaching zero or below clears the count and deactivates the upgrade.
            activatedTimes = Mathf.CeilToInt((float) remainingTime / CurrentLevel.upgradeValue);
        }
        else
        {
            activatedTimes = 0;
            isUpgradeActived = false;
        }
    }

    protected override void OnPurchasedUpgrade()
    {
        remainingTime = remainingTime + CurrentLevel.upgradeValue;
        isUpgradeActived = true;
    }
}
