/*
 * Closes the current menu screen through MenuController.GoBack with a 0.1 second transition when
 * clicked.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
    public void OnClickButton()
    {
        MenuController.instance.GoBack(0.1f);
    }

}
