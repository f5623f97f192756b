/*
 * Holds three callbacks passed to Init and runs the matching one when its button is clicked. An
 * unset callback makes that click do nothing. Cancel just deactivates the object without calling
 * any callback.
 */
using System;
using UnityEngine;

public class Modal_ChallengeExit : MonoBehaviour
{
    private Action onShopClicked;
    private Action onTimeClicked;
    private Action onExitClicked;

    public void Init(Action onShopClicked, Action onTimeClicked, Action onExitClicked)
    {
        this.onShopClicked = onShopClicked;
        this.onTimeClicked = onTimeClicked;
        this.onExitClicked = onExitClicked;
    }

    public void OnShopClicked()
    {
        if (onShopClicked != null)
        {
            onShopClicked();
        }
    }

    public void OnBuyTimeClicked()
    {
        if (onTimeClicked != null)
        {
            onTimeClicked();
        }
    }

    public void OnExitAnywayClicked()
    {
        if (onExitClicked != null)
        {
            onExitClicked();
        }
    }

    public void OnCancelClicked()
    {
        gameObject.SetActive(false);
    }
}
