/*
 * An asset holding the sparkle reward table, the spawn wait range in seconds (x is min, y is max)
 * and the gold amount range. GetReward hands the draw to Rewards.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultSparkleData", menuName = "SparkleData")]
public class SparkleData : ScriptableObject
{ 
    public List<RewardObject> rewards;

    public Vector2 minMaxSpawnSeconds = new Vector2(10f, 15f);
    public Vector2 minMaxGoldReward = Vector2.zero;

    public RewardObject GetReward()
    {
        return Rewards.GetReward(rewards);
    }
}
