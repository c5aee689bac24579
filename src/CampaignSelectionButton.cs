/*
 * Drives one campaign button on the selection screen: on each enable it shows the locked or
 * unlocked look, writes the star tally and wires its click to StartCampaign. Starting a campaign
 * disables every button, plays a one-second zoom and spin on the panels, tells the screen to start
 * the campaign and schedules the screen to close. campaignSelectionScreen must be set before a
 * click.
 */
using UnityEngine;
public class CampaignSelectionButton : MonoBehaviour
{
    public GameObject enabledPanel;
    public GameObject enabledSubPanel;
    public GameObject disabledPanel;
    public Campaign campaign;
    internal CampaignSelectionScreen campaignSelectionScreen;
    public UILabel stars;

    private void OnEnable()
    {
        // Without loaded progress, the button shows as locked.
        if (The.progress != null && ProgressLogic.IsCampaignUnlocked(this.campaign))
        {
            NGUITools.SetActive(this.enabledPanel, true);
            NGUITools.SetActive(this.disabledPanel, false);
            UIUtils.SetEnabled(transform, true);
        }
        else
        {
            NGUITools.SetActive(this.enabledPanel, false);
            NGUITools.SetActive(this.disabledPanel, true);
            UIUtils.SetEnabled(transform, false);
        }
        if (this.stars != null)
        {
            // Example: 12 of 45 stars reads as the campaign name, then 12/45 and the star tag.
            this.stars.text = this.campaign + ": " + ProgressLogic.GetStarsInCampaign(this.campaign) + "/" + ProgressLogic.GetMaxStarsInCampaign(this.campaign) + " [star]";
        }
        UIButton button = base.GetComponent<UIButton>();
        if (button != null)
        {
            button.onClick.Clear();
            // Rewired on every enable, with earlier handlers cleared, so StartCampaign is the
            // single click action.
            EventDelegate.Set(button.onClick, new EventDelegate.Callback(this.StartCampaign));
        }
    }

    public void StartCampaign()
    {
        this.Disable();
        this.campaignSelectionScreen.DisableAllButtons();
        if (this.enabledPanel != null)
        {
            // Both panels scale up six times over one second; the inner panel turns the opposite
            // way and twice as far.
            TweenAlpha.Begin(this.enabledPanel, 1f, 0f).method = UITweener.Method.EaseIn;
            TweenScale.Begin(this.enabledPanel, 1f, Vector3.one * 6f).method = UITweener.Method.EaseIn;
            TweenRotation.Begin(this.enabledPanel, 1f, Quaternion.Euler(0f, 0f, 24f)).method = UITweener.Method.EaseIn;
        }
        if (this.enabledSubPanel != null)
        {
            TweenScale.Begin(this.enabledSubPanel, 1f, Vector3.one * 6f).method = UITweener.Method.EaseIn;
            TweenRotation.Begin(this.enabledSubPanel, 1f, Quaternion.Euler(0f, 0f, -48f)).method = UITweener.Method.EaseIn;
        }
        this.campaignSelectionScreen.StartCampaign(this.campaign);
        // The screen is closed through a named timeout rather than here, so the tweens above can
        // run first.
        UIUtils.SetTimeout(new System.Action(CloseCampaignSelectionScreen), 1000, "CloseCampaignSelectionScreen", true, false);
    }

    private void CloseCampaignSelectionScreen()
    {
        this.campaignSelectionScreen.Close();
    }

    public void Disable()
    {
        // Turning off UIButtonScale stops the press scaling while the button is disabled.
        foreach (UIButtonScale buttonScale in base.transform.GetComponents<UIButtonScale>())
        {
            buttonScale.enabled = false;
        }
        UIUtils.SetEnabled(base.transform, false);
    }

    public void CenterCampaignButton()
    {
        // Centering applies only when the button has a UICenterOnClick.
        if (base.gameObject.GetComponent<UICenterOnClick>() != null)
        {
            base.gameObject.GetComponent<UICenterOnClick>().Center(false);
        }
    }
}
