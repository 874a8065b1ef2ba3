/*
 * One counted goal with its own reward. UpdateSubmission adds one per call, capped at the goal,
 * and ClaimReward marks the sub-mission claimed and pays out.
 */
using UnityEngine;

[System.Serializable]
public class SubMission
{
    public GlobalData.MissionDifficulty difficulty;
    public GlobalData.MissionsType missionType;
    public int goalAmount;
    public GlobalData.RewardsType rewardType;
    public int rewardAmount;

    [HideInInspector] public int currentAmount;
    [HideInInspector] public bool hasClaimedReward;

    public SubMission()
    {
        currentAmount = 0;
        hasClaimedReward = false;
    }

    public void SetData(GlobalData.MissionDifficulty _difficulty, GlobalData.MissionsType _missionType, int _goalAmount, GlobalData.RewardsType _rewardType, int _rewardAmount)
    {
        difficulty = _difficulty;
        missionType = _missionType;
        goalAmount = _goalAmount;
        rewardType = _rewardType;
        rewardAmount = _rewardAmount;
    }

    /// <summary>
    /// The cap in UpdateSubmission keeps currentAmount from passing goalAmount, so equality means
    /// done.
    /// </summary>
    public bool IsSubMissionDone()
    {
        return currentAmount >= goalAmount;
    }

    public int CurrentAmount()
    {
        return this.currentAmount;
    }

    public bool HasClaimedReward()
    {
        return hasClaimedReward;
    }

    public void UpdateSubmission()
    {
        // For example, with a goal of 3 the counts run 1, 2, 3 and then stay at 3.
        currentAmount++;

        if (currentAmount > goalAmount)
        {
            currentAmount = goalAmount;
        }
    }

    public void ClaimReward()
    {
        // The flag is set for every reward type, but only Coins and Gems pay out here.
        hasClaimedReward = true;

        switch (rewardType)
        {
            case GlobalData.RewardsType.Coins:
                {
                    Singleton<CurrencyManager>.Instance.AddCoins(rewardAmount);
                    break;
                }
            case GlobalData.RewardsType.Gems:
                {
                    Singleton<CurrencyManager>.Instance.AddGems(rewardAmount);
                    break;
                }
        }
    }
}
