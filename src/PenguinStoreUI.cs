/*
 * Store screen with one PenguinStoreCategory panel per penguin category. It reads the highest
 * unlocked order and the category list at Awake and on each enable, then fills the panels and
 * hides any extra ones. When the hide animation ends, it releases the sprites held by every panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PenguinStoreUI : MenuScreen
{
    private int currentPage = -1;

    [SerializeField]
    private PenguinStoreCategory[] penguinStoreCategories;

    private List<PenguinCategory> allCategories;
    private int                    maxUnlockedPenguinOrder;

    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.PenguinStoreUI;
        }
    }

    protected override void HandleFinishHideAnimation()
    {
        for (int i = 0; i < penguinStoreCategories.Length; i++)
        {
            penguinStoreCategories[i].ReleaseMemory();
        }
    }

    protected override void Awake()
    {
        // The data is loaded before base.Awake runs.
        LoadWindowData();
        base.Awake();
    }

    private void OnEnable()
    {
        // Reloaded on each enable, so penguins unlocked since the last visit show up.
        LoadWindowData();
        UpdateUI();
    }

    private void LoadWindowData()
    {
        maxUnlockedPenguinOrder = Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.MaxUnlockedPenguinOrder;
        allCategories = Singleton<PingusManager>.Instance.GetAllPenguinCategories();
    }

    private void UpdateUI()
    {
        for (int i = 0; i < penguinStoreCategories.Length; i++)
        {
            // Panels beyond the number of categories are deactivated; categories beyond the number
            // of panels are not shown.
            if (i < allCategories.Count)
            {
                penguinStoreCategories[i].SetCategory(allCategories[i], maxUnlockedPenguinOrder);
                penguinStoreCategories[i].gameObject.SetActive(true);
            }
            else
            {
                penguinStoreCategories[i].gameObject.SetActive(false);
            }
        }
    }
}
