/*
 * Shows the current mission: its countdown, main reward, sub-mission rows and claim button. The
 * MissionsManager events are subscribed on the first Show and stay subscribed, so updates continue
 * while the screen is hidden. Show fills in all the data before running the base scale-in. Each
 * mission update refreshes the claim button, the reward and the rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsUI : MenuScreen
{

    public Text remainingTimeText;
    public Text subMissionsCounterText;
    public Image rewardImage;
    public Text rewardAmountText;
    public Button claimRewardButton;

    public Sprite coinSprite;
    public Sprite gemSprite;
    public Sprite puzzleSprite;

    public List<SubMissionsUI> subMissionsUI;

    private MissionsManager missionManager;
    private TimeSpan timeSpan;

    #region EVENTS

    private void SetEvents()
    {
        missionManager = MissionsManager.instance;
        missionManager.MissionTimerUpdate += OnMissionTimeUpdate;
        missionManager.MissionUpdated += OnMissionUpdated;
    }

    #endregion

    #region HANDLE UI FUNCTIONS

    public override void Show(float scaleTime, TransitionDirection direction = TransitionDirection.Forward)
    {
        // missionManager stays null until the first Show, so neither handler can run before then.
        if(missionManager == null)
        {
            SetEvents();
        }

        timeSpan = TimeSpan.FromSeconds(missionManager.GetMissionRemainingTime);

        // 3725 seconds shows "01:02:05", and 125 seconds shows "02:05".
        if (missionManager.GetMissionRemainingTime >= 3600f)
        {
            remainingTimeText.text = $"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }
        else
        {
            remainingTimeText.text = $"{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }

        // Update to get the latest mission data
        SetRewardData();
        SetSubMissionData();
        SetClaimButtonState();

        base.Show(scaleTime, direction);
    }

    private void OnMissionTimeUpdate(int time)
    {
        timeSpan = TimeSpan.FromSeconds(time);

        // The choice of format reads the manager's remaining time, while the digits come from the
        // time argument.
        if (missionManager.GetMissionRemainingTime >= 3600f)
        {
            remainingTimeText.text = $"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }
        else
        {
            remainingTimeText.text = $"{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }

    }
        

    /// <summary>
    /// Update reward data.
    /// </summary>
    private void SetRewardData()
    {

        // Reward types other than these three leave the previous sprite in place.
        switch (missionManager.CurrentMission.rewardType)
        {
            case GlobalData.RewardsType.Coins:
                rewardImage.sprite = this.coinSprite;
                break;
            case GlobalData.RewardsType.Gems:
                rewardImage.sprite = this.gemSprite;
                break;
            case GlobalData.RewardsType.PuzzlePiece:
                rewardImage.sprite = this.puzzleSprite;
                break;
        }     
        
        rewardAmountText.text = missionManager.CurrentMission.rewardAmount.ToString();

        subMissionsCounterText.text = $"{missionManager.CurrentMission.GetCompletedMissionsAmount()}/{missionManager.CurrentMission.subMissions.Count}";
    }

    /// <summary>
    /// Update sub missions data, for each available one.
    /// </summary>
    private void SetSubMissionData()
    {

        // Fills one row per sub-mission by index. subMissionsUI needs at least as many entries as
        // there are sub-missions, or the indexer throws. Rows past the count are left as they
        // were.
        for (int i = 0; i < missionManager.CurrentMission.subMissions.Count; i++)
        {
            SubMission s = missionManager.CurrentMission.subMissions[i];
            
            this.subMissionsUI[i].SetData
                (   
                i,
                s.missionType,
                s.goalAmount,
                s.CurrentAmount(),
                s.rewardAmount,
                this.GetRewardImage(s.rewardType),
                s.IsSubMissionDone(),
                s.HasClaimedReward());
        }
    }

    /// <summary>
    /// Any type without its own case falls to the coin sprite.
    /// </summary>
    private Sprite GetRewardImage(GlobalData.RewardsType rewardType)
    {
        switch (rewardType)
        {
            case GlobalData.RewardsType.Coins:
            default:
                return this.coinSprite;
            case GlobalData.RewardsType.Gems:
                return this.gemSprite;
            case GlobalData.RewardsType.PuzzlePiece:
                return this.puzzleSprite;
        }      
        
    }

    /// <summary>
    /// Update reward data, sub missions data and ammount available ui.
    /// </summary>
    private void OnMissionUpdated()
    {   
        SetClaimButtonState();
        SetRewardData();
        SetSubMissionData();

        subMissionsCounterText.text = $"{missionManager.CurrentMission.GetCompletedMissionsAmount()}/{missionManager.CurrentMission.subMissions.Count}";
    }


    /// <summary>
    /// Set claim button interactable only when all sub missions are completed.
    /// </summary>
    private void SetClaimButtonState()
    {
        // The button works only when every sub-mission is done and the main reward has not been
        // claimed.
        if(missionManager.CurrentMission.HasFinishedAllSubMissions() && !missionManager.CurrentMission.hasClaimedReward)
        {
            claimRewardButton.interactable = true;
        }
        else
        {
            claimRewardButton.interactable = false;
        }
    }


    /// <summary>
    /// Action button callback for mission reward claim
    /// </summary>
    public void ClaimReward()
    {
        // The button is not changed here. It is refreshed only when MissionsManager raises
        // MissionUpdated.
        missionManager.ClaimMainMissionReward();
    }

#endregion



    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.MissionsUI;
        }
    }
}
