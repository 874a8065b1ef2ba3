using UnityEngine;

public class UpgradePermanent : UpgradeBase
{
    public int upgradeValue;

    public override void ElapseSeconds(int seconds)
    {
        return;
    }

    protected override void OnPurchasedUpgrade()
    {
        // Takes the value of the level bought by the purchase.
        upgradeValue = CurrentLevel.upgradeValue;
        isUpgradeActived = true;
    }
}
