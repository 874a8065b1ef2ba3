/*
 * A loot-table entry for the rds library that carries a reward type, its configured probability
 * and a rolled amount.
 */
using System;
using rds;
using UnityEngine;

[Serializable]
public class RewardObject : RDSObject
{
	public GlobalData.RewardsType rewardType;
	public float probability;

	[HideInInspector]
	public int rewardAmount;

	public RewardObject()
	{
		this.rewardType = GlobalData.RewardsType.None;
		this.probability = 0f;
		this.rewardAmount = 0;
	}

	public void GetRandomRewardAmount(float minValue, float maxValue)
	{
		// The draw is truncated to int; the +1 gives maxValue a share of the draws, so for example
		// 5 and 10 give 5 through 10.
		this.rewardAmount = (int)UnityEngine.Random.Range(minValue, maxValue + 1f);
	}
}
