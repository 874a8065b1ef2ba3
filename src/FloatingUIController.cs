/*
 * Keeps a registry of the floating buttons on screen, keyed by id, with at most one button per id.
 * Awake sets the static Instance and the dictionary, so other scripts must not use it before that.
 * CreateFloatingButton spawns a button from the named pool, places it under the shared container,
 * initializes it and registers it. RemoveFloatingButton starts the button's disappear animation
 * and unregisters it at once, while the button returns itself to the pool later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FloatingUIController : MonoBehaviour
{
    public static FloatingUIController Instance;
    [SerializeField]
    private Transform floatingContent;
    private Dictionary<FloatingButtonId, FloatingUIButton> activedUIButtons;

    private void Awake()
    {
        Instance = this;
        activedUIButtons = new Dictionary<FloatingButtonId, FloatingUIButton>();
    }

    public FloatingUIButton CreateFloatingButton(FloatingButtonId buttonId, string poolkey, Action<FloatingButtonId> onClickCallback = null)
    {
        // A duplicate id logs an error and returns null, so callers must check the result before
        // using it.
        if (activedUIButtons.ContainsKey(buttonId))
        {
            Debug.LogError("Create Button with id: " + buttonId + ", is already showed in floating ui");
            return null;
        }
        GameObject buttonObj = PoolManager.Instance.GetPrefabPool(poolkey).Spawn();
        buttonObj.transform.SetParent(this.floatingContent);

        FloatingUIButton newButton = buttonObj.GetComponent<FloatingUIButton>();
        newButton.Init(buttonId, onClickCallback);
        activedUIButtons.Add(buttonId, newButton);

        return newButton;
    }

    public void RemoveFloatingButton(FloatingButtonId buttonId)
    {
        if (activedUIButtons.ContainsKey(buttonId))
        {
            activedUIButtons[buttonId].AnimateDisappear();
            // The entry is dropped while the animation is still running, so the id can be used for
            // a new button right away.
            activedUIButtons.Remove(buttonId);
        }
        else
        {
            Debug.LogError("Remove button with id: " + buttonId + ", but is not showed in floating ui");
        }
    }

    public bool IsFloatingButtonActived(FloatingButtonId buttonId)
    {
        return activedUIButtons.ContainsKey(buttonId);
    }

    public FloatingUIButton GetFloatingButtonById(FloatingButtonId buttonId)
    {
        // The dictionary indexer throws KeyNotFoundException for an id that is not registered, so
        // check IsFloatingButtonActived first.
        return activedUIButtons[buttonId];
    }
}
