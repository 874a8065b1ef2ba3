/*
 * Base class for menu screens. It shows and hides them by scaling the transform between zero and
 * one with DOTween, and sets CanvasGroup.interactable, which subclasses read to tell whether the
 * screen is shown. Awake leaves the screen active but at scale zero. Show activates it, scales it
 * up with a small punch and selects defaultUIItem. Hide scales it down and then deactivates it.
 * OnCompleteScaleAnimation tells the two cases apart by scale and then runs the virtual hook and
 * raises the matching event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasGroup))]
public class MenuScreen : MonoBehaviour
{
    public enum TransitionDirection
    {
        Forward,
        Back
    }

    // This UI object will be selected when this menu opens.
    [Tooltip("this item (if not null) will be set as the focused ui item when this menu screen opens")]
    public GameObject defaultUIItem;

    private CanvasGroup canvasGroup;
    public CanvasGroup CanvasGroup
    {
        get
        {
            return canvasGroup;
        }
    }

    protected virtual void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        canvasGroup.alpha = 1;
        // Visibility is handled by scale alone, so alpha stays at 1 and the screen starts
        // invisible at scale zero until Show.
        canvasGroup.transform.localScale = Vector3.zero;
    }

    public virtual void Show(float scaleTime, TransitionDirection direction = TransitionDirection.Forward)
    {
        this.gameObject.SetActive(true);

        // Stops any running hide tween, so it cannot finish later and deactivate the screen that
        // was just shown.
        DOTween.Kill(this.gameObject);

        // With zero time the scale is set at once and the show event fires during this call,
        // before interactable is set to true below.
        if (scaleTime == 0)
        {
            CanvasGroup.transform.localScale = Vector3.one;
            this.OnCompleteScaleAnimation();
        }
        else
        {
            ChangeScale(Vector3.one, scaleTime);
        }

        canvasGroup.interactable = true;
        EventSystem.current.SetSelectedGameObject(defaultUIItem);
    }

    private void ChangeScale(Vector3 newScale, float scaleTime)
    {
        // Targets the GameObject, so the DOTween.Kill in Show and Hide stops a running animation.
        Sequence scaleSequence = DOTween.Sequence().SetTarget(this.gameObject);
        
        // SetUpdate(true) runs the scale tween on unscaled time. OnComplete is attached to the
        // scale tween, not to the whole sequence, so the show or hide event fires before the punch
        // plays.
        scaleSequence.Append(this.CanvasGroup.transform.DOScale(newScale, scaleTime).SetEase(Ease.Linear).OnComplete(OnCompleteScaleAnimation).SetUpdate(true));

        // Add punch animation only if is not closing.
        if (newScale != Vector3.zero)
        {
            scaleSequence.Append(this.CanvasGroup.transform.DOPunchScale(Vector3.one * 0.1f, 0.2f, 10, 1f));
        }
    }

    private void OnCompleteScaleAnimation()
    {
        // A scale of zero or less means a hide has finished, and anything larger means a show has
        // finished.
        if (CanvasGroup.transform.localScale.x <= 0)
        {
            this.gameObject.SetActive(false);

            HandleFinishHideAnimation();

            //Fire event
            if (null != OnFinishHideAnimation)
            {
                OnFinishHideAnimation();
            }
        }
        else
        {
            HandleFinishShowAnimation();

            //Fire Event
            if (null != OnFinishShowAnimation)
            {
                OnFinishShowAnimation();
            }
        }
    }

    public delegate void MenuScreenEvent();
    public event MenuScreenEvent OnFinishShowAnimation;
    public event MenuScreenEvent OnFinishHideAnimation;

    protected virtual void HandleFinishShowAnimation()
    {

    }

    protected virtual void HandleFinishHideAnimation()
    {

    }

    public virtual void Hide(float scaleTime, TransitionDirection direction = TransitionDirection.Back)
    {
        DOTween.Kill(this.gameObject);

        // With zero time the screen is deactivated and the hide event fires during this call.
        if (scaleTime == 0)
        {
            CanvasGroup.transform.localScale = Vector3.zero;
            this.gameObject.SetActive(false);

            OnCompleteScaleAnimation();
        }
        else
        {
            ChangeScale(Vector3.zero, scaleTime);
        }

        // Turned off right away, while the hide animation may still be running.
        canvasGroup.interactable = false;
    }

	/// <summary>
	/// Subclasses override this. The base version logs an error and returns None.
	/// </summary>
	public virtual MenuScreenId ScreenId
	{
		get
		{
			Debug.LogError("ScreenId property not implemented for: " + this.gameObject.name);
			return MenuScreenId.None;
		}
	}
}
