/*
 * A draggable board piece driven by Lean Touch selection. While it is selected and draggable,
 * Update moves it after the finger, offset from its slot's position. FixedUpdate raycasts under
 * the finger to find and highlight an ITargetableByMergeObject. On release, OnSelectUp hands the
 * piece to that target's TryMerge. When the piece is not selected, it glides back to its slot, or
 * to a transform set by SetBasePosition. Subclasses supply order, prices, merge rules, selection
 * visuals and despawning.
 */
using Lean.Touch;
using Papae;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(LeanSelectable))]
public abstract class MergeableObject : LeanSelectableBehaviour, ITargetableByMergeObject
{
    [SerializeField] protected LeanSelectable myLeanSelectable;

    /// <summary>
    /// These are the SmoothDamp times for following the finger and for returning to the slot. Below
    /// 0.001 units of distance, FollowBase stops moving the piece.
    /// </summary>
    [SerializeField] private float followFingerSmoothTime = 0.06f;
    [SerializeField] private float followBaseSmoothTime = 0.1f;
    float baseMinDistanceToFollow = 0.001f;

    /// <summary>
    /// This velocity is shared by both kinds of following and is reset on select and deselect so
    /// that motion does not carry over.
    /// </summary>
    Vector3 followVelocity = Vector3.zero;

    public bool isSelected;
    protected LeanFinger fingerSelection;

    public Transform basePositionHandler;
    public MergeableBase baseReference;

    [SerializeField] protected Collider2D collider2d;
    [SerializeField] protected Rigidbody2D rigidbody2d;
    [SerializeField] protected LayerMask mergeLayermask;
    [SerializeField] protected Animator animator;
    [SerializeField] protected SpriteRenderer spriteRenderer;

    /// <summary>
    /// This is the currently highlighted drop target, or null when there is none.
    /// </summary>
    protected ITargetableByMergeObject targetAction;

    #region Interfaces Settup & Abstract Implementations
    public abstract void SetTargeted(bool isTargeted);

    public abstract void TryMerge(MergeableObject mergeActor);
    #endregion
    #region Helpers

    public abstract int Id { get; }
    public abstract int Order { get; }
    public abstract int BuyPrice { get; }
    public abstract int SalePrice { get; }
    public abstract int EntryPayment { get; }
    public abstract bool IsTargetable { get; }
    public abstract bool IsDraggable { get; }
    public abstract MergeableType MergeableType { get; }

    #endregion
    /// <summary>
    /// Clearing baseReference makes FollowBase use positionHandler instead of a slot. MergeableBase
    /// uses this to park pieces at its merge positions.
    /// </summary>
    public virtual void SetBasePosition(Transform positionHandler)
    {
        baseReference = null;
        basePositionHandler = positionHandler;
    }

    /// <summary>
    /// Disabling the collider is how AnimateMerge and AnimateSwitchPosition take the piece out of
    /// interaction during their animations.
    /// </summary>
    public void EnableSelection(bool enabled)
    {
        collider2d.enabled = enabled;
    }

    public abstract bool CanMerge(MergeableObject other);
    protected override void OnSelect(LeanFinger finger)
    {
        // The finger is kept because Update and DetectMergeableAround read its positions on every
        // frame.
        fingerSelection = finger;
        followVelocity = Vector3.zero;
        SetSelected(true);
    }

    protected override void OnSelectUp(LeanFinger finger)
    {
        // The target's highlight is cleared before it acts, so it does not stay lit after a swap
        // or merge.
        if (targetAction != null)
        {
            targetAction.SetTargeted(false);
            targetAction.TryMerge(this);
            targetAction = null;
        }

        if (isSelected)
        {
            myLeanSelectable.Deselect();
        }
    }

    protected override void OnDeselect()
    {
        fingerSelection = null;
        followVelocity = Vector3.zero;
        SetSelected(false);
    }

    /// <summary>
    /// Pieces that are not draggable neither follow the finger nor return to their slot.
    /// </summary>
    protected virtual void Update()
    {
        if (!IsDraggable)
        {
            return;
        }

        if (Selectable.IsSelected)
        {
            // This is the screen-space drag since the touch began. For example, a finger moved 50
            // px right places the piece 50 px right of its slot's screen position.
            Vector2 dragDistance = (fingerSelection.ScreenPosition - fingerSelection.StartScreenPosition);
            FollowFinger(dragDistance);
        }
        else
        {
            FollowBase();
        }
    }

    // Need this to collide with merge actors that are far away
    protected virtual void FixedUpdate()
    {
        if (Selectable.IsSelected && IsDraggable)
        {
            DetectMergeableAround();
        }
    }

    protected virtual void DetectMergeableAround()
    {
        // A ray with zero direction acts as a point test at the finger's world position, limited
        // to mergeLayermask.
        RaycastHit2D mergeable = Physics2D.Raycast(fingerSelection.GetWorldPosition(0), Vector2.zero, Mathf.Infinity, mergeLayermask);
        if (mergeable.collider == null)
        {
            if (targetAction != null)
            {
                targetAction.SetTargeted(false);
                targetAction = null;
            }
            return;
        }

        ITargetableByMergeObject mergeTarget = mergeable.collider.GetComponent<ITargetableByMergeObject>();

        // A hit on something that is not targetable behaves like a miss and clears any highlight.
        if (mergeTarget == null || !mergeTarget.IsTargetable)
        {
            if (targetAction != null)
            {
                targetAction.SetTargeted(false);
                targetAction = null;
            }
            return;
        }

        //If merging with self
        if (baseReference != null && baseReference.gameObject.GetInstanceID() == mergeTarget.gameObject.GetInstanceID())
        {
            if (targetAction != null)
            {
                targetAction.SetTargeted(false);
                targetAction = null;
            }

            return;
        }

        // The highlight changes only when the target changes, not on every physics step.
        if (targetAction == null)
        {
            targetAction = mergeTarget;
            targetAction.SetTargeted(true);
        }
        else
        {
            if (targetAction.gameObject.GetInstanceID() != mergeTarget.gameObject.GetInstanceID())
            {
                targetAction.SetTargeted(false);
                targetAction = mergeTarget;
                targetAction.SetTargeted(true);
            }
        }
    }

    protected virtual void FollowFinger(Vector2 dragScreenDistance)
    {
        Camera camera = LeanTouch.GetCamera(null);
        if (camera != null)
        {
            // The drag offset is added in screen space and converted back to world space, keeping
            // the slot's screen depth. This needs baseReference to be set while the piece is
            // dragged.
            Vector3 screenPosition = camera.WorldToScreenPoint(baseReference.BasePosition);
            screenPosition += (Vector3)dragScreenDistance;

            Vector3 worldPosition = camera.ScreenToWorldPoint(screenPosition);
            transform.position = Vector3.SmoothDamp(transform.position, worldPosition, ref followVelocity, followFingerSmoothTime);
        }
    }

    protected virtual void FollowBase()
    {
        // A slot takes priority over a parked transform. Movement stops within
        // baseMinDistanceToFollow of the goal.
        if (baseReference != null)
        {
            if (Vector3.Distance(transform.position, baseReference.BasePosition) > baseMinDistanceToFollow)
            {
                transform.position = Vector3.SmoothDamp(transform.position, baseReference.BasePosition, ref followVelocity, followBaseSmoothTime);
            }
        }
        else if (basePositionHandler != null)
        {
            if (Vector3.Distance(transform.position, basePositionHandler.transform.position) > baseMinDistanceToFollow)
            {
                transform.position = Vector3.SmoothDamp(transform.position, basePositionHandler.transform.position, ref followVelocity, followBaseSmoothTime);
            }
        }
    }

    protected abstract void SetSelected(bool isSelected);

    #region Animations
    /// <summary>
    /// Selection is disabled before the trigger so the piece cannot be grabbed while it merges.
    /// </summary>
    public void AnimateMerge()
    {
        EnableSelection(false);
        animator.SetTrigger(GlobalData.AnimatorParameters.GetId("merge"));
    }

    public void AnimateSwitchPosition()
    {
        EnableSelection(false);
        animator.SetTrigger(GlobalData.AnimatorParameters.GetId("switch"));
    }
    #endregion

    public abstract void Despawn(DespawnType despawnType);

    GameObject ITargetableByMergeObject.gameObject => base.gameObject;
}
