using DG.Tweening;
using UnityEngine;

namespace Misc.GUI
{
    /// <summary>
    /// Full screen fader: fades in to cover the screen or out to show it, then turns itself off.
    /// </summary>
    public class GUIFadeManager : Singleton<GUIFadeManager>
    {
        public CanvasGroup fader;

        public void FaderOn(bool fadeIn, float duration)
        {
            DOTween.Kill(fader);
            fader.gameObject.SetActive(true);
            fader.DOFade(fadeIn ? 1 : 0, duration).OnComplete(() => fader.gameObject.SetActive(fadeIn));
        }
    }
}
