/*
 * One page selector button. It stores its page index, shows a selected or unselected sprite, and
 * reports its index through OnPageSelected when clicked. Initialize sets the index, label,
 * selection and active state together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PageButton : MonoBehaviour
{

    /// <summary>
    /// A public delegate set by the owner. If it is null, clicks do nothing.
    /// </summary>
    public Action<int> OnPageSelected;



    private bool isSelected;

    [SerializeField]
    private int pageIndex;
    [SerializeField]
    private Sprite selectedSprite;
    [SerializeField]
    private Sprite unselectedSprite;
    [SerializeField]
    private Image buttonImage;
    [SerializeField]
    private Text pageIndexText;


    public void Initialize(int pageIndex, bool selected, bool enabled)
    {
        this.pageIndex = pageIndex;

        // The label is optional, and a button without a Text still works.
        if (pageIndexText != null)
            pageIndexText.text = $"{pageIndex}";

        SetSelected(selected);

        // A disabled page button is deactivated, not just greyed out.
        gameObject.SetActive(enabled);
    }

    public void SetSelected(bool selected)
    {
        isSelected = selected;

        if (isSelected)
        {
            this.buttonImage.sprite = selectedSprite;
        }
        else
        {
            this.buttonImage.sprite = unselectedSprite;
        }
    }

    public void OnButtonClick()
    {
        OnPageSelected?.Invoke(this.pageIndex);
    }
}
