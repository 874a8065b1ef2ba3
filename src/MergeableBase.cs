/*
 * A board slot that holds at most one MergeableObject, mirrors its contents into a save record,
 * and decides what happens when a dragged object is dropped on it. TryMerge is the entry point: an
 * empty slot takes the object from its old slot, while a full slot either merges the two objects
 * or swaps them between slots. A merge parks both objects at the left and right merge transforms
 * and starts the slot's merge animation, which later calls FinishMerge to spawn the next order and
 * despawn the pair. Assigning SaveData spawns the stored object, and OnOccuped and OnReleased
 * report every occupancy change.
 */
using Papae;
using UnityEngine;
using UnityEngine.UI;

public abstract class MergeableBase : MonoBehaviour, ITargetableByMergeObject
{
    public Color defaultColor;
    public Color targetedColor;
    public Color buyingColor;
    public Sprite defaultSprite;
    public SpriteRenderer spriteRenderer;
    public MergeBaseEvent OnOccuped;
    public MergeBaseEvent OnReleased;

    [SerializeField] protected MergeableObject handledObject;
    [SerializeField] protected Transform localBasePosition;
    [SerializeField] protected Transform localLeftMergePosition;
    [SerializeField] protected Transform localRightMergePosition;
    [SerializeField] protected Animator animator;
    [SerializeField] protected Text orderText;
    [SerializeField] private SaveGame.MergeBaseData saveData;

    private MergeableObject LeftMergeable;
    private MergeableObject RightMergeable;

    #region Interfaces Settup & Abstract Implementations
    //ITargetableByMergeObject
    public void SetTargeted(bool isTargeted)
    {
        // The held object is highlighted along with the slot, except when it is itself the object
        // being dragged.
        if (handledObject != null && !handledObject.isSelected)
        {
            handledObject.SetTargeted(isTargeted);
        }

        if (isTargeted)
        {
            spriteRenderer.color = targetedColor;
        }
        else
        {
            spriteRenderer.color = defaultColor;
        }
    }

    public void BuyBase()
    {
        // Raising OnReleased announces the newly bought slot as free and empty.
        SaveData.bought = true;
        OnReleased?.Invoke(this);
        spriteRenderer.sprite = defaultSprite;
        spriteRenderer.enabled = true;
    }

    public void TryMerge(MergeableObject mergeActor)
    {
        // An empty slot simply receives the dropped object; an occupied one merges or swaps.
        if (handledObject != null)
        {
            if (handledObject.CanMerge(mergeActor))
            {
                MergeObjects(mergeActor);
            }
            else
            {
                SwitchMergeableBases(mergeActor.baseReference);
            }
        }
        else
        {
            // The old slot is released first, clearing its save data, and then SetMergeableObject
            // points the object's baseReference at this slot.
            mergeActor.baseReference.Release();
            SetMergeableObject(mergeActor);
        }
    }
    #endregion
    public delegate void MergeBaseEvent(MergeableBase mergeableBase);

    /// <summary>
    /// A slot that has not been bought is never a target. A bought slot is a target when it is
    /// empty, or when the object it holds reports itself targetable.
    /// </summary>
    public bool IsTargetable
    {
        get
        {
            //Bought and empty
            if (SaveData.bought && !SaveData.hasMergeable)
            {
                return true;
            }
            //Contains Mergeable
            if (SaveData.bought && SaveData.hasMergeable && handledObject.IsTargetable)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// The pair is stored so that FinishMerge can find it after the animation. handledObject still
    /// refers to the left object until Spawn runs.
    /// </summary>
    protected virtual void MergeObjects(MergeableObject otherMergeable)
    {
        LeftMergeable = handledObject;
        RightMergeable = otherMergeable;

        // This must run before SetBasePosition, because SetBasePosition sets the object's
        // baseReference to null.
        otherMergeable.baseReference.Release();

        // With baseReference cleared, each object's FollowBase moves it toward its merge
        // transform.
        LeftMergeable.SetBasePosition(LeftMergePosition);
        RightMergeable.SetBasePosition(RightMergePosition);

        LeftMergeable.AnimateMerge();
        RightMergeable.AnimateMerge();

        animator.SetTrigger(GlobalData.AnimatorParameters.GetId("merge"));
    }

    /// <summary>
    /// Called from the merge animation
    /// </summary>
    public void FinishMerge()
    {
        // The result is one order above the left object. For example, two order-2 objects give an
        // order-3 object. This call is only valid after MergeObjects has set the pair.
        int newOrder = LeftMergeable.Order + 1;

        Spawn(newOrder, SpawnType.ByMerge, MergeableType.Character);

        LeftMergeable.Despawn(DespawnType.ByMerge);
        RightMergeable.Despawn(DespawnType.ByMerge);

        // Clearing the pair makes sure a later animation event cannot reuse stale references.
        LeftMergeable = null;
        RightMergeable = null;
    }

    /// <summary>
    /// Switch positions between BOTH mergeables
    /// </summary>
    /// <param name="otherBase">Other Mergeable base to switch position</param>
    protected virtual void SwitchMergeableBases(MergeableBase otherBase)
    {
        // The local copy is needed because the next call overwrites handledObject.
        MergeableObject myHandledObject = handledObject;


        SetMergeableObject(otherBase.handledObject);

        // Each call updates the receiving slot's save data, its label and its OnOccuped event.
        otherBase.SetMergeableObject(myHandledObject);

        // The switch animation also turns off each object's collider through
        // EnableSelection(false).
        handledObject.AnimateSwitchPosition();
        otherBase.handledObject.AnimateSwitchPosition();
    }

    #region Base settup
    public abstract void Spawn(int order, SpawnType spawnType, MergeableType mergeableType);

    public abstract void Init(Sprite mySprite, SaveGame.MergeBaseData saveData);

    /// <summary>
    /// The label shows the order plus one, so an order-0 object reads "1".
    /// </summary>
    public void SetMergeableObject(MergeableObject newMergeableObject)
    {
        handledObject = newMergeableObject;
        handledObject.baseReference = this;
        orderText.text = "" + (newMergeableObject.Order + 1);

        //Update Save data
        SaveData.hasMergeable = true;
        SaveData.mergeableOrder = newMergeableObject.Order;
        SaveData.mergeableType = newMergeableObject.MergeableType;

        OnOccuped?.Invoke(this);
    }

    /// <summary>
    /// The save fields go back to their defaults. The released object's baseReference is left
    /// untouched.
    /// </summary>
    public void Release()
    {
        //Update local reference
        handledObject = null;
        orderText.text = "";

        //Update SaveData
        SaveData.hasMergeable = false;
        SaveData.mergeableOrder = 0;
        SaveData.mergeableType = MergeableType.Character;

        OnReleased?.Invoke(this);
    }
    #endregion

    #region PROPERTIES
    /// <summary>
    /// The anchor's local offset is added without applying this transform's rotation or scale.
    /// </summary>
    public Vector3 BasePosition
    {
        get
        {
            return transform.position + localBasePosition.transform.localPosition;
        }
    }

    public Transform RightMergePosition
    {
        get
        {
            return localRightMergePosition;
        }
    }

    public Transform LeftMergePosition
    {
        get
        {
            return localLeftMergePosition;
        }
    }

    public SaveGame.MergeBaseData SaveData
    {
        get => saveData; set
        {
            saveData = value;
            // Assigning a record with hasMergeable set respawns the stored object with
            // SpawnType.ByDefault, which is how saved boards are rebuilt.
            if (saveData.hasMergeable)
            {
                Spawn(saveData.mergeableOrder, SpawnType.ByDefault, saveData.mergeableType);
            }
        }
    }
    #endregion

    GameObject ITargetableByMergeObject.gameObject => base.gameObject;
}
