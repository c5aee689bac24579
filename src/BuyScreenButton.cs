/*
 * Lays out and fills one entry of a purchase list. Init places it in a grid or a centered column
 * by its index ii, writes amount, bonus and price from Payments, and turns badges on or off by
 * comparing ii with the ids it is given. When horizontal buttons use the default row width, Init
 * reads the popup's wideScreen flag, so SetPopup must be called first. SetAction then makes a
 * click report the item type that Init stored.
 */
using System;
using UnityEngine;

public class BuyScreenButton : MonoBehaviour
{
    public UILabel additionalBonusLabel;
    public UILabel additionalBonusLabel2;
    public UILabel BonusLabelName;
    public UISprite paymentIcon;
    private PurchaseKind currentItemType;
    public UILabel productLabel;
    public UILabel bonusLabel;
    public UILabel priceLabel;
    public GameObject dialogBlue;
    public GameObject dialogAdditional;
    public GameObject dialogRed;
    public bool simplePrices;
    internal bool isPopular;
    /// <summary>
    /// Init only ever sets isPopular and isLast to true; it never clears them.
    /// </summary>
    internal bool isLast;
    public int horizontalWidth = 260;
    public int horizontalHeight = 290;
    private BuyScreenNew buyScreenPopup;
    private void CheckObjects()
    {
    }

    public void Init(PurchaseKind itemType, int ii, float lowestRatio, int total, bool horizontalButtons = false, int popularId = 2, int additionalBadgeId = -1, int horizontalButtonsCountPerRow = 0, int additionalBonus2Id = -1)
    {
        this.CheckObjects();
        this.currentItemType = itemType;
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            // The entry starts fully transparent on whichever of UIPanel or UIWidget it has.
            panel.alpha = 0f;
        }
        UIWidget widget = base.gameObject.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = 0f;
        }
        if (horizontalButtons)
        {
            int countPerRow = horizontalButtonsCountPerRow;
            // A count of 0 means choose by screen width: 3 per row on wide screens, 2 otherwise.
            if (countPerRow == 0)
            {
                if (this.buyScreenPopup.wideScreen)
                {
                    countPerRow = 3;
                }
                else
                {
                    countPerRow = 2;
                }
            }
            // Example with 3 per row: ii 4 is column 1, row 1, giving (260, -290).
            base.transform.localPosition = new Vector3(ii % countPerRow * this.horizontalWidth, -(ii / countPerRow * this.horizontalHeight), 0f);
        }
        else
        {
            // Centers the column on y 0 with 90 units per entry. Example: total 5 puts ii 0 at
            // 180, ii 2 at 0 and ii 4 at -180.
            base.transform.localPosition = new Vector3(0f, -(ii - (total - 1f) / 2f) * 90f, 0f);
        }
        int itemBaseValue = Payments.GetItemBaseValue(this.currentItemType);
        int itemBonusValue = Payments.GetItemBonusValue(this.currentItemType);
        float itemPriceFloat = Payments.GetItemPriceFloat(this.currentItemType);
        string itemPrice = Payments.GetItemPrice(this.currentItemType);
        // An empty store price string falls back to the plain float price.
        if (itemPrice == string.Empty)
        {
            itemPrice = itemPriceFloat.ToString();
        }
        if (this.simplePrices)
        {
            // Simple prices show one total amount, and the bonus as a whole percent of the base.
            // Example: base 100 and bonus 25 show 125 and pass 25 to the BonusFree text.
            this.productLabel.text = (itemBaseValue + itemBonusValue).ToString();
            if (itemBonusValue > 0)
            {
                NGUITools.SetActive(this.bonusLabel.gameObject, true);
                this.bonusLabel.text = string.Format(Localization.Get("BonusFree"), (int)((float)itemBonusValue / itemBaseValue * 100f));
            }
            else
            {
                NGUITools.SetActive(this.bonusLabel.gameObject, false);
            }
        }
        else if (itemBonusValue > 0)
        {
            // Otherwise base and bonus go on separate labels, each with the ruby tag.
            NGUITools.SetActive(this.bonusLabel.gameObject, true);
            this.productLabel.text = itemBaseValue + " [ruby]";
            if (horizontalButtons)
            {
                // The horizontal layout uses the smaller ruby tag for the bonus line.
                this.bonusLabel.text = "+" + itemBonusValue + " [rubysmall]";
            }
            else
            {
                this.bonusLabel.text = "+" + itemBonusValue + " [ruby]";
            }
        }
        else
        {
            NGUITools.SetActive(this.bonusLabel.gameObject, false);
            this.productLabel.text = itemBaseValue + " [ruby]";
        }
        print("godl ? " + itemBaseValue);
        this.priceLabel.text = itemPrice;
        string partnerCurrencyIcon = Payments.GetPartnerCurrencyIcon();
        SdUtils.SetSpriteName(this.paymentIcon.gameObject, partnerCurrencyIcon);
        // In simple mode only additionalBonusLabel follows the no-ads flag. Otherwise it trades
        // places with BonusLabelName, and both labels must be set for either to change.
        bool showNoAds = GlobalSetup.ShowNoAds(this.currentItemType);
        if (this.simplePrices)
        {
            if (this.additionalBonusLabel != null)
            {
                if (showNoAds)
                {
                    NGUITools.SetActive(this.additionalBonusLabel.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(this.additionalBonusLabel.gameObject, false);
                }
            }
        }
        else if (this.additionalBonusLabel != null && this.BonusLabelName != null)
        {
            if (showNoAds)
            {
                NGUITools.SetActive(this.additionalBonusLabel.gameObject, true);
                NGUITools.SetActive(this.BonusLabelName.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(this.additionalBonusLabel.gameObject, false);
                NGUITools.SetActive(this.BonusLabelName.gameObject, true);
            }
        }
        // Each badge is chosen by comparing its id with ii. The -1 defaults match no index from 0
        // up, and popularId defaults to the third entry.
        bool isAdditionalBonus2Entry = additionalBonus2Id == ii;
        bool isPopularEntry = popularId == ii;
        bool isAdditionalBadgeEntry = additionalBadgeId == ii;
        bool isLastEntry = total - 1 == ii;
        if (this.additionalBonusLabel2 != null)
        {
            if (isAdditionalBonus2Entry)
            {
                NGUITools.SetActive(this.additionalBonusLabel2.gameObject, true);
                // The second bonus badge also marks the entry as popular.
                this.isPopular = true;
            }
            else
            {
                NGUITools.SetActive(this.additionalBonusLabel2.gameObject, false);
            }
        }
        if (isPopularEntry)
        {
            // dialogBlue and dialogRed are toggled without a null check, unlike the other badges,
            // so both must be assigned.
            NGUITools.SetActive(this.dialogBlue, true);
            this.isPopular = true;
        }
        else
        {
            NGUITools.SetActive(this.dialogBlue, false);
        }
        if (this.dialogAdditional != null)
        {
            if (isAdditionalBadgeEntry)
            {
                NGUITools.SetActive(this.dialogAdditional, true);
            }
            else
            {
                NGUITools.SetActive(this.dialogAdditional, false);
            }
        }
        if (isLastEntry)
        {
            this.isLast = true;
            NGUITools.SetActive(this.dialogRed, true);
            return;
        }
        NGUITools.SetActive(this.dialogRed, false);
    }

    public void SetAction(Action<PurchaseKind> action)
    {
        // Replaces any earlier click handler. currentItemType is read at click time, so a later
        // Init changes what is reported.
        EventDelegate.Set(base.gameObject.GetComponent<UIButton>().onClick, delegate
        {
            action(this.currentItemType);
        });
    }

    public void SetPopup(BuyScreenNew buyScreenNew)
    {
        this.buyScreenPopup = buyScreenNew;
    }
}
