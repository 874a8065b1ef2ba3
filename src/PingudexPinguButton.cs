/*
 * Draws one penguin button in the Pingudex. A penguin whose order is above the highest unlocked
 * order shows the unknown text. Otherwise the sprite loads asynchronously and the image appears in
 * the load callback. A click opens the card screen as a sub-screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PingudexPinguButton : MonoBehaviour
{
    [SerializeField] private Image penguinImage;
    [SerializeField] private Text  unknownPenguinText;

    private PenguinSO myPenguinData;
    public void SetPenguin(PenguinSO penguinData, int maxUnlockedPenguin)
    {
        myPenguinData = penguinData;
        if (maxUnlockedPenguin < penguinData.order)
        {
            unknownPenguinText.enabled = true;
            penguinImage.enabled = false;
        }
        else
        {
            // The image stays hidden and the unknown text stays visible until this callback runs.
            penguinData.SpriteReference.LoadAsset<Sprite>().Completed += (obj =>
            {
                penguinImage.sprite = obj.Result;
                unknownPenguinText.enabled = false;
                penguinImage.enabled       = true;
            });
        }
        
    }

    public void OnClick()
    {
        MenuController.instance.ShowSubScreen(MenuScreenId.PiguCardUI, 0.5f);
    }
}
