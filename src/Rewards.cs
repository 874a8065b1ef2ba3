/*
 * Picks one reward from a list with a single-draw rds loot table. Each entry's weight comes from
 * its configured probability. The weight is set to zero when the reward can't be given right now:
 * puzzle pieces once PuzzleController has no remaining pieces, and collectibles once all are
 * owned.
 */
using UnityEngine;
using System.Collections.Generic;
using rds;
using System.Linq;

public class Rewards
{
    public static RewardObject GetReward(List<RewardObject> rewardsList)
    {
        var table = new RDSTable()
        {
            rdsCount = 1
        };

        foreach (var reward in rewardsList)
        {
            bool canBeAdded = true;

            switch (reward.rewardType)
            {
                case GlobalData.RewardsType.PuzzlePiece:
                    if (!PuzzleController.instance.HasRemainingPieces())
                    {
                        canBeAdded = false;
                    }
                    break;
                case GlobalData.RewardsType.Collectible:
                    if (CollectiblesController.instance.HasAllCollectibles())
                    {
                        canBeAdded = false;
                    }
                    break;
            }

            // Zero-weight entries are still added, and rdsProbability on the shared objects is
            // overwritten on every call.
            reward.rdsProbability = canBeAdded ? reward.probability : 0;
            table.AddEntry(reward);
        }

        // With rdsCount set to 1, the single drawn entry is taken and cast back to RewardObject.
        return (RewardObject)table.rdsResult.First();
    }
}
