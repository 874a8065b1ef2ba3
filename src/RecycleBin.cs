/*
 * A trash target for dragged pieces that opens a confirmation popup instead of deleting at once.
 * It can also be tapped to show a tooltip. Its sprite shows the targeted state while a piece
 * hovers over it, while the tooltip is shown, or while the popup is open.
 */
using Lean.Touch;
using UnityEngine;

public class RecycleBin : LeanSelectableBehaviour, ITargetableByMergeObject
{
    public Sprite defaultSprite;
    public Sprite targetedSprite;
    public SpriteRenderer spriteRenderer;
    public TrashcanPopup confirmDeletePopup;
    public LeanSelectable myLeanSelectable;
    public ToolTip myToolTip;

    public void SetTargeted(bool isTargeted)
    {
        if (isTargeted)
        {
            spriteRenderer.sprite = targetedSprite;
        }
        else
        {
            // The bin stays highlighted while the popup is open, even after the drag leaves it.
            if (confirmDeletePopup.gameObject.activeSelf)
            {
                spriteRenderer.sprite = targetedSprite;
            }
            else
            {
                spriteRenderer.sprite = defaultSprite;
            }
        }
    }

    public void TryMerge(MergeableObject mergeActor)
    {
        Recycle(mergeActor);
    }

    private void Recycle(MergeableObject mergeActor)
    {
        confirmDeletePopup.SetData(mergeActor);
        // The handler removes itself when it runs, so each drop adds exactly one subscription.
        MenuController.instance.ShowScreen(confirmDeletePopup).OnFinishHideAnimation += OnHideTrashcanConfirmation;
    }

    private void OnHideTrashcanConfirmation()
    {
        confirmDeletePopup.OnFinishHideAnimation -= OnHideTrashcanConfirmation;
        SetTargeted(false);
    }

    protected override void OnSelectUp(LeanFinger finger)
    {
        // Input during tooltip animation is ignored, so a show or hide in progress is not
        // interrupted.
        if (myToolTip.IsAnimating)
        {
            return;
        }

        if (finger.Tap)
        {
            // A tap toggles the tooltip: the first tap shows it and the next one deselects, which
            // hides it through OnDeselect.
            if (!myToolTip.IsShowing)
            {
                myToolTip.ShowToolTip();
            }
            else
            {
                myLeanSelectable.Deselect();
            }
        }
        else
        {
            //Delect on Drag release up, we do not open Tooltip
            myLeanSelectable.Deselect();
        }
    }

    protected override void OnDeselect()
    {
        if (myToolTip.IsAnimating)
        {
            return;
        }

        myToolTip.HideToolTip();
    }

    private void Awake()
    {
        // The tooltip's visibility drives the bin's highlight through these two handlers.
        myToolTip.OnShowTooltip += OnShowTooltip;
        myToolTip.OnHideTooltip += OnHideTooltip;
    }
    private void OnShowTooltip()
    {
        SetTargeted(true);
    }

    private void OnHideTooltip()
    {
        SetTargeted(false);
    }

    /// <summary>
    /// The bin accepts every drop.
    /// </summary>
    public bool IsTargetable => true;

    GameObject ITargetableByMergeObject.gameObject => base.gameObject;
}
