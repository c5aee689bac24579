/*
 * Shows the shared preloaded confirm popup with a header and an optional second button. ShowPopup
 * sets onClose, lets Init configure the buttons, and then starts the animation.
 */
using System;
using UnityEngine;

public class ConfirmPopup : IngamePopup
{
    public UILabel Header;

    public UIButton ConfirmButton;
    public UILabel ConfirmLabel;

    internal Action secondButtonAction;

    public static void ShowPopup(string headerText, Action onClose = null)
    {
        // With an empty second text, only the close button shows.
        ShowPopup(headerText, string.Empty, null, onClose);
    }

    public static void ShowPopup(string headerText, string secondButtonText, Action secondButtonAction, Action onClose = null)
    {
        var popup = PrefabLibrary.GetPreloadedPopup(typeof(ConfirmPopup)) as ConfirmPopup;
        popup.onClose = onClose;
        popup.Init(headerText, secondButtonText, secondButtonAction);
        popup.StartAnimation();
    }

    internal void Init(string headerText, string secondButtonText, Action secondButtonAction)
    {
        Header.text = headerText;

        // The second button appears only when both its text and its action are given. Otherwise it
        // is hidden and the close button is moved to x = 0; a later show with both brings them back.
        if (string.IsNullOrEmpty(secondButtonText) || secondButtonAction == null)
        {
            NGUITools.SetActive(ConfirmButton.gameObject, false);
            CloseButton.transform.localPosition = new Vector2(
                0, CloseButton.transform.localPosition.y);
        }
        else
        {
            NGUITools.SetActive(ConfirmButton.gameObject, true);
            // The close button is given back the position it has on the prefab returned by
            // PrefabLibrary.GetPopup.
            CloseButton.transform.localPosition = PrefabLibrary.GetPopup(typeof(ConfirmPopup), true).CloseButton.transform.localPosition;
            ConfirmLabel.text = secondButtonText;
            this.secondButtonAction = secondButtonAction;
        }
    }

    protected override void ManualStart()
    {
        // This is bound once at start. The handler closes through Cancel, then calls
        // secondButtonAction, which is read at click time so each Init's action is used.
        EventDelegate.Set(ConfirmButton.onClick, () =>
        {
            Cancel();

            if (secondButtonAction != null)
            {
                secondButtonAction();
            }
        });
    }
}
