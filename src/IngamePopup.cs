/*
 * Shows, stacks, animates and closes NGUI popup windows. A static list of popups is shared by all
 * instances: SetCollider moves a popup to its end when shown, and OnDestroy or a destroying close
 * removes it. Showing runs StartAnimation, StartDefaultAnimation, PrepareDepth and
 * PrepareAnimation. A few Update frames later, RealStartAnimation tweens the popup in and
 * re-enables input when the tween ends. SlowHide tweens it out; once that tween finishes it calls
 * onClose, unpauses, runs the popup queue, and deactivates the object or destroys it. The back key
 * reaches only the last shown popup, through CloseLast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IngamePopup : MonoBehaviour {	
	/// <summary>
	/// PrepareDepth adds PopupDepthOffset to this base depth when no popup is shown, so the first
	/// popup's panels gain 790.
	/// </summary>
	private const int PopupStartDepth = 500;
	/// <summary>
	/// With a main panel prefab depth of 0, the first popup ends at 790, so a popup shown over it
	/// gets an index of 790 + 290 = 1080.
	/// </summary>
	private const int PopupDepthOffset = 290;
	public UIButton CloseCross;
	public UIButton CloseButton;
	public GameObject AutoFocusButton;
	private AutoFocusButton autoFocusButtonComponent;
	public bool wideScreen;
	public int minWideScreenWidth;
	/// <summary>
	/// When set, the back key runs this button's click delegates instead of closing the popup.
	/// </summary>
	private UIButton onEscButton;
	/// <summary>
	/// Called only when closing (SlowHide with close true). Cancel clears it first.
	/// </summary>
	internal Action onClose;
	/// <summary>
	/// A persistent popup is deactivated on close but not destroyed, and it stays in the popup
	/// list.
	/// </summary>
	public bool persistent;
	
	/// <summary>
	/// popupShown is true from PrepareDepth until SlowHide starts. popupInHidingProcess is true
	/// from then until the hide tween finishes.
	/// </summary>
	private bool popupShown;
	private bool popupInHidingProcess;
	/// <summary>
	/// A full-screen widget with a BoxCollider at depth 50000, active while a tween runs, so clicks
	/// cannot reach the popup's buttons.
	/// </summary>
	private GameObject disableCollider;
	private UIWidget disableColliderWidget;	
	
	private UIPanel mainUIPanel;
	
	private MainPanel mainPanelForAnimation;
	private SidePanel sidePanelForAnimation;
	
	/// <summary>
	/// Holds the main panel first, then the child panels. ApplyDepth shifts every entry.
	/// </summary>
	internal List<UIPanel> panels = new List<UIPanel>();
	
	internal static List<IngamePopup> popups = new List<IngamePopup>();
	
	internal Progress currentPlayer;
	
	internal IngamePopup parentPopup;
	
	/// <summary>
	/// True while this popup owns the pause and must end it. Unpause can pass ownership to another
	/// shown popup.
	/// </summary>
	private bool wasPausedByPopup;
	
	/// <summary>
	/// Handle returned by GuiSettings.AddPostEffect and handed back to RemovePostEffect when
	/// hiding.
	/// </summary>
	private UnityEngine.Object postEffect;

    internal WindowBackgroundCloser windowBackgroundCloser;

    /// <summary>
    /// Update counts frames after StartDefaultAnimation; with MaxTickCount 4, the show tween starts
    /// on the fourth Update. A value of 0 starts it at once.
    /// </summary>
    private bool tickPassed;
    private bool tickEnabled;
    private int tickCount;
    private int MaxTickCount = 4;
    /// <summary>
    /// Depth index added by the last ApplyDepth, subtracted on the next show so that depths do not
    /// pile up.
    /// </summary>
    private int appliedDepthIndex;
    private static int backKeyFrame = -1;

    protected void Update() {
		// Every shown popup sees the key; only the first in a frame passes it on.
		if (Utils.BackButtonWasPressed() && backKeyFrame != Time.frameCount) {
			backKeyFrame = Time.frameCount;
			CloseLast();
		}
		
		// Subclass per-frame work runs only while the popup is shown.
		if (popupShown) {
			ManualUpdate();
		}

        if (tickEnabled && !tickPassed)
        {
            tickCount++;
            if (tickCount >= MaxTickCount)
            {
                tickPassed = true;
                RealStartAnimation();
            }
        }
    }
	
	/// <summary>
	/// The popup leaves the shared list even when persistent, then the subclass hook runs.
	/// </summary>
	protected void OnDestroy() {
		if(persistent) {
		}
		RemovePopupFromList(this);

		ManualOnDestroy();
	}
	
	/// <summary>
	/// Runs on each StartDefaultAnimation, not on Unity's Awake. It caches the panels, binds both
	/// close controls to Close through EventDelegate.Set, which replaces their onClick lists, then
	/// runs the subclass hooks.
	/// </summary>
	private void AwakeFirst()
    {
        mainUIPanel = GetComponent<UIPanel>();

		mainPanelForAnimation = GetComponentInChildren<MainPanel>();
		sidePanelForAnimation = GetComponentInChildren<SidePanel>();

		if (CloseCross != null) {
			EventDelegate.Set(CloseCross.onClick, Close);
		}
		if (CloseButton != null) {
			EventDelegate.Set(CloseButton.onClick, Close);
		}
		
		ManualAwake();
		ManualStart();
	}
	
	protected virtual void ManualUpdate(){
	}
	
	protected virtual void ManualOnDestroy() {
	}
	
	protected virtual void ManualAwake() {
	}
	
	protected virtual void ManualStart() {
	}
	
	/// <summary>
	/// Does nothing for null or for a popup not in the list.
	/// </summary>
	private void RemovePopupFromList(IngamePopup ingamePopup){
		if(ingamePopup == null){
			return;
		}
		if(popups.Contains(ingamePopup)){
			popups.Remove(ingamePopup);
		}
	}
	
	/// <summary>
	/// Removing and re-adding moves this popup to the end of the list, so the most recently shown
	/// popup is last; GetLastDepth, GetLastVisiblePopup and the tiling order rely on this.
	/// </summary>
	protected void SetCollider() {
		RemovePopupFromList(this);
		if(!popups.Contains(this)) {
			popups.Add(this);
		}
		// The blocking collider is built once, sized to the UI root, and left inactive until
		// DisableButtons.
		if(disableCollider == null) {			
			disableCollider = new GameObject("DisableCollider");
			disableCollider.gameObject.layer = gameObject.layer;
			disableCollider.transform.parent = transform;
			disableCollider.transform.localScale = Vector3.one;	
			disableCollider.transform.localPosition = new Vector3(0, 0, 0);		
			disableColliderWidget = disableCollider.AddComponent<UIWidget>();
			disableColliderWidget.autoResizeBoxCollider = true;
			disableColliderWidget.depth = 50000;
			disableColliderWidget.width = (int)GuiBase.GetUIRootWidth();
			disableColliderWidget.height = (int)GuiBase.GetUIRootHeight();
			disableCollider.SetActive(false);
			disableCollider.AddComponent<BoxCollider>();
			NGUITools.UpdateWidgetCollider(disableCollider);
		}	
		// Rebuilds panels before PrepareDepth fades them and applies depth to them.
		UpdatePanelsAndTextures();
	}
	
	protected void Pause() {
		// Pauses only if the game is not already paused, so a popup opened over an existing pause
		// does not own it.
		if(!GlobalLogic.IsPaused() && !wasPausedByPopup) {
			GlobalLogic.Pause();
			wasPausedByPopup = true;
		} else {
		}
	}

	protected void Unpause() {
		// The owner unpauses only once no popup is shown, so closing one of several keeps play
		// paused; a popup still shown then owns the pause and ends it when it closes.
		if(wasPausedByPopup && GetVisiblePopupCount() == 0) {
			GlobalLogic.Unpause();
			wasPausedByPopup = false;
		} else if(wasPausedByPopup) {
			popups.Find(popup => popup.popupShown).wasPausedByPopup = true;
			wasPausedByPopup = false;
		}
	}
	
	protected void RestoreState() {

	}

	public GameObject GetAnimationObject() {
		if(mainPanelForAnimation != null) {
			return mainPanelForAnimation.gameObject;
		}
		return gameObject;
	}
	
	/// <summary>
	/// Unity's overloaded equality makes this == null true once the object is destroyed.
	/// </summary>
	public GameObject GetGameObject() {
		if(this == null || gameObject == null) {
			Debug.LogWarning("GameObject || this = null for " + name);
			return null;
		}
		return gameObject;
	}

	/// <summary>
	/// Rebuilds the list with the main panel first, then every child panel, inactive ones included,
	/// without duplicates.
	/// </summary>
	private void UpdatePanelsAndTextures() {
		panels = new List<UIPanel>();
		
		if(mainUIPanel != null) {
			panels.Add(mainUIPanel);
		}
		foreach(UIPanel tempPanel in transform.GetComponentsInChildren<UIPanel>(true)) {
			if(!panels.Contains(tempPanel)) {
				panels.Add(tempPanel);
            }
		}
	}
	
	
	/// <summary>
	/// Entry point for showing: reports a "Shown" event under this popup's name, then runs the
	/// default show.
	/// </summary>
	internal void StartAnimation() {
		ZenmerexHelper.SendEventHit("Popups", gameObject.name, "Shown", -1);
		StartDefaultAnimation();
	}
	
	/// <summary>
	/// Both overloads return 1, so the fade-in always targets full alpha.
	/// </summary>
	private float GetStartAlpha(UIPanel uiPanel) {
		return 1;
	}
	private float GetStartAlpha(UITexture uiTexture) {
		return 1;
	}

	/// <summary>
	/// Removes autofocus from the previous target before switching to the new button.
	/// </summary>
	internal void SetAutoFocusButton(GameObject newAutoFocusButton) {
		if (autoFocusButtonComponent != null) {
			autoFocusButtonComponent.RemoveAutofocus();
		}
		AutoFocusButton = newAutoFocusButton;
		StartAutoFocusButtonAnimation();
	}

	/// <summary>
	/// The depth index is read before SetCollider moves this popup into the list, and while
	/// popupShown is still false, so GetLastDepth sees only other popups. Passing false gives index
	/// 0, and ApplyDepth then takes back the previous index.
	/// </summary>
	internal void PrepareDepth(bool calculateDepth = true) {
		int depthIndex = 0;
		if(calculateDepth) {
			depthIndex = GetLastDepth() + PopupDepthOffset;
		}
		// Clears NGUI's selected object so a control behind the popup does not stay selected.
		UICamera.selectedObject = null;

		if (AutoFocusButton != null) {
		}
		
		StartAutoFocusButtonAnimation();
		ButtonScaling.ResetDelay();
		Pause();
		SetCollider();
		BeforeStartAnimation();
		popupShown = true;
		
		
		if(GlobalSetup.alphaAnimationsPopups) {
			foreach (UIPanel tempPanel in panels) {
				tempPanel.alpha = 0;
				// Each panel fades from 0 to 1 over 0.3 seconds.
				TweenAlpha tweenAlpha = TweenAlpha.Begin(tempPanel.gameObject, 0.3f, GetStartAlpha(tempPanel));
				tweenAlpha.from = 0;
			}
		}

        ApplyDepth(depthIndex);
        postEffect = GuiSettings.AddPostEffect(postEffect);
        PrepareAnimation();
    }

    /// <summary>
    /// If the configured button is missing or inactive, falls back to CloseButton, then to
    /// CloseCross, then to null.
    /// </summary>
    public GameObject GetAutoFocusButton() {
        GameObject autoFocusButton = AutoFocusButton;
		if(autoFocusButton == null || (autoFocusButton != null && (!autoFocusButton.activeSelf || !autoFocusButton.activeInHierarchy))) {
            if (CloseButton != null) {
                autoFocusButton = CloseButton.gameObject;
            } else if(CloseCross != null) {
				autoFocusButton = CloseCross.gameObject;
			} else {
				autoFocusButton = null;
            }
		}
		return autoFocusButton;
    }

    private void StartAutoFocusButtonAnimation() {
        GameObject autoFocusButton = GetAutoFocusButton();
        // global:: is needed because the AutoFocusButton field hides the type of the same name.
        autoFocusButtonComponent = global::AutoFocusButton.Set(autoFocusButton);
    }

    /// <summary>
    /// Blocks input and places the animated object at the negated show offsets, so offsets of (0,
    /// 800) start it at (0, -800). It also collapses the side panel to its zero scale.
    /// </summary>
    internal void PrepareAnimation() {
		DisableButtons();
		Vector3 fromPosition = -new Vector3(GuiSettings.GetShowHidePositionX(), GuiSettings.GetShowHidePositionY(), 0);
		if(mainPanelForAnimation != null) {
			
		}
		GetAnimationObject().transform.localPosition = fromPosition;

		if(sidePanelForAnimation != null) {
			sidePanelForAnimation.transform.localScale = sidePanelForAnimation.GetZeroScale();
		}
	}

    /// <summary>
    /// Activates the popup, sets it up and stacks it, then either starts the tween now or arms
    /// Update's frame counter.
    /// </summary>
    internal void StartDefaultAnimation()
    {
		GetGameObject().SetActive(true);
		AwakeFirst();		
		PrepareDepth();
        if (MaxTickCount == 0)
        {
            RealStartAnimation();
        } else
        {
            tickEnabled = true;
            tickPassed = false;
            tickCount = 0;
        }
    }

    /// <summary>
    /// Tweens the animated object to the origin over 0.3 seconds and retiles all popups. When the
    /// tween finishes, the side panel grows, input is enabled again and AfterStartAnimation runs.
    /// </summary>
    internal void RealStartAnimation()
    {
        GetGameObject().SetActive(true);
        // Disarms the counter so Update does not start the tween a second time.
        tickEnabled = false;
        tickPassed = true;
        Vector3 toPosition = Vector3.zero;
		TweenPosition tweenPosition = TweenPosition.Begin(GetAnimationObject(), 0.3f, toPosition);
		tweenPosition.method = UITweener.Method.BubblingIn;
		tweenPosition.animationCurve = null;
		
		ResetPopupPositions();

		if(GuiSettings.HasPopupScaleAnimation()) {
			TweenScale tweenScale = TweenScale.Begin(GetAnimationObject(), 0.3f, Vector3.one);
			// The scale tween widens the object from 70% width to full size.
			tweenScale.from = new Vector3(0.7f, 1, 1);
			tweenScale.method = UITweener.Method.BubblingIn;
			tweenScale.animationCurve = null;
		}

		Vector3 sidePanelStartScale = Vector3.one;
		// Set replaces the tween's onFinished list, so only this handler runs.
		EventDelegate.Set(tweenPosition.onFinished, delegate {
			if(sidePanelForAnimation != null) {
				TweenScale tweenScale = TweenScale.Begin(sidePanelForAnimation.gameObject, 0.3f, sidePanelStartScale);
				tweenScale.from = sidePanelForAnimation.GetZeroScale();
				tweenScale.method = UITweener.Method.BubblingIn;
				tweenScale.animationCurve = null;
			}

			EnableButtons();
			AfterStartAnimation();
		});
		GuiSettings.PlayOpenPopupSound();

		EnableGameObject();
		mainUIPanel.Refresh();
    }

    
    private void EnableGameObject() {
        if (GetGameObject() != null)
        {
        }
	}
	
	private void DisableGameObject() {
        if (GetGameObject() != null)
        {
            NGUITools.SetActive(GetGameObject(), false);
        }
	}
	
	private void ApplyDepth(int depthIndex) {
		foreach (UIPanel tempPanel in panels) {
			// This adds to the depth already on each panel, less what an earlier show added, so
			// prefab depths act as offsets inside the popup.
			tempPanel.depth += depthIndex - appliedDepthIndex;
		}
		// Example: a first show adds 790 to every panel; a later show with index 1080 adds only
		// 290.
		appliedDepthIndex = depthIndex;
	}
    
    /// <summary>
    /// Takes in active panels added later under root, offsetting each by the main panel's depth.
    /// Panels already in the list are skipped, so none is shifted twice.
    /// </summary>
    public void ApplyDepth(Transform root) {
        foreach(UIPanel tempPanel in root.GetComponentsInChildren<UIPanel>()) {
            if (!panels.Contains(tempPanel)) {
                tempPanel.depth += mainUIPanel.depth;
                panels.Add(tempPanel);
            }
        }
    }
	
	protected virtual void AfterStartAnimation() {		
	}
	
	/// <summary>
	/// Compares game objects, so a popup that shares currentPopup's object is not closed.
	/// </summary>
	public static void CloseAllButThis(IngamePopup currentPopup) {
		foreach(IngamePopup tempPopup in popups) {
			if(tempPopup.gameObject != currentPopup.gameObject) {
				tempPopup.Close();
			}
		}
	}

	protected virtual void BeforeStartAnimation() {

	}

	#region keys



	/// <summary>
	/// Chains the popup's buttons for key navigation: plain and image buttons first, then the close
	/// button, then the cross. Each button points right and down to the previous one, and the
	/// previous one points left and up to it, but only where those links are unset. The first
	/// button with an enabled collider starts selected.
	/// </summary>
	private void AddUIButtonKeys() {
		List<GameObject> keyGameObjects = new List<GameObject>();
		foreach (var button in transform.GetComponentsInChildren<UIButton>()) {
			if (CloseCross == null || button.gameObject != CloseCross.gameObject) {
				if (CloseButton == null || button.gameObject != CloseButton.gameObject) {
					if (!keyGameObjects.Contains(button.gameObject)) {
						keyGameObjects.Add(button.gameObject);
					}
				}
			}
		}
		foreach (var button in transform.GetComponentsInChildren<UIImageButton>()) {
			if (CloseCross == null || button.gameObject != CloseCross.gameObject) {
				if(CloseButton == null || button.gameObject != CloseButton.gameObject) {
					if (!keyGameObjects.Contains(button.gameObject)) {
						keyGameObjects.Add(button.gameObject);
					}
				}
			}
		}
		if(CloseButton != null) {
			keyGameObjects.Add(CloseButton.gameObject);
		}
		if(CloseCross != null) {
			keyGameObjects.Add(CloseCross.gameObject);
		}
		GameObject previousButton = null;
		foreach(GameObject keyGameObject in keyGameObjects) {
			Debug.Log(keyGameObject.name);
			UIButtonKeys keys = keyGameObject.GetComponent<UIButtonKeys>();
			if(keys == null) {
				keys = keyGameObject.AddComponent<UIButtonKeys>();
			}
			
			if(previousButton != null) {
				UIButtonKeys previousKeys = previousButton.GetComponent<UIButtonKeys>();

				if(keys.selectOnRight == null && keys.selectOnDown == null) {
					keys.selectOnRight = previousKeys;
					keys.selectOnDown = previousKeys;
				}
				if(previousKeys.selectOnLeft == null && previousKeys.selectOnUp == null) {
					previousKeys.selectOnLeft = keyGameObject.GetComponent<UIButtonKeys>();
					previousKeys.selectOnUp = keyGameObject.GetComponent<UIButtonKeys>();
				}
				
			}

			previousButton = keyGameObject;
		}

		foreach(GameObject keyGameObject in keyGameObjects) {
			if(keyGameObject.GetComponent<Collider>().enabled) {
				
				Debug.Log("Activew: " + keyGameObject.name);
				keyGameObject.GetComponent<UIButtonKeys>().startsSelected = true;

				// Disabling and re-enabling the component makes its enable handling run again now
				// that startsSelected is set.
				keyGameObject.GetComponent<UIButtonKeys>().enabled = false;
				keyGameObject.GetComponent<UIButtonKeys>().enabled = true;
				// Selects the button only if no active object is selected; otherwise it just sends
				// a hover highlight.
				if(!NGUITools.GetActive(UICamera.selectedObject)) {
					UICamera.selectedObject = keyGameObject;
				}
				else {
					UICamera.Notify(keyGameObject, "OnHover", true);
				}
				
				break;
			}
		}
	}

	#endregion

	protected virtual void BeforeClose() {

	}
	
	public bool IsActive() {
		return gameObject.activeSelf && popupShown;
	}

	/// <summary>
	/// Popups that are shown and not hiding are the ones ResetPopupPositions tiles.
	/// </summary>
	public bool IsActiveForMove() {
		return IsActive() && !popupInHidingProcess;
	}

	public void SlowHide(bool close = false) {
		if(this == null) {
			Debug.LogWarning("Popup already terminated! Cannot slowHide");
			return;
		}
		// Calls made while hidden or during the hide tween are ignored, so a second Close does not
		// restart the animation.
		if(!popupShown || popupInHidingProcess) {
			Debug.LogWarning("Not Hiding popup " + popupShown + "-" + popupInHidingProcess + " - " + transform.name);
			return;
		}
		CheckInvisiblePopups(mainUIPanel.depth);
		BeforeClose();

        GuiSettings.RemovePostEffect(postEffect);

        if (popupShown || popupInHidingProcess) {
			popupShown = false;
			popupInHidingProcess = true;
			DisableButtons();
			if(GlobalSetup.alphaAnimationsPopups) {
				// Fades the root from 1 to 0, and each panel to 0.
				TweenAlpha.Begin(GetGameObject(), 0.3f, 0).from = 1;
				foreach (UIPanel tempPanel in panels) {
					TweenAlpha.Begin(tempPanel.gameObject, 0.3f, 0);
				}
			}

			Vector3 fromPosition = GetAnimationObject().transform.localPosition;
			Vector3 toPosition = fromPosition + new Vector3(GuiSettings.ShowHidePositionCloseX(), GuiSettings.ShowHidePositionCloseY(), 0);
			// Moves by the close offsets, with y capped at the UI root height; from y 0 with a
			// close offset of 2000 and a root height of 1536, it ends at 1536.
			toPosition.y = Mathf.Min(toPosition.y, GuiBase.GetUIRootHeight());
			if(sidePanelForAnimation != null) {
				TweenScale tweenScale = TweenScale.Begin(sidePanelForAnimation.gameObject, 0.3f, sidePanelForAnimation.GetZeroScale());
				tweenScale.from = sidePanelForAnimation.transform.localScale;
				tweenScale.method = UITweener.Method.BubblingOut;
				tweenScale.animationCurve = null;
			}
			if(windowBackgroundCloser != null) {
                
                windowBackgroundCloser.EndAnimation(0.3f);
			}
            TweenPosition tweenPosition = TweenPosition.Begin(GetAnimationObject(), 0.3f, toPosition);
			tweenPosition.from = fromPosition;
			tweenPosition.method = UITweener.Method.BubblingOut;
			tweenPosition.animationCurve = null;
			if(GuiSettings.HasPopupScaleAnimation()) {
				TweenScale tweenScale = TweenScale.Begin(GetAnimationObject(), 0.3f, new Vector3(0.7f, 1, 1));
				tweenScale.method = UITweener.Method.BubblingOut;
				tweenScale.animationCurve = null;
			}
			// When the hide tween finishes, the steps run in order: clear the hiding flag, call
			// onClose, Unpause (this popup no longer counts as shown), run the popup queue,
			// deactivate, destroy if closing a non-persistent popup, then retile the rest.
			EventDelegate.Set(tweenPosition.onFinished, delegate {
				// GetGameObject returns null once the popup is destroyed; the local variable hides
				// the inherited gameObject property.
				GameObject gameObject = GetGameObject();
				popupInHidingProcess = false;
				if(close && onClose != null) {
	        		onClose();
	        	}
				Unpause();
				GuiBase.RunPopupQueue();
				if(gameObject == null) {
					Debug.LogError("Game object already is null!");
					return;
				}			
				NGUITools.SetActive(gameObject, false);
		        
				if(close && !persistent) {
					NGUITools.Destroy(gameObject);
					RemovePopupFromList(this);
				}
				ResetPopupPositions();
			});
			GuiSettings.PlayClosePopupSound();
		} else {
			DisableGameObject();
			if(close){
				if(onClose != null) {
	        		onClose();
	        	}
				if(!persistent) {
					NGUITools.Destroy(GetGameObject());
				}
			}
		}
	}

	/// <summary>
	/// Closes without calling onClose.
	/// </summary>
	public void Cancel() {
		onClose = null;
		Close();
	}

	public void Close() {
		SlowHide(true);
	}
	
	/// <summary>
	/// Resizes the collider each time to the current UI root size.
	/// </summary>
	protected void DisableButtons() {
		if(disableCollider != null) {
			disableCollider.SetActive(true);
			disableColliderWidget.width = (int)GuiBase.GetUIRootWidth();
			disableColliderWidget.height = (int)GuiBase.GetUIRootHeight();
		} else {
			Debug.LogWarning("disable collider not found!");
		}
	}
	
	protected void EnableButtons() {
		if(disableCollider != null) {
			disableCollider.SetActive(false);
		} else {
			Debug.LogWarning("disable collider not found!");
		}
	}
	
	/// <summary>
	/// Uses the main panel depth of the last popup in list order that is shown and not hiding. If
	/// none qualifies, it returns PopupStartDepth.
	/// </summary>
	private int GetLastDepth() {
		if(GetVisiblePopupCount() > 0){
			IngamePopup activePopup = popups[popups.Count - 1]; 
			foreach(IngamePopup tempPopup in popups) {
				if(tempPopup.popupShown && !tempPopup.popupInHidingProcess) {
						activePopup = tempPopup;					
				}	
			}
			if(!activePopup.popupShown || activePopup.popupInHidingProcess) {
				return PopupStartDepth;
			}
			return activePopup.mainUIPanel.depth;
		}
		return PopupStartDepth;
	}
	
	/// <summary>
	/// The back key goes to the last shown popup in the list.
	/// </summary>
	private static void CloseLast() {
		if(popups.Count > 0){
			IngamePopup topmostPopup = GetLastVisiblePopup();
			
			if(topmostPopup != null && topmostPopup.popupShown) {				
				topmostPopup.OnEscape();
			} else {
			}
		} else {
			Debug.Log("No popups found!");
		}
        
    }

    internal void SetEscButton(UIButton escButton) {
		onEscButton = escButton;
	}

	/// <summary>
	/// Checks in order: the ESC button's delegates, then Close if the popup has a close control or
	/// an onClose, else only a log message.
	/// </summary>
	private void OnEscape() {
		if(onEscButton != null) {
			Debug.Log("Executing on ESC command for " + name + ": "+onEscButton.name);
			EventDelegate.Execute(onEscButton.onClick);
		} else if(CloseCross != null || CloseButton != null || onClose != null) {
			Close();
		} else {
			Debug.Log("Unable to close via-Esc");
		}
	}
    
    /// <summary>
    /// Popups that are hiding count as not shown, because popupShown is cleared when hiding starts.
    /// </summary>
    public static int GetVisiblePopupCount() {
		if(popups.Count == 0) {
			return 0;
		}
		int popupCount = 0;
		foreach(IngamePopup tempPopup in popups) {
			if(tempPopup.popupShown) {
				popupCount++;
			}
		}
		return popupCount;
    }
	
	/// <summary>
	/// Returns the last shown list entry, else the last entry. Indexing an empty list throws, so
	/// callers check Count first.
	/// </summary>
	public static IngamePopup GetLastVisiblePopup() {
		return popups.FindLast(popup => popup.popupShown) ?? popups[popups.Count - 1];
    }

    /// <summary>
    /// Also reports true while the small language selector's option panel is open, unless that
    /// panel is always shown.
    /// </summary>
    public static bool PopupsShown() {
		if(LanguageSelectorSmall.instance != null && LanguageSelectorSmall.instance.optionPanelShown && !LanguageSelectorSmall.instance.alwaysShow) {
			return true;
		}
        return GetVisiblePopupCount() > 0;
        
    }
       
    private static void CheckInvisiblePopups(int thisDepth) {
    }
    
    /// <summary>
    /// Refreshes autofocus on every popup. When tiling is enabled, each visible popup is offset by
    /// its step times an index that counts down, so the last one sits at the origin. With three
    /// popups and steps (20, -20), they land at (40, -40), (20, -20) and (0, 0).
    /// </summary>
    private static void ResetPopupPositions() {
		foreach(IngamePopup tempPopup in popups) {
			tempPopup.StartAutoFocusButtonAnimation();
		}
		if(GuiSettings.EnabledPopupTiles()) {
			float xStep = GuiSettings.GetPopupTilesXMovement();
			float yStep = GuiSettings.GetPopupTilesYMovement();

			int popupIndex = 0;
			List<IngamePopup> visiblePopups = new List<IngamePopup>();
			foreach(IngamePopup tempPopup in popups) {
				if(tempPopup.IsActiveForMove()) {	
					popupIndex++;
					visiblePopups.Add(tempPopup);
				}
			}
			popupIndex--;


			foreach(IngamePopup tempPopup in visiblePopups) {
				TweenPosition tween = tempPopup.GetComponent<TweenPosition>();
				float posX = xStep*popupIndex;
				float posY = yStep*popupIndex;
				// A running tween is aimed at the new spot only if its target differs, and it
				// keeps its onFinished delegates, so a show tween still re-enables input.
				if(tween != null && tween.enabled) {
					if(Math.Abs(tween.to.x - posX) > 0.0001f || Math.Abs(tween.to.y - posY) > 0.0001f) {
						List<EventDelegate> prevDelegates = tween.onFinished;
						TweenPosition newTween = TweenPosition.Begin(tempPopup.gameObject, 0.3f, new Vector3(posX, posY, tween.to.z));
						newTween.onFinished = prevDelegates;
						newTween.method = UITweener.Method.BubblingIn;
						newTween.animationCurve = null;
						// The open sound plays only for the popup moved to the origin.
						if(popupIndex == 0) {
							GuiSettings.PlayOpenPopupSound();
						}
					} else {
					}
				} else {
					Vector3 position = tempPopup.transform.localPosition;
					if(Math.Abs(position.x - posX) > 0.0001f || Math.Abs(position.y - posY) > 0.0001f) {
						TweenPosition newTween = TweenPosition.Begin(tempPopup.gameObject, 0.3f, new Vector3(posX, posY, position.z));
						newTween.method = UITweener.Method.BubblingIn;
						newTween.animationCurve = null;
						if(popupIndex == 0) {
							GuiSettings.PlayOpenPopupSound();
						}
					}

				}
				popupIndex--;
			}
		}
	}
	
	public void Reset() {
		Debug.Log("Resetting popup:" + name);
	}
	
	public void SetAsPreloaded() {
		Debug.Log("SetAsPreloaded popup:" + name);
		// Moves the popup 100000 units along each axis.
		transform.localPosition = Vector3.one*100000;
	}
}
