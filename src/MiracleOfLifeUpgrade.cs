/*
 * An upgrade with no tick or purchase effect; buying it runs only UpgradeBase's pricing and
 * counters.
 */
using UnityEngine;

public class MiracleOfLifeUpgrade : UpgradeBase
{
    public override void ElapseSeconds(int seconds)
    {
        return;
    }

    protected override void OnPurchasedUpgrade()
    {
        return;
    }
}
