/*
 * Settings screen with music and sound effect toggles. Show paints both buttons. Each toggle flips
 * the state in AudioController and then repaints its button from the state AudioController
 * reports, so the sprite follows the real audio setting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MenuScreen
{
    public Button musicButton;
    public Button fxButton;

    public Sprite enabledButtonSprite;
    public Sprite disabledButtonSprite;

    public override void Show(float scaleTime, TransitionDirection direction = TransitionDirection.Forward)
    {
        base.Show(scaleTime, direction);
        SetButtonState(true);
        SetButtonState(false);
    }

    public override MenuScreenId ScreenId
    {
        get { return MenuScreenId.SettingsUI; }
    }


    public void ToggleMusic()
    {
        AudioController.instance.ToggleMusic();
        SetButtonState(true);
    }
    
    public void ToggleFX()
    {
        AudioController.instance.ToggleFX();
        SetButtonState(false);
    }

    /// <summary>
    /// true paints the music button, false the effects button.
    /// </summary>
    private void SetButtonState(bool isMusic)
    {
        if (isMusic)
        {
            musicButton.image.sprite = AudioController.instance.IsMusicOn() ? enabledButtonSprite : disabledButtonSprite;    
        }
        else
        {
            fxButton.image.sprite = AudioController.instance.AreFxOn() ? enabledButtonSprite : disabledButtonSprite;
        }
    }
}
