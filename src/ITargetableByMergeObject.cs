using UnityEngine;

/// <summary>
/// Something a dragged mergeable can be dropped on: a base or the recycle bin.
/// </summary>
public interface ITargetableByMergeObject
{
    void SetTargeted(bool isTargeted);
    void TryMerge(MergeableObject mergeActor);
    bool IsTargetable { get; }
    GameObject gameObject { get; }
}
