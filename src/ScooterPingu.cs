using Lean.Touch;

/// <summary>
/// A penguin waiting on the scooter: a tap selects its batch object.
/// </summary>
public class ScooterPingu : LeanSelectableBehaviour
{
    private BatchObject batchObject;

    public void Init(BatchObject batchObject)
    {
        this.batchObject = batchObject;
    }

    protected override void OnSelectUp(LeanFinger finger)
    {
        if (finger.Tap)
        {
            batchObject.OnSelect(gameObject);
        }
        Selectable.Deselect();
    }
}
