using System;
using UnityEngine;
using UnityEngine.UI;

public class FloatingUIButton : MonoBehaviour
{
    public FloatingButtonId myId;
    public string pool_key;
    private Action<FloatingButtonId> myCallback;
    [SerializeField]
    private Animator myAnimator;
    [SerializeField]
    private Text counterText;

    /// <summary>
    /// On an id mismatch the error is logged, but the passed id still replaces myId.
    /// </summary>
    public void Init(FloatingButtonId id, Action<FloatingButtonId> callback)
    {
        if(myId != id)
        {
            Debug.LogError("Please, config prefab, id prefab does not match with setted id");
        }
        this.myId = id;
        this.myCallback = callback;
    }

    public void SetCounter(int counter)
    {
        if(counterText == null)
        {
            return;
        }
        // A count of zero or less hides the text instead of showing "0".
        if (counter > 0)
        {
            counterText.text = $"{counter}";
            counterText.enabled = true;
        }
        else
        {
            counterText.enabled = false;
        }
    }

    public void OnClickButton()
    {
        // The callback runs before the despawn animation starts; the id is unregistered with it, so
        // a new count for this id makes a new button.
        myCallback?.Invoke(this.myId);

       FloatingUIController.Instance.RemoveFloatingButton(this.myId);
    }

    public void AnimateDisappear()
    {
        myAnimator.SetTrigger("despawn");
    }

    /// <summary>
    /// Unregisters the id while it still stands for this button, and returns the object to its
    /// pool. pool_key must be set on the prefab because Init never sets it.
    /// </summary>
    public void OnFinishDisappear()
    {
        if (FloatingUIController.Instance.IsFloatingButtonActived(this.myId) && FloatingUIController.Instance.GetFloatingButtonById(this.myId) == this)
        {
            FloatingUIController.Instance.RemoveFloatingButton(this.myId);
        }
        PoolManager.Instance.GetPrefabPool(pool_key).Despawn(this.gameObject);
    }
}
