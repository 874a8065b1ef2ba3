/*
 * Menu screen with the PiguCardUI id; its only own behavior is logging a line when its show
 * animation finishes.
 */
using UnityEngine;

public class PinguCardUI : MenuScreen
{
    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.PiguCardUI;
        }
    }

    protected override void HandleFinishShowAnimation()
    {
        Debug.Log("FINISH SHOW PINGUCARD ANIMATION");
    }
}
