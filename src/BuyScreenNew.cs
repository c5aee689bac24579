/*
 * Lists the ruby packs offered by the payment service as buttons and starts a purchase when one is
 * pressed. On awake, PreparePayments clones the button template for the chosen packs and sizes the
 * panel. After the opening animation, or on an animButton click, the buttons are hidden and then
 * faded in one after another. When the partner disables real-money purchases, ShowPopup shows a
 * notice with the ruby count instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuyScreenNew : IngamePopup
{
    public BuyScreenButton ButtonPrefab;
    public UISprite MainPanel;

    public List<BuyScreenButton> buyRubyButtonList;

    public int ButtonMaxCount = 20;

    public Action onConvert;

    const float Delay = 0.1f;
    const float AnimTime = 0.3f;
    const UITweener.Method MoveMethod = UITweener.Method.EaseOut;

    public GameObject animButton;
    public bool horizontalButtons;
    public int horizontalButtonsCountPerRow;

    public List<int> availableIndexes;

    public int popularId;
    public int additionalBadgeId;
    public int additionalBonus2Id;

    public static void ShowPopup(Action onClose = null)
    {
        if (PartnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled)
        {
            ConfirmPopup.ShowPopup(
                string.Format(Localization.Get("CompleteMissionsForGold"), Wealth.Get(WealthType.RUBIES)) + " [ruby]",
                onClose);
        }
        else
        {
            // The open window is also kept in GuiBase.paymentWindow; onClose is set after the
            // animation has started.
            GuiBase.paymentWindow = PrefabLibrary.GetPreloadedPopup(typeof(BuyScreenNew)) as BuyScreenNew;
            GuiBase.paymentWindow.StartAnimation();
            GuiBase.paymentWindow.onClose = onClose;
        }
    }

    protected override void ManualAwake()
    {
        PreparePayments();
    }

    public void PreparePayments()
    {
        if (!Payments.PaymentServiceExists())
        {
            Debug.LogError("Payment service is not initialized!");
            ConfirmPopup.ShowPopup("Payment service is not initialized!");
            Close();
            return;
        }

        // Buttons are built only while the list is empty, so each popup instance creates them
        // once.
        if (buyRubyButtonList.Count == 0)
        {
            var priceList = The.paymentService.ListAvailableForSellRubiesPacks();
            var buttonIndex = 0;
            float lowestRatio = float.MaxValue;
            // lowestRatio becomes the smallest value-per-price over all packs and is handed to
            // every button.
            foreach (var purchase in priceList)
            {
                lowestRatio = Math.Min(lowestRatio, (Payments.GetItemValue(purchase) / Payments.GetItemPriceFloat(purchase)));
            }

            int maxCount = Math.Min(ButtonMaxCount, priceList.Length);
            // In horizontal mode at most six buttons are made. In vertical mode every pack is
            // considered, and maxCount is only passed on to the buttons.
            if (horizontalButtons)
                maxCount = Math.Min(6, maxCount);

            // forI is the 1-based position of the pack in priceList. A non-empty availableIndexes
            // lists, in order, the positions that may get a button; packs after the last get none.
            int forI = 0;
            foreach (var purchase in priceList)
            {
                forI++;
                if (!horizontalButtons || buttonIndex < maxCount)
                {
                    // Example: with availableIndexes [2, 4] and five packs, pack 1 is skipped,
                    // pack 2 gets button 0, pack 3 is skipped, pack 4 gets button 1, and pack 5 is
                    // skipped because buttonIndex 2 is past the list.
                    if (availableIndexes != null && availableIndexes.Count > 0)
                        if (buttonIndex >= availableIndexes.Count || availableIndexes[buttonIndex] != forI)
                            continue;

                    var buyButton =
                        NGUITools.AddChild(ButtonPrefab.transform.parent.gameObject,
                                           ButtonPrefab.gameObject).GetComponent<BuyScreenButton>();
                    buyRubyButtonList.Add(buyButton);
                    NGUITools.SetActive(buyButton.gameObject, true);
                    buyButton.SetPopup(this);

                    // Without availableIndexes, the button whose pack has base value 100 becomes
                    // popular, and the last such pack wins. With availableIndexes, popularId keeps
                    // its set value.
                    if (availableIndexes == null || availableIndexes.Count == 0)
                        if (Payments.GetItemBaseValue(purchase) == 100)
                            popularId = buttonIndex;


                    buyButton.Init(purchase, buttonIndex, lowestRatio, maxCount, horizontalButtons, popularId, additionalBadgeId, horizontalButtonsCountPerRow, additionalBonus2Id);
                    buyButton.SetAction(BuyRuby);

                    if (buyButton.isPopular)
                        SetAutoFocusButton(buyButton.gameObject);

                    buttonIndex++;
                }
            }
          
            // Clones sit under the template's parent; the template itself is hidden once they
            // exist.
            NGUITools.SetActive(ButtonPrefab.gameObject, false);

            if (!horizontalButtons)
                MainPanel.height = 200 + buttonIndex * 100;
        }
    }

    protected override void ManualStart()
    {
        foreach (var button in buyRubyButtonList)
        {
            NGUITools.SetActive(button.gameObject, false);
        }

        if (Application.isPlaying || !Application.isEditor)
        {
            UIEventListener.Get(animButton).onClick = (a) =>
            {
                InitButtons();
            };
        }
    }

    protected override void AfterStartAnimation()
    {
        InitButtons();
    }

    private void InitButtons()
    {
        // ManualStart hides all buttons and rebinds animButton. Each button is then shown with
        // tweens staggered by Delay, so the fourth button (i = 3) starts 0.3 s late.
        ManualStart();

        if (Application.isPlaying || !Application.isEditor)
        {
            int i = 0;
            foreach (var button in buyRubyButtonList)
            {
                NGUITools.SetActive(button.gameObject, true);
                if (!horizontalButtons)
                {
                    // Vertical buttons slide from (0, 0, -10) to their current local position.
                    // Every button fades from 0 to 0.95 over AnimTime.
                    var tweenPosition = TweenPosition.Begin(button.gameObject, AnimTime, button.transform.localPosition);
                    tweenPosition.from = new Vector3(0, 0, -10);
                    tweenPosition.method = MoveMethod;
                    tweenPosition.delay = Delay * i;
                }
                var tweenAlpha = TweenAlpha.Begin(button.gameObject, AnimTime, 0.95f);
                tweenAlpha.from = 0;
                tweenAlpha.delay = Delay * i;

                i++;
            }
        }
    }

    void BuyRuby(PurchaseKind type)
    {
        // Both branches start the purchase; the screen closes only when real-money purchases are
        // not disabled.
        if (PartnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled)
        {        
            Payments.Purchase(type);
        }
        else
        {
            Payments.Purchase(type);
            Close();
        }
    }
}
