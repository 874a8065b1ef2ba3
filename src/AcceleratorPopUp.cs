/*
 * Shows the cost and remaining time for speeding up the current batch, and offers to pay for it
 * with gems or with an ad. Show reads the BatchController's spawn time, acceleration cost and
 * remaining ad count, sets the button sprites, and closes at once if the timer has already run
 * out. While the object lives it listens to the batch timer, rewriting the countdown on each tick
 * and going back through MenuController once the timer ends while the popup is shown. Gem
 * acceleration spends the gems, accelerates the batch, closes the popup and reports an analytics
 * event, or opens the store when gems are short.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AcceleratorPopUp : MenuScreen
{
    public Text priceText;
    public Text remainingTimeText;
    public Text remainingAdsCounter;
    public Button adButton;
    public Button gemButton;

    public Sprite normalAdButton;
    public Sprite blockedAdButton;
    public Sprite normalGemButton;
    public Sprite blockedGemButton;
    /// <summary>
    /// Shared by Show and the tick handler. Times of 3600 seconds or more show hours, minutes and
    /// seconds, shorter ones only minutes and seconds: 3725 gives "01:02:05" and 125 gives "02:05".
    /// </summary>
    private TimeSpan timeSpan;

    private void Start()
    {
        // Subscribed for the object's lifetime, so timer ticks arrive while the popup is hidden
        // too; OnBatchTimeUpdated closes it only while it is shown.
        BatchController.instance.BatchTimerUpdate += OnBatchTimeUpdated;
    }

    #region Actions

    private void OnBatchDataLoaded()
    {                
    }


    private void OnBatchTimeUpdated(float batchTimer)
    {
        
        // A timer at zero or below closes the popup through GoBack, while the popup is shown
        // (interactable from Show until Hide).
        if (batchTimer <= 0f && CanvasGroup.interactable)
        {
            CloseAcceleratorPopUp();

        }
        else
        {

            // This branch also runs for a finished timer while the popup is hidden, so the text
            // keeps updating in the background.
            timeSpan = TimeSpan.FromSeconds(batchTimer);

            if (batchTimer >= 3600f)
            {
                remainingTimeText.text = $"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
            }
            else
            {
                remainingTimeText.text = $"{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
            }
        }
    }

    #endregion


    public override void Show(float scaleTime, TransitionDirection direction = TransitionDirection.Forward)
    {
        base.Show(scaleTime, direction);
        // The same cost is asked for again below to choose the gem button sprite.
        priceText.text = BatchController.instance.GetAccelerationCost().ToString();

        timeSpan = TimeSpan.FromSeconds(BatchController.instance.CurrentSpawnTime);

        if(BatchController.instance.CurrentSpawnTime >= 3600f)
        {
            remainingTimeText.text = $"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }
        else
        {
            remainingTimeText.text = $"{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }  

        // Negative counts are shown as 0, and that clamped value is also used to decide whether
        // the ad button works.
        int remainingAccelerationAmount = BatchController.instance.CurrentBatch.currentAdsToAccelerate;

        if(remainingAccelerationAmount < 0)
        {
            remainingAccelerationAmount = 0;
        }

        remainingAdsCounter.text = remainingAccelerationAmount.ToString();


        // The ad button works only when BatchController allows ad acceleration and at least one ad
        // remains. Disabling the Button component stops it from reacting to clicks, besides
        // swapping the sprite.
        if (BatchController.instance.CanAccelerateBatchWithAds() && remainingAccelerationAmount > 0)
        {
            adButton.image.sprite = normalAdButton;
            adButton.enabled = true;
        }
        else
        {
            this.adButton.image.sprite = blockedAdButton;
            adButton.enabled = false;
        }

        // Only the sprite changes here, and the gem button stays clickable.
        // AccelerateBatchWithGems checks the gems again and opens the store when they are short.
        if (CurrencyManager.Instance.HasEnoughGems(BatchController.instance.GetAccelerationCost()))
        {
            this.gemButton.image.sprite = normalGemButton;
        }
        else
        {
            this.gemButton.image.sprite = blockedGemButton;
        }

        // Runs after base.Show has made the popup interactable, so a timer that is already over
        // closes it straight away.
        if(BatchController.instance.CurrentSpawnTime <= 0f)
        {
            CloseAcceleratorPopUp();
        }

    }

    /// <summary>
    /// Goes back with a 0.1 second transition. The tick handler also calls this when the timer
    /// ends.
    /// </summary>
    public void CloseAcceleratorPopUp()
    {
        MenuController.instance.GoBack(0.1f);
    }

    /// <summary>
    /// Nothing happens when LoadHasAccelerateMotorScooter returns true.
    /// </summary>
    public void AccelerateBatchWithGems()
    {
        if(!SaveManager.Instance.LoadHasAccelerateMotorScooter())
        {
            if (CurrencyManager.Instance.HasEnoughGems(BatchController.instance.GetAccelerationCost()))
            {
                CurrencyManager.Instance.RemoveGems(BatchController.instance.GetAccelerationCost());
                // The number of seconds returned here is only passed on to the analytics event
                // below.
                int accelerateTimeInSeconds = BatchController.instance.AccelerateBatchTimer();

                // The timer's end has closed the popup already; a second GoBack would close the
                // screen below it.
                if (CanvasGroup.interactable) MenuController.instance.GoBack(0.1f);
                // The event is reported with the Diamonds currency type for a gem payment.
                UnityAnalyticsManager.Instance.AccelerateBatchEvent(GlobalData.CURRENCY_TYPE.Diamonds, accelerateTimeInSeconds);
            }
            else
            {
                MenuController.instance.ShowScreen(MenuScreenId.InAppStoreUI, 0.1f);
            }
        }
        
    }

    /// <summary>
    /// Only asks AdsController for the ad. The popup does not change or close in this method.
    /// </summary>
    public void TryToAccelerateWithAd()
    {
        AdsController.Instance.AccelerateBatchAd();
    }

    /// <summary>
    /// MenuController knows this screen as AcceleratorUI.
    /// </summary>
    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.AcceleratorUI;
        }
    }
}
