using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Brings the batch: spawns a penguin for each batch object when a batch arrives or a full batch is loaded,
/// and shows the collectible while the batch carries one.
/// </summary>
public class MotorScooter : MonoBehaviour
{
    public CollectibleInScooter collectibleInScooter;
    public float separation = 1f;

    private List<BatchObject> spawnedBatchObjects = new List<BatchObject>();

    private void Awake()
    {
        BatchController.instance.BatchArrived += () => SpawnBatch(false);
        BatchController.instance.DataLoaded += OnBatchDataLoaded;
        collectibleInScooter.CollectibleTapped += OnCollectibleTapped;
    }

    private void OnBatchDataLoaded()
    {
        if (!BatchController.instance.CurrentBatch.IsEmpty())
        {
            SpawnBatch(true);
        }
        else
        {
            ShowCollectible();
        }
    }

    /// <summary>
    /// A batch that arrives while the data loads is announced twice, so objects already spawned are skipped.
    /// A loaded batch comes back as saved: its pieces were rolled and counted when it arrived (saved batches hold penguins only).
    /// </summary>
    private void SpawnBatch(bool loaded)
    {
        foreach (BatchObject batchObject in BatchController.instance.CurrentBatch.BatchData.Except(spawnedBatchObjects).ToList())
        {
            spawnedBatchObjects.Add(batchObject);
            GameObject batchGameObject = loaded ? PoolManager.Instance.Pools["MotorScooterPingu"].Spawn() : batchObject.OnSpawn();
            batchGameObject.name = "ScooterPingu" + batchObject.id;
            batchGameObject.transform.localScale = Vector3.one;
            batchGameObject.transform.position = transform.position + Vector3.right * separation * batchObject.id;
            batchGameObject.GetComponent<ScooterPingu>().Init(batchObject);
            batchObject.FinishScalingDown += () => BatchController.instance.RemoveBatch(batchObject);
        }
        ShowCollectible();
    }

    private void ShowCollectible()
    {
        collectibleInScooter.gameObject.SetActive(BatchController.instance.CurrentBatch.spawnCollectibleInScooter);
    }

    private void OnCollectibleTapped()
    {
        collectibleInScooter.gameObject.SetActive(false);
    }
}
