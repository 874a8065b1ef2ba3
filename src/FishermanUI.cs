/*
 * Shows the fishing round on screen. It listens to the controller's tick and end events to show an
 * hh:mm:ss countdown and then the tap prompt. Tapping the fisherman requiredTaps times, each tap
 * within secondsToResetTaps of the last, draws the reward, shows its icon and amount, pays it
 * through the controller and plays the pull-out animation; OnPullOutAnimationFinish then returns
 * to the waiting view. Until the player has used the fisherman once, the start frame shows
 * instead. Each room change rebuilds the view from the remaining time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FishermanUI : MonoBehaviour
{
    // Reward up image and text

    public Text fishermanRemainingTimeText;
    public GameObject claimButton;
    public GameObject duplicateButton;

    public Text duplicateRemainingTimeText;
    /// <summary>
    /// Seconds the duplicate countdown gives before the normal reward is claimed.
    /// </summary>
    public float timeToDuplicate;

    public Animator fishermanAnimator;
    public Animator uiAnimator;

    public GameObject startFishingFrame;

    public int requiredTaps = 10;
    /// <summary>
    /// Longest gap, in seconds, between taps before the count drops back to zero.
    /// </summary>
    public float secondsToResetTaps = 1;

    public CameraRoomUI roomUI;

    // Claim Button
    public Text rewardAmountText;
    public Image rewardImage;
    public Sprite puzzleSprite;
    public Sprite collectibleSprite;
    public Sprite coinSprite;

    private FishermanController fishermanController;
    private int currentTaps;
    private bool isCountingTaps;

    private const string startFishingAnimationKey = "Popup_startfishing";
    private const string tapAnimationKey = "tap";
    private const string waitAnimationKey = "waitingtime";

    private Transform fishermanObject;

    private const string fishermanStartFishingAnimationKey = "startidle";
    private const string fishermanIdleAnimationKey = "idle";
    private const string fishermanPullAnimationKey = "pullfish";
    private const string fishermanPullOutAnimationKey = "pullfishout";

    private void Awake()
    {
        // Uses the static instance in Awake, so FishermanController's Awake must come first.
        FishermanController.instance.FishermanTimeUpdated += FishermanTimerUpdated;
        FishermanController.instance.FishermanTimerEnd += FishermanTimerEnded;

        fishermanRemainingTimeText.text = "";
    }

    private void Start()
    {
        fishermanController = FishermanController.instance;

        roomUI.RoomActive += OnRoomChanged;
    }

    /// <summary>
    /// Every tap counts and restarts the reset delay; with 10 required and 1 s, ten taps each under
    /// a second apart claim, while a one-second pause clears the count.
    /// </summary>
    public void TapToClaimReward()
    {
        if (!isCountingTaps)
        {
            currentTaps++;
            isCountingTaps = true;
            Invoke("TapTimerCoroutine", secondsToResetTaps);
        }
        else
        {
            currentTaps++;
            CancelInvoke("TapTimerCoroutine");
            Invoke("TapTimerCoroutine", secondsToResetTaps);

        }

        ScaleFishermanOnTap();

        if (currentTaps >= requiredTaps)
        {
            // The count is cleared first, so an extra tap during the claim starts a new run.
            currentTaps = 0;
            GetReward();
        }
    }

    private void ScaleFishermanOnTap()
    {
        if (fishermanObject == null)
        {
            // Looked up on the first tap and cached.
            fishermanObject = fishermanAnimator.transform.Find("FishermanObject");
        }

        // A negative punch makes the fisherman shrink briefly on each tap.
        fishermanObject.DOPunchScale(Vector3.one * -0.05f, 0.1f, 10).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Run through Invoke, not as a coroutine. Ends the tap run and completes any punch tween, so
    /// the scale snaps back.
    /// </summary>
    private void TapTimerCoroutine()
    {
        isCountingTaps = false;
        currentTaps = 0;
        DOTween.Kill(fishermanObject, true);
    }

    /// <summary>
    /// The controller picks the reward before it is shown, and ClaimReward comes after the display
    /// because it resets the record to None and zero.
    /// </summary>
    public void GetReward()
    {
        DOTween.Kill(fishermanObject, true);
        fishermanController.GetReward();
        rewardAmountText.text = "x" + fishermanController.FishermanInfoReward.rewardInfo.rewardAmount;
        SetButtons(false, false);

        SetRewardSprites();

        if (fishermanController.FishermanInfoReward.rewardInfo.rewardType == GlobalData.RewardsType.Coins)
        {
            // Integer division: 250 coins spawn 25 particles, and under 10 coins spawn none.
            ParticleManager.instance.SpawnBunchOfParticles(fishermanController.FishermanInfoReward.rewardInfo.rewardAmount/10, GlobalData.PoolKeys.COINS_PARTICLE_UI_KEY, null, Vector3.zero);
        }

        fishermanController.ClaimReward();

        fishermanAnimator.Play(fishermanPullOutAnimationKey);
    }

    public void OnPullOutAnimationFinish()
    {
        SetButtons(false, true, waitAnimationKey);
    }

    private void SetRewardSprites()
    {
        switch (fishermanController.FishermanInfoReward.rewardInfo.rewardType)
        {
            case GlobalData.RewardsType.Coins:
                rewardImage.sprite = coinSprite;
                break;
            case GlobalData.RewardsType.Collectible:
                rewardImage.sprite = collectibleSprite;
                break;
            case GlobalData.RewardsType.PuzzlePiece:
                rewardImage.sprite = puzzleSprite;
                break;
            default:
                break;
        }
    }

    public void AccelerateTimer()
    {
        if (!fishermanController.AccelerateTimer())
        {
            MenuController.instance.ShowScreen(MenuScreenId.InAppStoreUI);
        }
    }

    /// <summary>
    /// Counts down in one-second steps, updating the label each step, then claims the unchanged
    /// reward and hides the duplicate controls.
    /// </summary>
    IEnumerator DuplicateCountDownCoroutine()
    {
        float timeToDuplicateTemp = timeToDuplicate;
        duplicateRemainingTimeText.text = "Duplicar en: " + timeToDuplicateTemp;

        while (timeToDuplicateTemp > 0)
        {
            yield return new WaitForSeconds(1);
            timeToDuplicateTemp -= 1;
            duplicateRemainingTimeText.text = "Duplicar en: " + timeToDuplicateTemp;
        }

        // claim normal reward
        ParticleManager.instance.SpawnBunchOfParticles(fishermanController.FishermanInfoReward.rewardInfo.rewardAmount / 10, GlobalData.PoolKeys.COINS_PARTICLE_UI_KEY, null, Vector3.zero);

        fishermanController.ClaimReward();

        duplicateButton.SetActive(false);
        duplicateRemainingTimeText.gameObject.SetActive(false);
    }

    public void DuplicateReward()
    {
        // Stops the countdown so it cannot claim again after this claim.
        StopCoroutine("DuplicateCountDownCoroutine");

        // Doubled before the particles and the claim, so both use the new amount.
        fishermanController.DuplicateReward();

        ParticleManager.instance.SpawnBunchOfParticles(fishermanController.FishermanInfoReward.rewardInfo.rewardAmount / 10, GlobalData.PoolKeys.COINS_PARTICLE_UI_KEY, null, Vector3.zero);

        fishermanController.ClaimReward();

        duplicateButton.SetActive(false);
        duplicateRemainingTimeText.gameObject.SetActive(false);
    }

    private void FishermanTimerUpdated(float time)
    {
        // For example, 7200 s shows 02:00:00 and 3725 s shows 01:02:05.
        TimeSpan t = TimeSpan.FromSeconds(time);

        fishermanRemainingTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
    }

    private void FishermanTimerEnded()
    {
        // Before the first use, the start frame stays and no tap prompt appears.
        if (!SaveManager.Instance.LoadHasUsedFisherman()) return;

        fishermanRemainingTimeText.text = " ";

        claimButton.SetActive(true);

        fishermanAnimator.Play(fishermanPullAnimationKey);
        uiAnimator.Play(tapAnimationKey);
    }

    public void StartFishingAction()
    {
        // Marked as used before OnRoomChanged, so that call builds the waiting view rather than
        // the start frame.
        SaveManager.Instance.SaveHasUsedFisherman();
        startFishingFrame.SetActive(false);
        fishermanController.StartFishing();
        OnRoomChanged();
        // Undoes the speed of 0 set while the start frame was shown.
        fishermanAnimator.speed = 1;
        fishermanAnimator.Rebind();
        fishermanAnimator.Play(fishermanStartFishingAnimationKey);
    }

    private void OnRoomChanged()
    {
        if (!SaveManager.Instance.LoadHasUsedFisherman())
        {
            startFishingFrame.SetActive(true);

            uiAnimator.Play(startFishingAnimationKey);

            fishermanAnimator.speed = 0;

            return;
        }


        startFishingFrame.SetActive(false);

        // Zero or less means the reward is ready; this also holds before the controller has loaded
        // its record.
        if (fishermanController.RemainingTime <= 0)
        {
            SetButtons(true, false, tapAnimationKey);
            fishermanAnimator.Play(fishermanPullAnimationKey);
        }
        else
        {
            SetButtons(false, true, waitAnimationKey);
            fishermanAnimator.Play(fishermanIdleAnimationKey);
        }

        duplicateButton.SetActive(false);
        duplicateRemainingTimeText.gameObject.SetActive(false);
    }

    private void SetButtons(bool claimActive, bool remainingActive, string uiAnimation = null)
    {
        // Resets the UI animator before an optional animation plays.
        uiAnimator.Rebind();
        claimButton.SetActive(claimActive);
        if (!string.IsNullOrEmpty(uiAnimation))
        {
            uiAnimator.Play(uiAnimation);
        }


    }
}
