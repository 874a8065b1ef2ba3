/*
 * On click, opens the screen chosen by menuId through MenuController.ShowScreen with a 0.1 second
 * transition.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    public MenuScreenId menuId;

    public void OnButtonClick()
    {
        MenuController.instance.ShowScreen(menuId, 0.1f);
    }


}
