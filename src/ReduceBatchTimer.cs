/*
 * Controls the tap button that shortens the batch countdown in its camera room. Once
 * BatchController has loaded its data, the button shows while the batch is empty. It plays its out
 * animation when a batch arrives or the camera leaves the room. Each tap takes a second off the
 * timer and counts toward the tap tutorial.
 */
using System;
using UnityEngine;

public class ReduceBatchTimer : MonoBehaviour
{
    public GameObject reduceBatchTimerButton;
    public Animator reduceTimerAnimator;
    public GameObject handTutorial;
    public GlobalData.CameraRoomsIndex cameraRoomItBelongs;

    public int maxTutorialTaps = 3;

    private const string endAnimationKey = "Out_Accelerate";
    private const string reduceTimerAnimationKey = "OnClick";
    private const string startAnimationKey = "Start_Accelerate";

    /// <summary>
    /// True only from an empty batch until the next arrival or room exit; taps at other times are
    /// ignored.
    /// </summary>
    bool canReduceTimer;

    void Awake()
    {
        BatchController.instance.DataLoaded += OnBatchControllerDataLoaded;
    }

    void Start()
    {
        CameraMovement.Instance.RoomChanged += OnRoomChange;
    }

    void OnBatchControllerDataLoaded()
    {
        BatchController.instance.BatchArrived += OnBatchArrived;
        BatchController.instance.BatchEmpty += OnBatchEmpty;

        if (BatchController.instance.CurrentBatch.IsEmpty())
        {
            OnBatchEmpty();
        }
        else
        {
            OnBatchArrived();
        }
    }

    private void OnRoomChange(int roomIndex)
    {
        // Leaving the room is handled like a batch arrival, which hides the button; returning with
        // an empty batch shows it again.
        if (roomIndex != (int)cameraRoomItBelongs)
        {
            OnBatchArrived();
            return;
        }

        if (BatchController.instance.CurrentBatch.IsEmpty())
        {
            OnBatchEmpty();
        }
    }

    private void OnBatchArrived()
    {
        reduceTimerAnimator.Play(endAnimationKey);
        canReduceTimer = false;
        handTutorial.SetActive(false);
    }

    private void OnBatchEmpty()
    {
        if (!reduceBatchTimerButton.activeInHierarchy)
        {
            reduceBatchTimerButton.SetActive(true);
        }
        reduceTimerAnimator.enabled = true;
        reduceTimerAnimator.Play(startAnimationKey);
        canReduceTimer = true;
        // The hand shows while fewer than maxTutorialTaps taps are saved; with a limit of 3, it
        // hides after the third tap.
        if (SaveManager.Instance.LoadAccelerateTapTutorial() < maxTutorialTaps)
        {
            handTutorial.SetActive(true);
        }
        else
        {
            handTutorial.SetActive(false);
        }
    }

    public void ReduceTimer()
    {
        if (canReduceTimer)
        {
            SpawnParticle();
            reduceTimerAnimator.Play(reduceTimerAnimationKey);
            BatchController.instance.ReduceBatchTimer();
            // The tap count is saved before it is read back, so the hand hides on the tap that
            // reaches the limit.
            SaveManager.Instance.SaveAccelerateTapTutorial();
            if (SaveManager.Instance.LoadAccelerateTapTutorial() >= maxTutorialTaps)
            {
                handTutorial.SetActive(false);
            }
        }
    }

    public void OnEndAnimationFinished()
    {
        reduceTimerAnimator.enabled = false;
        // The button stays hidden until the next empty batch turns it on again.
        reduceBatchTimerButton.SetActive(false);
    }

    private void SpawnParticle()
    {
        Vector2 randomInsideUnitCircle = (Vector2)(UnityEngine.Random.insideUnitSphere) + (Vector2)gameObject.transform.position;
        PoolManager.Instance.Pools["ReduceTimeParticle"].Spawn(randomInsideUnitCircle, Quaternion.identity);
    }

}
