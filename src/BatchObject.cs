/*
 * Gives every batch entry the same pool-backed lifecycle. OnSpawn takes an instance from the pool
 * named by objectPoolKey. OnSelect shrinks that instance to zero almost instantly, raises
 * FinishScalingDown, and then despawns it into the same pool.
 */
using System;
using DG.Tweening;
using UnityEngine;

public interface IBatchObjectSelectable
{
    void OnSelect(GameObject batchObject);
    GameObject OnSpawn();
}

[System.Serializable]
public class BatchObject : IBatchObjectSelectable
{
    [System.Serializable]
    public enum BatchType
    {
        Penguin,
        Prize,
        Other

    }

    [SerializeField] 
    public int id;
    
    [SerializeField] 
    public BatchType type;
    
    /// <summary>
    /// The shrink tween lasts this many seconds, so the pick-up looks immediate.
    /// </summary>
    private const float timeScaling = 0.001f;

    public event OnFinishScalingDown FinishScalingDown;

    protected string objectPoolKey = "";
    
    public BatchObject( )
    {
    }

    public void SetID(int _id)
    {
        this.id = _id;
    }
    public virtual void OnSelect(GameObject batchObject)
    {
        batchObject.transform.DOScale(Vector3.zero, timeScaling).SetEase(Ease.Linear).OnComplete(() =>
        {
            ScaleFinish(batchObject);
        });
    }

    private void ScaleFinish(GameObject batchObject)
    {
        // Listeners run while the object is still out of the pool, before the despawn.
        this.FinishScalingDown?.Invoke();
        Singleton<PoolManager>.Instance.Pools[objectPoolKey].Despawn(batchObject);
    }

    public virtual GameObject OnSpawn()
    {
        return Singleton<PoolManager>.Instance.Pools[this.objectPoolKey].Spawn();
    }

    public delegate void OnFinishScalingDown();
}
