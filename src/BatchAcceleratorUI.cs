/*
 * Records that the accelerate-hand tutorial was seen, then opens the accelerator screen.
 */
using DG.Tweening;
using UnityEngine;

public class BatchAcceleratorUI : MonoBehaviour
{
    public void ShowAcceleratorPopUp()
    {
        SaveManager.Instance.SaveAccelerateHandTutorial(true);
        MenuController.instance.ShowScreen(MenuScreenId.AcceleratorUI, 0.1f);
    }
}
