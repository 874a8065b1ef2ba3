using UnityEngine;
using Lean.Touch;

/// <summary>
/// Class for those items in the scooter that can be tapped to trigger events
/// </summary>
public class CollectibleInScooter : LeanSelectableBehaviour
{
    /// <summary>
    /// Only a tap gives a collectible; drags are ignored, but both deselect.
    /// </summary>
    protected override void OnSelectUp(LeanFinger finger)
    {
        if (finger.Tap)
        {
            BatchController.instance.GetRandomCollectibleInBatch();
            CollectibleTapped?.Invoke();
        }
        this.GetComponent<LeanSelectable>().Deselect();
    }

    #region AnimationEvents
    public delegate void OnCollectibleTapped();
    public event OnCollectibleTapped CollectibleTapped;

    protected override void OnDeselect()
    {
        base.OnDeselect();
    }

    protected override void OnSelect(LeanFinger finger)
    {
        base.OnSelect(finger);
    }


    #endregion


}
