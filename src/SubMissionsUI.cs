/*
 * One sub-mission row: a description built from the mission type and goal, the progress as
 * current/goal, the reward amount and sprite, and a claim button. ClaimReward sends the index
 * stored by SetData to MissionsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMissionsUI : MonoBehaviour
{

    public Text descriptionText;
    public Text counterText;
    public Text rewardAmountText;
    public Image rewardImage;
    public Button claimButton;

    private int index;

    public void SetData(int _index, GlobalData.MissionsType missionType, int goal, int currentAmount, int rewardAmount, Sprite rewardSprite, bool isCompleted, bool hasBeenClaimed)
    {
        this.index = _index;

        this.SetMissionDescription(missionType, goal);
        // 3 of 5 done shows "3/5".
        counterText.text = $"{currentAmount}/{goal}";
        rewardAmountText.text = rewardAmount.ToString();
        rewardImage.sprite = rewardSprite;

        // The claim button works only for a completed sub-mission whose reward has not been
        // claimed.
        if(!hasBeenClaimed)
            claimButton.interactable = isCompleted;
        else
            claimButton.interactable = false ;
    }

    public void ClaimReward()
    {
        MissionsManager.instance.ClaimSubMissionReward(index);
        // Turned off here at once, so a second tap cannot claim again before the next SetData
        // refresh.
        claimButton.interactable = false;
    }

    private void SetMissionDescription(GlobalData.MissionsType missionType, int goal)
    {
        string description = "";

        
        // Mission types without a case get no description text.
        switch (missionType)
        {
            case GlobalData.MissionsType.AccelerateBatch:
                description = $"Accelerate the penguins {goal} times";
                break;

            case GlobalData.MissionsType.CollectBatch:
                description = $"Collect {goal} batches";
                break;

            case GlobalData.MissionsType.CollectFishermanGift:
                description = $"Collect the fisherman gits {goal} times";
                break;

            case GlobalData.MissionsType.CollectPenguins:
                description = $"Collect {goal} penguins";
                break;

            case GlobalData.MissionsType.CollectPuzzlePiece:
                description = $"Collect {goal} puzzle pieces";
                break;

            case GlobalData.MissionsType.CollectSparkle:
                description = $"Collect {goal} sparkles";
                break;

            case GlobalData.MissionsType.CollectToy:
                description = $"Collect {goal} toys";
                break;
        }


        this.descriptionText.text = description;

    }
}
