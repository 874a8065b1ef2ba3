/*
 * Its click handler only writes a debug log line and changes no menu state.
 */
using UnityEngine;

public class CloseAllButton : MonoBehaviour
{
    public void OnClickCloseAllButton()
    {
        Debug.Log("On Clicked close all button");
    }
}
