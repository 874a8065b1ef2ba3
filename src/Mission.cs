/*
 * A serializable timed mission made of sub-missions plus its own reward. ResetMission rebuilds it
 * from MissionsData: it sets the timer, copies every configured sub-mission, keeps one random
 * easy, one normal and one hard, and then picks a reward. UpdateMissions advances matching
 * sub-missions, and ClaimReward pays out a puzzle piece or gems.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Mission
{
    public List<SubMission> subMissions;
    public bool hasClaimedReward;
    public int remainingTime;
    public GlobalData.RewardsType rewardType;
    public int rewardAmount;

    /// <summary>
    /// A new mission has no sub-missions and zero time.
    /// </summary>
    public Mission()
    {
        this.rewardType = GlobalData.RewardsType.Gems;
        this.rewardAmount = 1;
        this.hasClaimedReward = false;

        this.subMissions = new List<SubMission>();
        this.remainingTime = 0;
    }

    /// <summary>
    /// This counts sub-missions whose reward was claimed, not those that only reached their goal.
    /// </summary>
    public int GetCompletedMissionsAmount()
    {
        return subMissions.FindAll(x => x.hasClaimedReward == true).Count;
    }
    /// <summary>
    /// On an empty list, All returns true.
    /// </summary>
    public bool HasFinishedAllSubMissions()
    {
        return subMissions.All(x => x.hasClaimedReward);
    }

    public void UpdateMissions(GlobalData.MissionsType missionType)
    {
        // Every sub-mission of the given type advances by one, whatever its difficulty.
        var relatedMissions = subMissions.FindAll(x => x.missionType == missionType);

        foreach (var m in relatedMissions)
        {
            m.UpdateSubmission();
        }
    }

    public void ClaimReward()
    {
        hasClaimedReward = true;

        // Reward types other than PuzzlePiece and Gems only set the claimed flag.
        switch (rewardType)
        {
            case GlobalData.RewardsType.PuzzlePiece:
                {
                    PuzzleController.instance.SetRandomPiecePending();
                    PuzzleController.instance.ReduceRemainingPieces();
                    break;
                }
            case GlobalData.RewardsType.Gems:
                {
                    Singleton<CurrencyManager>.Instance.AddGems(rewardAmount);
                    break;
                }
        }
    }

    public void ResetMission(MissionsData missionData)
    {
        this.hasClaimedReward = false;
        this.remainingTime = missionData.missionsDuration;

        // The list is cleared first, so after a reset it holds exactly the three picks.
        this.subMissions.Clear();
        SetMissions(missionData);
        SetRewards(missionData);
    }

    private void SetRewards(MissionsData missionData)
    {
        // The integer Random.Range excludes the upper bound, so an index from 0 to Count-1 is
        // drawn. availableRewards needs at least one entry.
        int rand = Random.Range(0, missionData.availableRewards.Count);
        this.rewardType = missionData.availableRewards[rand];

        switch (rewardType)
        {
            case GlobalData.RewardsType.PuzzlePiece:
                {
                    this.rewardAmount = 1;
                    break;
                }
            case GlobalData.RewardsType.Gems:
                {
                    // The float Random.Range includes both ends and is then truncated. For
                    // example, x=5 and y=10 give 5 to 9, and 10 only on an exact hit.
                    this.rewardAmount = (int)Random.Range(missionData.possibleGemsRewards.x, missionData.possibleGemsRewards.y);
                    break;
                }
        }
    }

    /// <summary>
    /// There are a collection of missions based on difficulty. What we do is randomize missions by difficulty.
    /// </summary>
    private void SetMissions(MissionsData missionData)
    {
        List<SubMission> subMissionList = new List<SubMission>();

        foreach (var data in missionData.availableSubmissions)
        {
            // Fresh copies are made so that progress is stored on them and not on the asset's list
            // entries.
            SubMission m = new SubMission();
            m.SetData(data.difficulty, data.missionType, data.goalAmount, data.rewardType, data.rewardAmount);
            subMissionList.Add(m);
        }

        var easyMissions = subMissionList.FindAll(x => x.difficulty == GlobalData.MissionDifficulty.Easy).ToList();
        var mediumMissions = subMissionList.FindAll(x => x.difficulty == GlobalData.MissionDifficulty.Normal).ToList();
        var hardMissions = subMissionList.FindAll(x => x.difficulty == GlobalData.MissionDifficulty.Hard).ToList();

        // Each difficulty needs at least one configured sub-mission, because an empty list would
        // be indexed at 0.
        SubMission easyMission = SelectRandomMission(easyMissions);
        SubMission mediumMission = SelectRandomMission(mediumMissions);
        SubMission hardMission = SelectRandomMission(hardMissions);

        subMissions.Add(easyMission);
        subMissions.Add(mediumMission);
        subMissions.Add(hardMission);
    }

    private SubMission SelectRandomMission(List<SubMission> subMissionList)
    {
        int rand = Random.Range(0, subMissionList.Count);

        return subMissionList[rand];
    }
}
