/*
 * Runs a timed fishing round with a reward at its end. Start loads the saved record, takes off the
 * seconds spent offline, and starts a coroutine that counts down once per second, raising a tick
 * event each second and an end event at zero. When the round is claimed, GetReward picks the
 * reward: the type secured earlier with gems, or else one drawn from the FishermanData asset.
 * ClaimReward then pays it out, resets the record to a full fishing time and restarts the timer.
 * Gems can end the wait at once, and the record is saved after each of these changes and on pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized state of one round: seconds left and the reward chosen for it, written and read
/// through the save manager.
/// </summary>
[System.Serializable]
public class FishermanInfo {

    [SerializeField]
    public float remainingTime;
    [SerializeField]
    public RewardObject rewardInfo;

    /// <summary>
    /// Starts with zero seconds left, so a timer run on a fresh record ends at its first check.
    /// </summary>
    public FishermanInfo()
    {
        remainingTime = 0;
        rewardInfo = new RewardObject();
    }
}

public class FishermanController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; listeners that read it in their own Awake need this one to have run first.
    /// </summary>
    public static FishermanController instance;
    public FishermanData fishermanData;
    /// <summary>
    /// Null until Start loads it; RemainingTime and OnApplicationPause check for that.
    /// </summary>
    private FishermanInfo fishermanInfo;
    public int gemsToAccelerateTimer = 2;
    public int gemsToGuaranteeReward = 2;
    public delegate void OnFishermanReward();
    public event OnFishermanReward FishermanReward;
    public event OnFishermanReward FishermanRewardSecure;

    public delegate void OnFishermanTimeUpdated( float time);
    public event OnFishermanTimeUpdated FishermanTimeUpdated;

    public delegate void OnFishermanTimerEnd();
    public event OnFishermanTimerEnd FishermanTimerEnd;

    public FishermanInfo FishermanInfoReward { get { return fishermanInfo; } }
    /// <summary>
    /// Gives 0 before the record is loaded, which the UI treats as a finished timer.
    /// </summary>
    public float RemainingTime { get { if (fishermanInfo != null) return fishermanInfo.remainingTime; return 0; } }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        fishermanInfo = SaveManager.Instance.LoadFishermanInfo();
        // Offline time is subtracted and clamped, e.g. 100 s left after 300 s offline gives 0, not
        // -200, so the timer ends on its first check.
        fishermanInfo.remainingTime -= OfflineTimeManager.instance.GetSecondsOffline();
        if (fishermanInfo.remainingTime < 0) fishermanInfo.remainingTime = 0;

        // Started by name, so the restarts below, which stop it by name, stop this timer too.
        StartCoroutine("FishermanTimer");
    }

    /// <summary>
    /// Counts down in whole seconds, so a fractional start can end below zero: 2.5 goes to 1.5,
    /// 0.5, -0.5, then the loop exits.
    /// </summary>
    IEnumerator FishermanTimer()
    {
        while (fishermanInfo.remainingTime > 0)
        {
            yield return new WaitForSeconds(1.0f);
            fishermanInfo.remainingTime -= 1;
            FishermanTimeUpdated?.Invoke(fishermanInfo.remainingTime);
        }

        // Also reached at once when started with no time left, which is how the end event fires
        // after a restart at zero.
        SaveManager.Instance.SaveFishermanData(fishermanInfo);
        FishermanTimerEnd?.Invoke();
    }

    public void GetReward()
    {
        // None means nothing was secured, so a type is drawn from the asset; otherwise the secured
        // type is kept.
        if (fishermanInfo.rewardInfo.rewardType == GlobalData.RewardsType.None)
        {
            HandleReward(fishermanData.GetReward().rewardType);
        }
        else
        {
            HandleReward(fishermanInfo.rewardInfo.rewardType);
        }
    }

    /// <summary>
    /// Sets only type and amount. Coins get a random amount within the asset's min and max, and the
    /// other two types get 1. Any other type leaves the record as it is but is still saved and
    /// announced.
    /// </summary>
    private void HandleReward(GlobalData.RewardsType rewardType)
    {

        switch (rewardType)
        {
            case GlobalData.RewardsType.Coins:
                fishermanInfo.rewardInfo.rewardType = GlobalData.RewardsType.Coins;
                fishermanInfo.rewardInfo.GetRandomRewardAmount(fishermanData.minMaxGoldReward.x, fishermanData.minMaxGoldReward.y);
                break;
            case GlobalData.RewardsType.Collectible:
                fishermanInfo.rewardInfo.rewardType = GlobalData.RewardsType.Collectible;
                fishermanInfo.rewardInfo.rewardAmount = 1;
                break;
            case GlobalData.RewardsType.PuzzlePiece:
                fishermanInfo.rewardInfo.rewardType = GlobalData.RewardsType.PuzzlePiece;
                fishermanInfo.rewardInfo.rewardAmount = 1;
                break;

        }

        SaveManager.Instance.SaveFishermanData(fishermanInfo);

        FishermanReward?.Invoke();
    }

    /// <summary>
    /// Coins pay the stored amount, which DuplicateReward may have doubled; the other types ignore
    /// the amount.
    /// </summary>
    public void ClaimReward()
    {
        // logica de recompensa
        switch (fishermanInfo.rewardInfo.rewardType)
        {
            case GlobalData.RewardsType.Coins:
                Singleton<CurrencyManager>.Instance.AddCoins(fishermanInfo.rewardInfo.rewardAmount);
                break;
            case GlobalData.RewardsType.Collectible:
                CollectiblesController.instance.UnlockRandomCollectible();
                break;
            case GlobalData.RewardsType.PuzzlePiece:
                PuzzleController.instance.SetRandomPiecePending();
                PuzzleController.instance.ReduceRemainingPieces();
                break;
        }

        ResetFishermanInfo();
        MissionsManager.instance.UpdateMissions(GlobalData.MissionsType.CollectFishermanGift);

        // RESTART TIMER

        StopCoroutine("FishermanTimer");
        // Stopped just above so only one countdown runs; two would take two seconds off per real
        // second.
        StartCoroutine("FishermanTimer");
    }

    /// <summary>
    /// Same reset and restart as after a claim, with nothing paid out.
    /// </summary>
    public void StartFishing()
    {
        ResetFishermanInfo();

        StopCoroutine("FishermanTimer");
        StartCoroutine("FishermanTimer");
    }

    /// <summary>
    /// Not saved here; e.g. 150 stored coins become 300 if this runs before ClaimReward.
    /// </summary>
    public void DuplicateReward()
    {
        fishermanInfo.rewardInfo.rewardAmount *= 2;
    }

    /// <summary>
    /// None makes the next GetReward draw again; the time becomes the asset's fishingTime, 7200
    /// seconds by default.
    /// </summary>
    private void ResetFishermanInfo()
    {
        fishermanInfo.rewardInfo.rewardType = GlobalData.RewardsType.None;
        fishermanInfo.rewardInfo.rewardAmount = 0;
        fishermanInfo.remainingTime = fishermanData.fishingTime;
    }

    /// <summary>
    /// GetReward will use this type; its amount stays unset until HandleReward runs.
    /// </summary>
    public void SecureRewardType(GlobalData.RewardsType securedRewardType)
    {
        fishermanInfo.rewardInfo.rewardType = securedRewardType;
        SaveManager.Instance.SaveFishermanData(fishermanInfo);

        FishermanRewardSecure?.Invoke();
    }

    private void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Returns false with nothing changed when gems are short, leaving the response to the caller.
    /// </summary>
    public bool AccelerateTimer()
    {
        if (Singleton<CurrencyManager>.Instance.HasEnoughGems(gemsToAccelerateTimer))
        {
            Singleton<CurrencyManager>.Instance.RemoveGems(gemsToAccelerateTimer);
            // Stops the timer, sets the time to zero and raises the end event directly instead of
            // waiting for the coroutine's next one-second tick.
            StopCoroutine("FishermanTimer");
            fishermanInfo.remainingTime = 0;
            SaveManager.Instance.SaveFishermanData(fishermanInfo);
            FishermanTimerEnd?.Invoke();
            return true;
        }

        return false;
    }

    private void OnApplicationPause(bool pause)
    {
        // A pause can arrive before Start has loaded the record.
        if (fishermanInfo == null) return;

        if (!pause)
        {
            fishermanInfo.remainingTime -= OfflineTimeManager.instance.GetSecondsOffline();
            if (fishermanInfo.remainingTime < 0) fishermanInfo.remainingTime = 0;

            // Only a finished timer is restarted, so the end event fires; a running coroutine
            // simply continues from the reduced time.
            if (fishermanInfo.remainingTime <= 0)
            {
                StopCoroutine("FishermanTimer");
                StartCoroutine("FishermanTimer");
            }
        }
        else
        {
            // No save while the game data manager's CanDeleteSaveGame flag is set.
            if (Singleton<GameDataManager>.Instance.CanDeleteSaveGame) return;

            SaveManager.Instance.SaveFishermanData(fishermanInfo);

        }
    }


}
