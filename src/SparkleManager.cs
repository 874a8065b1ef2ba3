/*
 * Runs an endless spawn loop for sparkles while the component lives. Each cycle waits a random
 * time taken from SparkleData. If SparklePositions has a free anchor, the cycle takes a pooled
 * sparkle, draws a reward type and sets its amount, then places the sparkle on a randomly claimed
 * anchor. When no anchor is free, the cycle spawns nothing and waits again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean.Touch;
using Papae.UnitySDK.Managers;

public class SparkleManager : MonoBehaviour
{
    public static SparkleManager instance;
    [SerializeField] public SparkleData mySparkleData; 

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The coroutine belongs to this MonoBehaviour and stops if it is disabled or destroyed.
        StartCoroutine(SpawnSparkle());
    }

    IEnumerator SpawnSparkle()
    {
        while(true)
        {
            // This uses the float overload of Random.Range, so the default 10 and 15 give a wait
            // anywhere from 10 to 15 seconds.
            float _timeToSpawn = Random.Range(mySparkleData.minMaxSpawnSeconds.x, mySparkleData.minMaxSpawnSeconds.y);
            yield return new WaitForSeconds(_timeToSpawn);

            if (SparklePositions.instance.HasAvailablePositions)
            {
                var sparkleObject = PoolManager.Instance.GetPrefabPool(GlobalData.PoolKeys.SPARKLE_PARTICLE_KEY).Spawn().GetComponent<SparkleBehavior>();
                
                // The drawn RewardObject is the shared asset instance, so each sparkle gets its own
                // copy of the type and sets its own amount.
                var reward = new RewardObject() { rewardType = mySparkleData.GetReward().rewardType };
                switch (reward.rewardType)
                {
                    case GlobalData.RewardsType.Coins:
                        // Coins get an amount rolled from minMaxGoldReward, puzzle pieces and
                        // collectibles are worth 1, and other types keep the 0 set by the
                        // constructor.
                        reward.GetRandomRewardAmount (mySparkleData.minMaxGoldReward.x, mySparkleData.minMaxGoldReward.y);
                        break;
                    case GlobalData.RewardsType.PuzzlePiece:
                    case GlobalData.RewardsType.Collectible:
                        reward.rewardAmount = 1;
                        break;
                    default:
                        break;
                }

                // UseRandomPosition removes the anchor from the free list; SparkleBehavior returns
                // it after the reward is claimed.
                sparkleObject.Init(SparklePositions.instance.UseRandomPosition(), reward);
            }
        }
    }
}
