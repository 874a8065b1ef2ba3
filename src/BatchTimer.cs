/*
 * Shows the countdown to the next batch and its accelerate button. Awake subscribes only to
 * DataLoaded; once data is loaded it subscribes to the other BatchController events and replays
 * the empty-batch state if needed. From then on those events drive the animators, the timer text
 * and the tutorial hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatchTimer : MonoBehaviour
{
    public GameObject timerHolder;
    public Text timerText;
    public GameObject accelerateButtonImage;
    public Button accelerateButton;
    public Animator batchAnimator;
    public Animator timerAnimator;
    public GameObject tutorialHand;

    private BatchController batchController;

    private const string endAnimationKey = "Out_BatchTimer";
    private const string reduceTimerAnimationKey = "OnClick_TimeFrame";
    private const string startAnimationKey = "Start_BatchTimer";

    private void Awake()
    {
        // BatchController.instance must already be set here, so BatchController's Awake has to run
        // first.
        batchController = BatchController.instance;
        batchController.DataLoaded += OnBatchDataLoaded;
    }

    private void OnBatchDataLoaded()
    {
        batchController = BatchController.instance;
        batchController.BatchArrived += OnBatchArrived;
        batchController.BatchEmpty += OnBatchEmpty;
        batchController.BatchTimerUpdate += OnBatchTimerUpdated;
        batchController.ReducedTimer += OnReducedTimer;
        batchAnimator.enabled = false;
        

        if (batchController.CurrentBatch.IsEmpty())
        {
            OnBatchEmpty();
        }

    }

    private void OnBatchArrived()
    {
        batchAnimator.Play(endAnimationKey);
    }

    private void OnBatchEmpty()
    {
        
        if (!timerHolder.activeInHierarchy)
        {
            timerHolder.SetActive(true);
        }

        batchAnimator.enabled = true;
        batchAnimator.Play(startAnimationKey);

        var canAccelerate = batchController.CanAccelerateBatchWithAds();
        if (canAccelerate)
        {
            // The hand shows only while the accelerate popup has never been opened; when
            // acceleration is unavailable, the hand is left as it was.
            if (!SaveManager.Instance.LoadAccelerateHandTutorial())
            {
                tutorialHand.SetActive(true);
            }
            else
            {
                tutorialHand.SetActive(false);
            }
           
        }

        accelerateButtonImage.SetActive(canAccelerate);
        accelerateButton.interactable = canAccelerate;
    }

    private void OnBatchTimerUpdated(float batchTimer)
    {
        var time = System.TimeSpan.FromSeconds(batchTimer);

        // One hour or more adds an hours field: 3725 s shows 01:02:05, while 125 s shows 02:05.
        if (batchTimer >= 3600)
        {
            timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }
        else
        {
            timerText.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        }

    }

    /// <summary>
    /// The animator stays off from the end of the out animation until the next empty batch turns it
    /// on again.
    /// </summary>
    public void OnEndAnimationFinish()
    {
        batchAnimator.enabled = false;
    }

    private void OnReducedTimer()
    {
        timerAnimator.Play(reduceTimerAnimationKey);
        SpawnParticle();
    }

    public void ShowAcceleratorPopUp()
    {
        // The first opening marks the tutorial as seen and hides the hand for good.
        if (!SaveManager.Instance.LoadAccelerateHandTutorial())
        {
            SaveManager.Instance.SaveAccelerateHandTutorial(true);
            tutorialHand.SetActive(false);
        }
        MenuController.instance.ShowScreen(MenuScreenId.AcceleratorUI, 0.1f);


    }

    private void SpawnParticle()
    {
        // Dropping z from a point in the unit sphere keeps x and y within one unit of the object,
        // so the particle lands near it.
        Vector2 randomInsideUnitCircle = (Vector2)(Random.insideUnitSphere) + (Vector2)transform.position;
        PoolManager.Instance.Pools["ReduceTimeParticle"].Spawn(randomInsideUnitCircle, Quaternion.identity);
    }
}
