using UnityEngine;
using UnityEngine.UI;

public class NewFloatieUI : MenuScreen
{
    public Animator newFlotiAnimator;

    [SerializeField]
    private Image flotiImage; 

    /// <summary>
    /// Play takes a state name, so this must match an Animator state.
    /// </summary>
    private const string OutAnimationKey = "Out_NewFloti";

    public void SetFloatieSprite(Sprite floti)
    {
        flotiImage.sprite = floti;
    }

    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.NewFloatieUI;
        }
    }

    public void PlayOutAnimation()
    {
        newFlotiAnimator.Play(OutAnimationKey);
    }

    /// <summary>
    /// This is the method called by in the OK button in the floti window UI
    /// </summary>
    public void OnOkButtonClick()
    {
        // Closes without playing the out animation. PlayOutAnimation is called separately.
        MenuController.instance.GoBack(0.1f);
    }

}
