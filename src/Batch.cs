/*
 * Tracks the penguin batches handed out during play: batch and key-batch indexes, the batch timer,
 * the size of the next batch, and the BatchObject entries now on offer.
 * GenerateNewBatch(PinguTable, BatchData) drives the progression. It clears the list, may roll the
 * scooter collectible and counts the batch. It then cycles the ad counter and lets CheckKeyBatch
 * advance the time and the quantity. Last, it asks BatchData for penguin orders and wraps each one
 * in a PenguinBatchObject. Every key-batch method indexes batchData.keyBatches with
 * currentKeyBatch, so that index must stay inside the list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Batch
{
    /// <summary>
    /// Counts generated batches; CheckKeyBatch compares it against the current key batch's keyBatch
    /// threshold.
    /// </summary>
    public int currentBatch;
    public int currentKeyBatch;
    /// <summary>
    /// Once true, SetCollectibleProbabilityInScooter stops rolling, so it stays true until other
    /// code clears it.
    /// </summary>
    public bool spawnCollectibleInScooter;
    public int currentAdsToAccelerate;
    
    public float batchTime = 5;
    public float maxBatchTime = 5;
    /// <summary>
    /// A float, so fractional increments build up; it is rounded up when a batch is built.
    /// </summary>
    public float currentBatchQuantity = 5;
    public float batchIncrease = 0.4f;

    [SerializeField] private float internalBatchCounter;
    
    [SerializeField] private int internalBatchIncreaseOrder;
    
    public List<BatchObject> BatchData = new List<BatchObject>();
    
    //Un key batch conlleva a un añadido de tiempo para un nuevo batch
    public float addedBatchTime = 5;
  
    /// <summary>
    /// Field initializers run before this body, so only batchTime and maxBatchTime drop to 0.
    /// currentBatchQuantity, batchIncrease and addedBatchTime keep 5, 0.4 and 5.
    /// </summary>
    public Batch()
    {
        currentBatch = 0;
        this.batchTime = 0;
        this.maxBatchTime = 0;
    }

    public bool IsEmpty()
    {
        if(BatchData.Count > 0)
        {
            return false;
        }
        else
            return true;
        
    }

    public List<BatchKey.PenguinInKeyBatch> GetPenguinProbabilities(BatchData batchData)
    {
        return batchData.keyBatches[this.currentKeyBatch].penguinProbabilities;
    }
    
    
    
    public int GetKeyBatchCost(BatchData batchData)
    {
        return batchData.keyBatches[currentKeyBatch].accelerationCost;
    }

    /// <summary>
    /// True only when currentKeyBatch is the last index of keyBatches. CheckKeyBatch then stops
    /// advancing and only grows the timer, up to that key batch's maxTime.
    /// </summary>
    public bool IsLastBatch(BatchData batchData)
    {
        if (currentKeyBatch != batchData.keyBatches.Count - 1)
            return false;
        return true;
    }

    public void ResetTimer(BatchData batchData)
    {
        this.maxBatchTime = batchData.keyBatches[this.currentKeyBatch].initialTime;
        this.batchTime = maxBatchTime;
    }
    
    public void ReduceAccelerateAds()
    {
        this.currentAdsToAccelerate--;
        // Clamped at 0, because GenerateNewBatch treats 0 as the signal to start its refill cycle.
        if (this.currentAdsToAccelerate < 0)
            this.currentAdsToAccelerate = 0;
    }
    
    public void SetCollectibleProbabilityInScooter(BatchData batchData)
    {
        if (spawnCollectibleInScooter)
            return;

        // A float Random.Range includes both ends, so a probability of 30 succeeds for any draw
        // from 0 to 30.
        spawnCollectibleInScooter = Random.Range(0f, 100) <= batchData.probabilityToSpawnCollectible;

    }
    
    public void GenerateNewBatch()
    {
        this.BatchData?.Clear();
        
        // The loop runs up to the rounded-up quantity: 5.4 gives i from 0 to 5, six objects. These
        // objects carry no penguin order.
        for (int i = 0; i < currentBatchQuantity; i++)
        {
            PenguinBatchObject newPenguinBatchObject = new PenguinBatchObject();
            newPenguinBatchObject.SetID(i);
            this.BatchData.Add(newPenguinBatchObject);
        }
    }
    
    
    
    public void GenerateNewBatch(PinguTable pinguTable, BatchData batchData)
    {
        this.BatchData?.Clear();

        SetCollectibleProbabilityInScooter(batchData);
        
        // Counted before CheckKeyBatch so the threshold test includes this batch. With keyBatch
        // 10, the tenth call moves to the next key batch.
        currentBatch++;
        internalBatchCounter++;
        
        // A counter at 0 becomes -1 for one batch, and the batch after that refills it to
        // maximumAdsToAccelerate. With a maximum of 3 and the counter spent, the next two batches
        // give -1, then 3. Positive values are left alone.
        if (currentAdsToAccelerate == 0)
            currentAdsToAccelerate--;
        else if (currentAdsToAccelerate < 0)
            currentAdsToAccelerate = batchData.maximumAdsToAccelerate;

        CheckKeyBatch(batchData);
        
        // The quantity is rounded up, so 5.8 asks for 6 penguins. The length of the returned list,
        // not the quantity, decides how many objects are added, and each id is its index.
        var batchConfiguration = batchData.GetBatchPenguins(Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.MaxGridPenguinsValue,
            Mathf.CeilToInt(currentBatchQuantity),
            Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.MaxUnlockedPenguinOrder);
            
        for (int i = 0; i < batchConfiguration.Count; i++)
            {
                PenguinBatchObject newPenguinBatchObject = new PenguinBatchObject();
                newPenguinBatchObject.SetID(i);
                newPenguinBatchObject.SetPenguinOrder(batchConfiguration[i]);
                this.BatchData.Add(newPenguinBatchObject);
        }
    }

    private void CheckKeyBatch(BatchData batchData)
    {
        if (IsLastBatch(batchData))
        {
            maxBatchTime += addedBatchTime;
            if (maxBatchTime > batchData.keyBatches[currentKeyBatch].maxTime)
                maxBatchTime = batchData.keyBatches[currentKeyBatch].maxTime;

            batchTime = maxBatchTime;
            // With integer components Random.Range excludes its upper bound, so the +1 makes y
            // itself possible.
            currentBatchQuantity = UnityEngine.Random.Range(batchData.keyBatches[currentKeyBatch].minMaxPenguinsPerBatch.x, batchData.keyBatches[currentKeyBatch].minMaxPenguinsPerBatch.y + 1);
        }
        else
        {
            // When the threshold is reached, the internal counters reset and the timer, increments
            // and size come from the next key batch.
            if (currentBatch >= batchData.keyBatches[currentKeyBatch].keyBatch)
            {
                internalBatchCounter = 0;
                internalBatchIncreaseOrder = 0;
                
                currentKeyBatch++;

                // Keeps the index on the last key batch, so later calls take the IsLastBatch
                // branch.
                if (currentKeyBatch >= batchData.keyBatches.Count - 1)
                {
                    currentKeyBatch = batchData.keyBatches.Count - 1;
                }

                this.maxBatchTime = batchData.keyBatches[currentKeyBatch].initialTime;
                
                this.addedBatchTime = batchData.keyBatches[currentKeyBatch].timeIncrease;
                
                this.currentBatchQuantity = batchData.keyBatches[currentKeyBatch].penguinsPerBatch;
                this.batchIncrease = batchData.keyBatches[currentKeyBatch].penguinIncrease;
                this.batchTime = maxBatchTime;
            }
            else
            {
                // Below the threshold, each batch adds addedBatchTime to the timer and
                // batchIncrease to the size. For example, 5 with 0.4 becomes 5.4, 5.8 and 6.2,
                // which are built as 6, 6 and 7 penguins.
                this.maxBatchTime += addedBatchTime;
                this.batchTime = maxBatchTime;
                this.currentBatchQuantity += batchIncrease;
            }
        }
       
    }
    
    public void RemoveBatchObject(BatchObject batchObjectToRemove)
    {
        this.BatchData.Remove(batchObjectToRemove);
    }

    public void RemoveBatchObjectByID(int id)
    {
        // Only the first entry with a matching id is removed.
        this.BatchData.Remove(BatchData.Find(x => x.id == id));
    }
}
