using UnityEngine;

/// <summary>
/// Handles unlockableTypes (collectibles and puzzle pieces) pending notifications
/// </summary>
public class FloatingUI_UnlockableHandler : MonoBehaviour
{
    public FloatingButtonId buttonId;
    private string button_pool_key;

    private void Awake()
    {
        // Ids other than these two get no pool key and no subscription. The controller instance
        // must already exist when this Awake runs.
        switch (buttonId)
        {
            case FloatingButtonId.PendingCollectibles:
                button_pool_key = GlobalData.PoolKeys.FLOATING_UI_COLLECTIBLES_KEY;
                CollectiblesController.instance.CollectiblePending += OnPendingUnlockablesUpdate;
                break;
            case FloatingButtonId.PendingPuzzles:
                button_pool_key = GlobalData.PoolKeys.FLOATING_UI_PUZZLES_KEY;
                PuzzleController.instance.PuzzlePiecePending += OnPendingUnlockablesUpdate;
                break;
        }
    }

    private void OnPendingUnlockablesUpdate(int pendingUnlockables)
    {
        // A positive count updates the live button, or spawns one if none is shown.
        if(pendingUnlockables > 0)
        {
            if (FloatingUIController.Instance.IsFloatingButtonActived(buttonId))
            {
                FloatingUIController.Instance.GetFloatingButtonById(buttonId).SetCounter(pendingUnlockables);
            }
            else
            {
                FloatingUIController.Instance.CreateFloatingButton(buttonId, button_pool_key).SetCounter(pendingUnlockables);
            }
        }
        else
        {
            if (FloatingUIController.Instance.IsFloatingButtonActived(buttonId))
            {
                // Starts the despawn and unregisters the id at once, so a count that rises again
                // during the animation makes a new button.
                FloatingUIController.Instance.RemoveFloatingButton(buttonId);
            }
        }
    }
}
