/*
 * Fills a fixed set of store slots with the penguins of one category and titles the panel with the
 * category's ToString. ReleaseMemory forwards to every slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PenguinStoreCategory : MonoBehaviour
{
    [SerializeField]
    private PenguinStoreSlot[] penguinSlots;
    [SerializeField]
    private Text categoryTitle;

    public void SetCategory(PenguinCategory category, int maxUnlockedPenguin)
    {
        categoryTitle.text = category.ToString();

        List<PenguinSO> penguins = Singleton<PingusManager>.Instance.GetPenguinListByCategory(category);

        for (int i = 0; i < penguinSlots.Length; i++)
        {
            // The category's penguin list must be at least as long as penguinSlots, or the
            // indexing throws.
            penguinSlots[i].SetPenguin(penguins[i], maxUnlockedPenguin);
        }
    }

    public void ReleaseMemory()
    {
        for (int i = 0; i < penguinSlots.Length; i++)
        {
            penguinSlots[i].ReleaseMemory();
        }
    }
}
