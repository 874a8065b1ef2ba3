/*
 * Pingudex screen with one PingudexSlotUI per penguin category. It reads the highest unlocked
 * order and the category list at Awake and on each enable, then fills the slots and deactivates
 * the slots that have no category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PingudexUI : MenuScreen
{
    [SerializeField]
    private Text penguinsCounterText;
    [SerializeField]  
    private Text completedPuzzlesCounterText;
    [SerializeField]
    private PingudexSlotUI[] pinguSlots;
    private int maxUnlockedPenguinOrder;
    private List<PenguinCategory> penguinCategories;
    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.PingudexUI;
        }
    }

    protected override void Awake()
    {
        LoadWindowData();
        base.Awake();
    }

    private void OnEnable()
    {
        // Reloaded on each enable, so the view matches the current save data.
        LoadWindowData();
        UpdateUI();
    }

    private void LoadWindowData()
    {
        maxUnlockedPenguinOrder  = Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.MaxUnlockedPenguinOrder;
        penguinCategories = Singleton<PingusManager>.Instance.GetAllPenguinCategories();
    }

    private void UpdateUI()
    {
        for (int i = 0; i < pinguSlots.Length; i++)
        {
            // Slots beyond the number of categories are hidden; categories beyond the number of
            // slots are not shown.
            if (i < penguinCategories.Count)
            {
                pinguSlots[i].SetCategory(penguinCategories[i], maxUnlockedPenguinOrder);
                pinguSlots[i].gameObject.SetActive(true);
            }
            else
            {
                pinguSlots[i].gameObject.SetActive(false);
            }
        }
    }
}
