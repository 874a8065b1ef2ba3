using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyUI : MonoBehaviour
{
    public Text coinsText;
    public Text gemsText;

    private void Start()
    {
        // The texts are first filled when world loading ends, not in Start.
        GameDataManager.OnEndLoadingWorld += SetTexts;
        CurrencyManager.Instance.GemsChanged += OnGemsChanged;
        CurrencyManager.Instance.CoinsChanged += OnCoinsChanged;
    }

    private void SetTexts()
    {
        coinsText.text = CurrencyManager.Instance.TotalCoins.ToString();
        gemsText.text = CurrencyManager.Instance.Gems.ToString();
    }

    private void OnGemsChanged(int gems, int amount)
    {
        // Gains above 1 scramble into the new value. A change of 1 or less, including spending, is
        // set instantly. With SetSpeedBased the 2 is a speed, not seconds. A running scramble is
        // stopped first, so an older value never ends over a newer one.
        DOTween.Kill(gemsText);
        if (amount > 1)
        {
            gemsText.DOText(gems.ToString(), 2f, false, ScrambleMode.Numerals, "1234567890").SetSpeedBased();
        }
        else
        {
            gemsText.text = gems.ToString();
        }
    }

    private void OnCoinsChanged(int coins, int amount)
    {
        DOTween.Kill(coinsText);
        if (amount > 1)
        {
            coinsText.DOText(coins.ToString(), 2f, false, ScrambleMode.Numerals, "1234567890").SetSpeedBased();
        }
        else
        {
            coinsText.text = coins.ToString();
        }
    }
}
