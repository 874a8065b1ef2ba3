/*
 * Fills the Pingudex buttons for one category from PingusManager's list. The title reads "???"
 * unless at least one penguin in the category is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PingudexSlotUI : MonoBehaviour
{
    [SerializeField]
    private PingudexPinguButton[] penguinButtons;

    private PenguinCategory myCategory;
    private List<PenguinSO> myPenguinsByCategory;
    private int             maxUnlockedPenguin;

    [SerializeField] private Text categoryText;
    public void SetCategory(PenguinCategory category, int maxUnlockedPenguin)
    {
        myCategory            = category;
        this.maxUnlockedPenguin = maxUnlockedPenguin;

        myPenguinsByCategory = Singleton<PingusManager>.Instance.GetPenguinListByCategory(category);
        // Reset on every call and replaced inside the loop. With a max unlocked order of 3 and
        // orders 4, 5 and 6, the title stays "???".
        categoryText.text = "???";
        for (int i = 0; i < myPenguinsByCategory.Count; i++)
        {
            if (myPenguinsByCategory[i].order <= maxUnlockedPenguin)
            {
                categoryText.text = myCategory.ToString();
            }
            // Needs at least as many buttons as the category has penguins, or the indexing throws.
            penguinButtons[i].SetPenguin(myPenguinsByCategory[i], maxUnlockedPenguin);
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
    }
    
    
}
