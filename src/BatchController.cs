/*
 * Keeps the current batch and the countdown that refills it. When the world finishes loading,
 * Initialize reads the saved batch, takes offline time off an empty batch's timer and starts the
 * BatchCountDownTimer coroutine; DataLoaded then tells listeners they can subscribe to the other
 * events. The coroutine counts currentSpawnTime down and copies it into currentBatch.batchTime, so
 * a save keeps the remaining time. At zero it generates and saves a new batch. Removing objects,
 * taps, acceleration and app resume all change the same field the coroutine reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatchController : MonoBehaviour
{
    public static BatchController instance;
    private float currentSpawnTime = 8.5f;

    public Batch CurrentBatch { get { return currentBatch; } }

    public float CurrentSpawnTime { get { return currentSpawnTime; } }

    public event OnBatchArrived BatchArrived;

    public event OnBatchTimerUpdate BatchTimerUpdate;

    public event OnEmptyBatch BatchEmpty;

    public event OnReducedTimer ReducedTimer;

    public event OnDataLoaded DataLoaded;

    public delegate void OnBatchArrived();

    public delegate void OnBatchTimerUpdate(float batchTimer);

    public delegate void OnEmptyBatch();

    public delegate void OnReducedTimer();

    public delegate void OnDataLoaded();

    private Batch currentBatch;

    public BatchData batchData;

    private PinguTable randomPinguTable;

    private bool isDataLoaded = false;

    private void Awake()
    {
        instance = this;
        // Nothing loads until the world has finished loading, and isDataLoaded stays false until
        // then; OnApplicationPause checks it.
        GameDataManager.OnEndLoadingWorld += Initialize;
    }

    private void Initialize()
    {
        currentBatch = SaveManager.Instance.LoadCurrentBatch();
        randomPinguTable = SaveManager.Instance.LoadPinguTable();
        isDataLoaded = true;
        float timeElapsedSeconds = OfflineTimeManager.instance.GetSecondsOffline();
        CheckForTimerReset(timeElapsedSeconds);
        if (currentBatch.IsEmpty())
        {
            if (currentBatch.currentBatch == 0)
            {
                currentSpawnTime = currentBatch.batchTime;
                StartCoroutine("BatchCountDownTimer");
                DataLoaded?.Invoke();
                return;
            }
            // Offline seconds come off the saved time and the result is clamped at zero. With 120
            // saved and 200 offline the timer becomes 0, so the coroutine skips its loop and
            // generates a new batch at once.
            var remainingTime = currentBatch.batchTime - OfflineTimeManager.instance.GetSecondsOffline();
            currentSpawnTime = remainingTime < 0 ? 0 : remainingTime;
            CheckForTimerReset(remainingTime);
            currentBatch.batchTime = currentSpawnTime;
            StartCoroutine("BatchCountDownTimer");
        }
        else
        {
            // A batch that still holds objects only stores its time; its countdown starts when
            // RemoveBatch empties it.
            currentSpawnTime = currentBatch.batchTime;
        }
        DataLoaded?.Invoke();
    }

    public void RemoveBatch(BatchObject batchObject)
    {
        if (currentBatch.IsEmpty()) return;


        currentBatch.RemoveBatchObject(batchObject);
        SaveManager.Instance.SaveCurrentBatch(currentBatch);

        if (currentBatch.IsEmpty())
        {
            // Stopping first keeps one countdown running, since a second StartCoroutine by name
            // would run beside the first.
            StopCoroutine("BatchCountDownTimer");
            StartCoroutine("BatchCountDownTimer");
            BatchEmpty?.Invoke();
            MissionsManager.instance.UpdateMissions(GlobalData.MissionsType.CollectBatch);
        }
    }

    IEnumerator BatchCountDownTimer()
    {
        while (currentSpawnTime > 0)
        {
            // Ticks are 0.1 s of scaled time, so the value can end slightly below zero; the loop
            // exits on the first value that is not positive.
            yield return new WaitForSeconds(0.1f);
            currentSpawnTime -= 0.1f;
            currentBatch.batchTime = currentSpawnTime;
            BatchTimerUpdate?.Invoke(currentSpawnTime);
        }
        SaveManager.Instance.SaveHasAccelerateMotorScooter(false);
        currentBatch.GenerateNewBatch(randomPinguTable, batchData);
        SaveManager.Instance.SaveCurrentBatch(currentBatch);
        // currentSpawnTime now holds the new batch's full time, which is only counted down after
        // that batch is emptied.
        currentSpawnTime = currentBatch.batchTime;
        BatchArrived?.Invoke();
    }

    public int GetAccelerationCost()
    {
        return currentBatch.GetKeyBatchCost(batchData);

    }

    public void ReduceBatchTimer()
    {
        if (currentSpawnTime <= 0)
            return;

        // One tap removes a whole second; from 0.5 this leaves -0.5, and the coroutine ends at its
        // next tick.
        currentSpawnTime--;
        currentBatch.batchTime--;
        BatchTimerUpdate?.Invoke(currentSpawnTime);
        ReducedTimer?.Invoke();
    }


    public int AccelerateBatchTimer()
    {
        // The value is truncated for reporting, so 42.7 seconds left returns 42. Zeroing the timer
        // lets the running coroutine finish on its next tick.
        int secondsAccelerated = (int)currentSpawnTime;
        // This saved flag is cleared again when the coroutine generates the next batch.
        SaveManager.Instance.SaveHasAccelerateMotorScooter(true);
        currentSpawnTime = 0;
        currentBatch.batchTime = 0;
        BatchTimerUpdate?.Invoke(currentSpawnTime);
        MissionsManager.instance.UpdateMissions(GlobalData.MissionsType.AccelerateBatch);
        return secondsAccelerated;

    }

    public void GetRandomCollectibleInBatch()
    {
        CollectiblesController.instance.UnlockRandomCollectible();
        currentBatch.spawnCollectibleInScooter = false;
    }

    private void OnApplicationQuit()
    {

    }

    public bool CanAccelerateBatchWithAds()
    {
        // Acceleration with ads opens once the batch counter reaches the asset's threshold, which
        // is 10 by default.
        return currentBatch.currentBatch >= batchData.batchCanAccelerateWithAds;
    }

    public void AccelerateWithAd()
    {
        // The ad allowance is spent before accelerating; then the current menu screen is closed
        // and the accelerated seconds are sent to analytics.
        CurrentBatch.ReduceAccelerateAds();
        int secondsAccelerated = AccelerateBatchTimer();
        MenuController.instance.GoBack(0.1f);
        Singleton<UnityAnalyticsManager>.Instance.AccelerateBatchEvent(GlobalData.CURRENCY_TYPE.SeeAd, secondsAccelerated);
    }

    public void OnApplicationPause(bool pause)
    {
        if (currentBatch == null || !isDataLoaded)
            return;

        // On resume the offline time is deducted as in Initialize, but the countdown restarts only
        // if it has reached zero; otherwise the running coroutine goes on reading the updated
        // field.
        if (!pause)
        {
            float timeElapsedSeconds = OfflineTimeManager.instance.GetSecondsOffline();
            CheckForTimerReset(timeElapsedSeconds);
            if (currentBatch.IsEmpty())
            {
                var remainingTime = currentBatch.batchTime - OfflineTimeManager.instance.GetSecondsOffline();
                currentSpawnTime = remainingTime < 0 ? 0 : remainingTime;
                CheckForTimerReset(remainingTime);
                currentBatch.batchTime = currentSpawnTime;

                if (currentSpawnTime <= 0)
                {
                    StopCoroutine("BatchCountDownTimer");
                    StartCoroutine("BatchCountDownTimer");
                }
            }
        }
        else
        {
            if (GameDataManager.Instance.CanDeleteSaveGame)
                return;

            SaveManager.Instance.SaveCurrentBatch(currentBatch);
        }
    }

    private void CheckForTimerReset(float offlineTime)
    {
        
    }

}
