using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fading tooltip that hides itself whenever any menu screen is shown.
/// </summary>
public class ToolTip : MonoBehaviour
{
    public delegate void ToolTipEvent();

    public event ToolTipEvent OnShowTooltip;
    public event ToolTipEvent OnHideTooltip;
    
    public  bool         IsShowing;
    public  bool         IsAnimating;
    [SerializeField]
    private CanvasGroup  myCanvasGroup;
    void Awake()
    {
        IsAnimating = false;
        IsShowing   = false;
        myCanvasGroup.alpha = 0;
        MenuSystem.OnShowedScreen += OnShowedScreen;
    }

    private void OnDestroy()
    {
        // The event is static, so a destroyed tooltip must leave it.
        MenuSystem.OnShowedScreen -= OnShowedScreen;
    }

    private void OnShowedScreen()
    {
        HideToolTip();
    }

    /// <summary>
    /// Calls made during a fade are dropped, not queued.
    /// </summary>
    public void ShowToolTip(float duration = 0.1f)
    {
        if (IsAnimating)
        {
            return;
        }

        IsAnimating = true;
        IsShowing   = true;
        myCanvasGroup.DOFade(1, duration).OnComplete(OnCompleteShowing);
        OnShowTooltip?.Invoke();
    }

    /// <summary>
    /// IsShowing stays true until the fade out completes. A running fade is stopped, not waited
    /// for, so a hide is never dropped.
    /// </summary>
    public void HideToolTip(float duration = 0.1f)
    {
        if (IsAnimating)
        {
            DOTween.Kill(myCanvasGroup);
        }

        IsAnimating = true;
        myCanvasGroup.DOFade(0, duration).OnComplete(OnCompleteHide);
        OnHideTooltip?.Invoke();
    }

    void OnCompleteShowing()
    {
        IsAnimating = false;
    }

    void OnCompleteHide()
    {
        IsAnimating = false;
        IsShowing   = false;
    }
}
