/*
 * Shows the preloaded big confirm popup with a header and an optional second button. If the big
 * variant is missing, it falls back to the plain ConfirmPopup. ShowPopup fills the popup through
 * Init before starting its animation. On each show, Init decides whether the second button is
 * visible and what its click does.
 */
using System;
using UnityEngine;

public class BigConfirmPopup : IngamePopup
{
    public UILabel Header;

    public UIButton ConfirmButton;
    public UILabel ConfirmLabel;

    internal Action secondButtonAction;

    /// <summary>
    /// Shows only the header and the close button, because an empty text hides the second button.
    /// </summary>
    public static void ShowPopup(string headerText)
    {
        ShowPopup(headerText, string.Empty, null);
    }

    public static bool PopupExists()
    {
        return PrefabLibrary.PopupExists(typeof(BigConfirmPopup));
    }

    public static void ShowPopup(string headerText, string secondButtonText, Action secondButtonAction)
    {
        if (PopupExists())
        {
            var popup = PrefabLibrary.GetPreloadedPopup(typeof(BigConfirmPopup)) as BigConfirmPopup;
            popup.Init(headerText, secondButtonText, secondButtonAction);
            popup.StartAnimation();
        }
        else
        {
            Debug.LogError("No popup bigconfirmpopup found!");
            // Without the big prefab, the same arguments go to ConfirmPopup, so the caller still
            // gets a dialog.
            ConfirmPopup.ShowPopup(headerText, secondButtonText, secondButtonAction);
        }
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
            CloseButton.transform.localPosition = PrefabLibrary.GetPopup(typeof(BigConfirmPopup), true).CloseButton.transform.localPosition;
            ConfirmLabel.text = secondButtonText;
            this.secondButtonAction = secondButtonAction;
            // The click handler is rebound on every show that has both arguments. It closes
            // through Cancel first, then runs the stored action, which is read from the field at
            // click time.
            EventDelegate.Set(ConfirmButton.onClick, () =>
            {
                Cancel();

                if (this.secondButtonAction != null)
                {
                    this.secondButtonAction();
                }
            });
        }
    }
}
