/*
 * Drives one reward button that lets the player pay gems to secure its type for the current round.
 * A four-state machine sets the look. In Normal, a tap moves to Asking, which shows the price. In
 * Asking, a tap pays and secures the reward, or opens the store if gems are short. Start picks the
 * state from the saved reward type and from whether anything of this type is left to win. The
 * controller's secure event blocks the other buttons, and the timer end resets them.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishermanRewardUI : MonoBehaviour
{
    public Image rewardButtonImage;
    public Sprite originalSprite;
    public Sprite askingSprite;
    /// <summary>
    /// The type this button secures, compared with the controller's record.
    /// </summary>
    public GlobalData.RewardsType rewardType;

    public GameObject askingPriceText;
    public GameObject gemImage;

    private FishermanController fishermanController;

    private Button rewardButton;
    private enum ButtonState { Normal, Asking, Blocked, Selected}
    /// <summary>
    /// Selected means this type is secured; Blocked means another type is secured or nothing of
    /// this type is left.
    /// </summary>
    private ButtonState currentState;
    // on taps asking for price.
    // pay it to secure this reward in fishing.

    void Start()
    {
        fishermanController = FishermanController.instance;
        rewardButton = GetComponent<Button>();

        fishermanController.FishermanTimerEnd += OnFishermanTimerEnd;
        fishermanController.FishermanRewardSecure += OnRewardSecure;

        // Reads the record the controller loads in its own Start, so that Start must have run
        // first.
        if (fishermanController.FishermanInfoReward.rewardInfo.rewardType == rewardType)
        {
            currentState = ButtonState.Selected;
        }
        else
        {
            if (fishermanController.FishermanInfoReward.rewardInfo.rewardType == GlobalData.RewardsType.None)
            {
                currentState = ButtonState.Normal;
            }
            else
            {
                currentState = ButtonState.Blocked;
            }
        }

        // Nothing left to win overrides the earlier choice, even Selected.
        switch (rewardType)
        {
            case GlobalData.RewardsType.PuzzlePiece:
                if (!PuzzleController.instance.HasRemainingPieces())
                {
                    currentState = ButtonState.Blocked;
                }
                break;
            case GlobalData.RewardsType.Collectible:
                if (CollectiblesController.instance.HasAllCollectibles())
                {
                    currentState = ButtonState.Blocked;
                }
                break;
            default:
                break;
        }
        SetButtonBehaviour();
    }

    /// <summary>
    /// Taps in Blocked or Selected change nothing, though the view is still refreshed.
    /// </summary>
    public void OnButtonClick()
    {
        switch (currentState)
        {
            case ButtonState.Normal:
                currentState = ButtonState.Asking;
                break;
            case ButtonState.Asking:
                // The price comes from the controller (2 gems by default). State is set before
                // SecureRewardType raises its event, so this button's own handler leaves it
                // Selected.
                if (Singleton<CurrencyManager>.Instance.HasEnoughGems(fishermanController.gemsToGuaranteeReward))
                {
                    currentState = ButtonState.Selected;
                    Singleton<CurrencyManager>.Instance.RemoveGems(fishermanController.gemsToGuaranteeReward);
                    fishermanController.SecureRewardType(rewardType);
                }
                else
                {
                    // Stays in Asking, so the next tap tries again after a purchase.
                    MenuController.instance.ShowScreen(MenuScreenId.InAppStoreUI);
                }
                break;

            default:
                break;
        }
        SetButtonBehaviour();
    }

    /// <summary>
    /// Blocked leaves the Button enabled but not interactable; Selected disables the component and
    /// leaves interactable as it was.
    /// </summary>
    private void SetButtonBehaviour()
    {
        switch (currentState)
        {
            case ButtonState.Normal:
                askingPriceText.SetActive(false);
                gemImage.SetActive(false);
                rewardButtonImage.sprite = originalSprite;
                rewardButton.interactable = true;
                rewardButton.enabled = true;
                break;
            case ButtonState.Asking:
                askingPriceText.SetActive(true);
                gemImage.SetActive(true);
                rewardButtonImage.sprite = askingSprite;
                rewardButton.interactable = true;
                rewardButton.enabled = true;
                break;
            case ButtonState.Blocked:
                askingPriceText.SetActive(false);
                gemImage.SetActive(false);
                rewardButtonImage.sprite = originalSprite;
                rewardButton.interactable = false;

                break;
            case ButtonState.Selected:
                askingPriceText.SetActive(false);
                gemImage.SetActive(false);
                rewardButtonImage.sprite = originalSprite;
                rewardButton.enabled = false;

                break;
            default:
                break;
        }
    }

    private void OnFishermanTimerEnd()
    {
        // Every button goes back to Normal at round end, but the checks of what is left to win,
        // made in Start, are made again.
        currentState = ButtonState.Normal;
        if ((rewardType == GlobalData.RewardsType.PuzzlePiece && !PuzzleController.instance.HasRemainingPieces())
            || (rewardType == GlobalData.RewardsType.Collectible && CollectiblesController.instance.HasAllCollectibles()))
        {
            currentState = ButtonState.Blocked;
        }
        SetButtonBehaviour();
    }

    /// <summary>
    /// This button's own type now matches the record, so only the other buttons turn Blocked.
    /// </summary>
    private void OnRewardSecure()
    {
        if (fishermanController.FishermanInfoReward.rewardInfo.rewardType != rewardType)
        {
            currentState = ButtonState.Blocked;
            SetButtonBehaviour();
        }
    }
}
