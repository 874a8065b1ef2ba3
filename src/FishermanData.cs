/*
 * A ScriptableObject asset that holds the reward table, the round length in seconds and the coin
 * range; GetReward draws one entry from the table through Rewards.GetReward.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultFishermanData", menuName = "FishermanData")]
public class FishermanData : ScriptableObject
{
    public List<RewardObject> rewards;
    public float fishingTime = 7200;
    public Vector2 minMaxGoldReward = Vector2.zero;

    public RewardObject GetReward()
    {
        return Rewards.GetReward(rewards);
    }
}
