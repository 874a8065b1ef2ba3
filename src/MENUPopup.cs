/*
 * Main menu popup with a close action and a hidden save-deletion gesture. Fifteen taps on the
 * delete control, each within 1.5 seconds of the one before, set GameDataManager.CanDeleteSaveGame
 * to true. A coroutine watches the tap count, and every tap moves its deadline forward.
 */
using System.Collections;
using UnityEngine;

public class MENUPopup : MenuScreen
{
    // Start is called before the first frame update
    void Start()
    {
    }

    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.MenuUI;
        }
    }

    public void CloseMENUPopUp()
    {
        MenuController.instance.GoBack(0.1f);
    }


    #region DELETE SAVEGAME LOGIC

    private bool deletingSavegame;
    private int clickedTimes;
    private float lastClickTime = -10;
    private const float waitSeconds = 1.5f;
    private const int clickTimes = 15;

    /// <summary>
    /// The first tap starts the watcher. Later taps only add to the count and extend the time
    /// window.
    /// </summary>
    public void OnClickDeleteSavegame()
    {
        this.clickedTimes++;
        this.lastClickTime = Time.time;

        if(!deletingSavegame)
            StartCoroutine(DeleteSavegameCoroutine());
    }

    IEnumerator DeleteSavegameCoroutine()
    {
        bool canDelete = false;

        this.deletingSavegame = true;
        // The loop ends 1.5 seconds after the latest tap, or when the count reaches 15. For
        // example, tapping once a second reaches 15 in time, but a 2 second pause after the tenth
        // tap ends the loop and resets the count.
        while(Time.time < this.lastClickTime + waitSeconds && !canDelete)
        {
            if(this.clickedTimes >= clickTimes)
            {
                canDelete = true;
            }
            yield return null;
        }

        // Cleared so the next tap starts a fresh sequence from zero.
        this.deletingSavegame = false;
        this.clickedTimes = 0;
        if (canDelete)
        {
            GameDataManager.Instance.CanDeleteSaveGame = true;
            
        }
    }

    private void OnDisable()
    {
        // Closing the menu stops the watcher coroutine, so the tap sequence starts over.
        this.deletingSavegame = false;
        this.clickedTimes = 0;
    }





    #endregion

}
