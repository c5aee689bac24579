/*
 * Runs the world map scene: it wires integration callbacks, loads or creates the save, fills the
 * campaign grid, sizes the map and scrolls it to the player's current level, and places friend
 * avatars on level buttons. One live instance is kept in a static field so that static helpers and
 * WorldMapSimpleScript can reach it, and OnDestroy clears that field. AddFriendsToMap runs again
 * when progress or the friends list arrives and whenever the grid changes page. The static
 * friendsPositions table keeps each uid's last level, so an avatar can move from its old button to
 * its new one.
 */
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class WorldMapLogic : MonoBehaviour
{
    public static void SetInstance(WorldMapLogic newInstance)
    {
        instance = newInstance;
    }

    public static WorldMapLogic GetInstance()
    {
        return instance;
    }

    private void OnDestroy()
    {
        // Clears the field only when it still points here, so a map that has already replaced this
        // one keeps its registration.
        if (GetInstance() == this)
        {
            SetInstance(null);
        }
    }

    private void Awake()
    {
        GlobalLogic.CheckGameKind();
        GlobalLogic.ResetPause();

        // Set before SetCurrentCampaign, whose grid calls GetInstance().SendMessage and would
        // otherwise find no map.
        instance = this;

        AllLevels.InitializeLevels();
        PrefabLibrary.Add(prefabConfig);
        Music.Play(MusicTrackKind.Map);
        LevelButtonNew.ClearFriendsOnMap();

        // These callbacks are assigned before Integration.Init, so any callback that init raises
        // already reaches this map.
        IntegrationCallbacks.OnProgressReady = OnAuthorizationSuccessSaveReady;
        IntegrationCallbacks.OnLoginFailed = OnLoginFailed;
        IntegrationCallbacks.OnConnectionFailed = OnConnectionFailed;
        IntegrationCallbacks.OnRubiesChanged = delegate
        {
            GuiBase.UpdateResourceListeners(ResourceType.Ruby, "IntegrationCallbacks.OnRubiesChanged - WorldMapLogic");
        };
        IntegrationCallbacks.OnLoadFromBackup = OnLoadFromBackup;
        IntegrationCallbacks.OnFriendsReceived = OnFriendsReceived;
        IntegrationCallbacks.OnPaymentSystemInit = OnPaymentSystemInit;
        IntegrationCallbacks.ShowGiftsAndBonusesPopup = GlobalLogic.ShowGiftsAndBonusesPopup;
        Integration.Init();
        GlobalLogic.ClearTempBoosters();

        // The save must exist before the progress queries below, ScrollToNextLevel and
        // AddFriendsToMap read it.
        Saves.LoadSaveOrCreateNew();

        EventDelegate.Set(Close.onClick, ScenesLogic.LoadMenu);

        if (PlayButton != null)
        {
            AutoFocusButton.Set(PlayButton.gameObject);
            EventDelegate.Set(PlayButton.onClick, () =>
            {
                Debug.Log("Dolzhna bitj zagruzka novogo urovnja!");
                ScenesLogic.LoadNextUnlockedLevel();
            });
        }
        else
        {
            Debug.LogError("No play button for autoFocus!");
        }

        // A level chosen before the scene loaded is kept; only a missing one is replaced by the
        // next unlocked level.
        if (The.level == null)
        {
            The.level = ProgressLogic.GetNextUnlockedLevel();
        }

        SetCurrentCampaign(ProgressLogic.GetMaxUnlockedCampaign());
        if(CampaignsMap != null) CampaignsMap.SetCollider();
        // The ScreenManager must sit on this GameObject; its size-change hook re-runs
        // ResizeScreen, and the direct call below sizes the map before the first scroll.
        ScreenManager screenManager = GetComponent<ScreenManager>();
        screenManager.onScreenSizeChanged = ResizeScreen;
        ResizeScreen();
        ScrollToNextLevel();

        if (CampaignsMap != null)
        {
            // None hides both bars, Horizontal hides the vertical bar, Vertical hides the
            // horizontal bar, and Both and BothVertical keep both.
            switch (CampaignsMap.mapScrollType)
            {
                case MapScrollType.None:
                    if (horizontalScrollBar != null) NGUITools.SetActive(horizontalScrollBar.gameObject, false);
                    if (verticalScrollBar != null) NGUITools.SetActive(verticalScrollBar.gameObject, false);
                    break;
                case MapScrollType.Horizontal:
                    if (verticalScrollBar != null) NGUITools.SetActive(verticalScrollBar.gameObject, false);
                    break;
                case MapScrollType.Vertical:
                    if (horizontalScrollBar != null) NGUITools.SetActive(horizontalScrollBar.gameObject, false);
                    break;
                case MapScrollType.Both:
                    break;
                case MapScrollType.BothVertical:
                    break;
            }
        }

        AddFriendsToMap();

        // The field starts as true, so this block runs only after other code clears the flag; the
        // timer sets it again when it fires, and because it is static later map loads skip the
        // popup.
        if (!shownInviteFriends)
        {
            System.Action showFriendsPopup = () =>
            {
                shownInviteFriends = true;
                if (Auth.CanLogin())
                {
                    // When login is possible, the invite popup opens from the login popup's
                    // callback rather than right away.
                    LoginPopup.ShowPopup(() =>
                    {
                        InviteFriendsSimplePopup.ShowPopup();
                    });
                }
                else
                {
                    InviteFriendsSimplePopup.ShowPopup();
                }
            };

            UIUtils.SetTimeout(showFriendsPopup, delay: 1500, id: "AutoShownInviteFriends", ignoreTimeScale: true, replaceCurrentTimeout: false);
        }
    }

    public void OpenCampaignPopup()
    {
        CampaignSelectionScreen.ShowPopup();
    }

    public void SetCurrentCampaign(Campaign campaign)
    {
        if (worldMapSimpleScript != null)
        {
            worldMapSimpleScript.Init();
            worldMapSimpleScript.SetCampaign(campaign);
        }
        Debug.Log("Current worldmap campaign (retro):" + campaign);
    }

    /// <summary>
    /// Does nothing without progress. A finished campaign or game centers on the final dot if the
    /// map has one, and otherwise on the level before the current index. In that case the listener
    /// gets that previous level as well.
    /// </summary>
    private void ScrollToNextLevel()
    {
        if (The.progress != null)
        {
            CampaignLevelIndex levelIndex = ProgressLogic.GetCurrentLevelAndCampaign();

            if (ProgressLogic.IsCampaignCompleted(levelIndex.campaign) || ProgressLogic.IsGameCompleted())
            {
                GameObject finalDot = CampaignsMap.FinalDot;
                CampaignLevelIndex prevLevel = CampaignLevelIndex.GetPrevLevelIndex(levelIndex.campaign, levelIndex.levelIndex);

                if (finalDot == null)
                {
                    ScrollToLevel(prevLevel, true);
                }
                else
                {
                    CampaignsMap.SetScrollAbsolute(finalDot.transform.position, true);
                }

                if (campaignMapLevelListener != null)
                {
                    campaignMapLevelListener.SetCurrentLevelIndex(prevLevel);
                }
            }

            else
            {
                ScrollToLevel(levelIndex, instant: true);

                if (campaignMapLevelListener != null)
                {
                    campaignMapLevelListener.SetCurrentLevelIndex(levelIndex);
                }
            }
        }
    }

    /// <summary>
    /// Takes the closest matching button, not only an exact one; CampaignsMap must be set.
    /// </summary>
    internal LevelButtonNew GetLevelButton(CampaignLevelIndex campaignLevelIndex, int subIndex = 0)
    {
        return LevelButtonNew.FindButtonByClosestIndex(campaignLevelIndex, subIndex, CampaignsMap.GetLevelButtonList());
    }

    internal float GetCurrentMapXOffset()
    {
        return CampaignsMap.GetCurrentMapXOffset();
    }

    internal float GetCurrentMapYOffset()
    {
        return CampaignsMap.GetCurrentMapYOffset();
    }

    internal float GetCurrentMapWidth()
    {
        return CampaignsMap.GetCurrentMapWidth();
    }

    internal float GetCurrentMapHeight()
    {
        return CampaignsMap.GetCurrentMapHeight();
    }

    #region Fields

    public UIButton Close;
    public UIButton PlayButton;
    public WorldMapSimpleScript worldMapSimpleScript;
    public CampaignMapUnity CampaignsMap;
    public CampaignMapLevelListener campaignMapLevelListener;
    public UIScrollBar verticalScrollBar;
    public UIScrollBar horizontalScrollBar;
    public FriendButtonUnity MapFriendPrefab;
    public FriendButtonUnity MapMePrefab;
    public List<PrefabConfig> prefabConfig;

    private static WorldMapLogic instance = null;
    public bool scrollToLevelOnClick = false;

    /// <summary>
    /// Campaign to (uid to level index) table; because it is static it survives map reloads and so
    /// still holds positions from an earlier map instance.
    /// </summary>
    private static DictionaryFixed<Campaign, DictionaryFixed<string, int>> friendsPositions = new DictionaryFixed<Campaign, DictionaryFixed<string, int>>();
    #endregion

    internal bool ignoreCallbacks = false;
    public static bool shownInviteFriends = true;

    /// <summary>
    /// May run many times: from Awake, from the progress and friends callbacks, and from the grid
    /// after each page change. The player goes to the highest unlocked level. Each other friend
    /// goes to the level after the last level of their highest campaign, which
    /// GetMaxCampaignFromListWithLevels picks from the data returned to the GetAdditionalData
    /// callback.
    /// </summary>
    private void AddFriendsToMap()
    {
        if (CampaignsMap == null) return;

        if (The.progress != null && Friends.IsFriendsSupported())
        {
            FriendInfo myInfo = Friends.GetMyInfo();
            CampaignLevelIndex lastLevel = ProgressLogic.GetMaxUnlockedLevelAndCampaign();

            if (myInfo == null)
            {
                Debug.LogError("My info is null!");
            }
            else
            {
                AddFriendToLevel(myInfo, lastLevel, me : true);
            }

            foreach (FriendInfo thisFriendInfo in Friends.GetFriends())
            {
                // Skips the player's own entry in the friends list, since it was already placed as
                // me above.
                if (myInfo == null || thisFriendInfo.uid != myInfo.uid)
                {
                    thisFriendInfo.GetAdditionalData((response, _thisFriendInfo) =>
                    {
                        if (response != null)
                        {
                            Debug.Log("Got friend info response! for " + _thisFriendInfo.name + " uid: " + _thisFriendInfo.uid + " " + response.campaigns);
                            if (response.campaigns != null)
                            {
                                var levels = response.campaigns.levels;
                                Campaign campaign = GetMaxCampaignFromListWithLevels(levels);

                                // When levels is empty the max is Campaign.None, which is normally
                                // not a key, so that friend is left unplaced.
                                if (levels.ContainsKey(campaign))
                                {
                                    CampaignInfo campaignInfo = levels[campaign];
                                    if (campaignInfo != null)
                                    {
                                        AddFriendToLevel(_thisFriendInfo, CampaignLevelIndex.GetNextLevelConfig(campaign, campaignInfo.lastLevel), me: false);
                                    }
                                    else
                                    {
                                        Debug.LogError("campaignInfo = null");
                                    }
                                }
                            }
                        }
                        else
                        {
                            Debug.LogError("response = null");
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Looks only in the highest campaign that holds any stored positions. For example, if
    /// campaigns 1 and 2 have entries and the uid is stored only under 1, the result is null.
    /// </summary>
    private static CampaignLevelIndex GetFriendLastKnownPosition(FriendInfo thisFriendInfo)
    {
        Campaign campaign = GetMaxCampaignFromList(new List<Campaign>(friendsPositions.Keys));

        if (friendsPositions.ContainsKey(campaign) && friendsPositions[campaign].ContainsKey(thisFriendInfo.uid))
        {
            int levelIndex = friendsPositions[campaign][thisFriendInfo.uid];

            return CampaignLevelIndex.ConstructValidLevelIndex(campaign, levelIndex);
        }

        return null;
    }

    /// <summary>
    /// Compares campaigns by their integer values. A campaign with no scores counts at once, and a
    /// campaign with scores counts only when one of them is above zero. Example: A has the scores
    /// {1: 0} and B has none, so A is passed over and B is returned. An empty table returns
    /// Campaign.None.
    /// </summary>
    internal static Campaign GetMaxCampaignFromListWithLevels(DictionaryFixed<Campaign, CampaignInfo> levels)
    {
        var maxCampaign = Campaign.None;
        foreach (var campaignLevels in levels)
        {
            Campaign campaign = campaignLevels.Key;
            CampaignInfo campaignInfo = campaignLevels.Value;
            if ((campaignInfo.levelScores != null) && (campaignInfo.levelScores.Count > 0))
            {
                foreach (var levelScore in campaignInfo.levelScores)
                {
                    int score = levelScore.Value;
                    if (score > 0 && (maxCampaign != campaign))
                    {
                        maxCampaign = (Campaign)Math.Max((int)campaign, (int)maxCampaign);
                    }
                }
            }
            else
            {
                maxCampaign = (Campaign)Math.Max((int)campaign, (int)maxCampaign);
            }
        }
        return maxCampaign;
    }

    /// <summary>
    /// Returns Campaign.None for an empty list, or when no campaign is above None.
    /// </summary>
    private static Campaign GetMaxCampaignFromList(List<Campaign> campaigns)
    {
        var maxCampaign = Campaign.None;
        foreach (var campaign in campaigns)
        {
            if (campaign > maxCampaign)
            {
                maxCampaign = campaign;
            }
        }
        return maxCampaign;
    }

    /// <summary>
    /// Rebuilds any missing or null table level before writing. An empty uid is logged and not
    /// stored, so that friend never gets a remembered position.
    /// </summary>
    private static void SetFriendLastKnownPosition(FriendInfo thisFriendInfo, CampaignLevelIndex position)
    {
        Campaign campaign = position.campaign;
        if (friendsPositions == null)
        {
            Debug.Log("Friend position " + campaign + " = null");
            friendsPositions = new DictionaryFixed<Campaign, DictionaryFixed<string, int>>();
        }
        if (!friendsPositions.ContainsKey(campaign))
        {
            friendsPositions.Add(campaign, new DictionaryFixed<string, int>());
        }
        if (friendsPositions[campaign] == null)
        {
            Debug.Log("Friend position campaign "+ campaign + " = null");
            friendsPositions[campaign] = new DictionaryFixed<string, int>();
        }
        if (!string.IsNullOrEmpty(thisFriendInfo.uid))
        {
            if (friendsPositions[campaign].ContainsKey(thisFriendInfo.uid))
            {
                friendsPositions[campaign][thisFriendInfo.uid] = position.levelIndex;
            }
            else
            {
                friendsPositions[campaign].Add(thisFriendInfo.uid, position.levelIndex);
            }
        }
        else
        {
            Debug.LogError("FriendInfo uid is null or empty while setting last known friend position!");
            Debug.LogError(thisFriendInfo);
        }
    }

    /// <summary>
    /// A null index places nothing and stores nothing. The old button is looked up before the
    /// position is overwritten, so that the old button can still be found.
    /// </summary>
    private void AddFriendToLevel(FriendInfo friendInfo, CampaignLevelIndex levelIndex, bool me = false)
    {
        if (levelIndex == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(friendInfo.uid))
        {
            Debug.LogError("friendInfo uid is null or empty while AddFriendToLevel: " + levelIndex + " " + me);
            Debug.LogError(friendInfo);
            return;
        }
        // The new position is stored after the last one is read.
        CampaignLevelIndex lastKnownPosition = GetFriendLastKnownPosition(friendInfo);
        LevelButtonNew oldBtn = null;
        if (lastKnownPosition != null)
        {
            oldBtn = GetLevelButton(lastKnownPosition);
        }
        SetFriendLastKnownPosition(friendInfo, levelIndex);
        
        LevelButtonNew btn = GetLevelButton(levelIndex);
        
        FriendButtonUnity prefab = MapFriendPrefab;
        
        if (me)
        {
            prefab = MapMePrefab;
        }
        
        // When the friend changed buttons, the old button gets the call with moveOut true and the
        // new one gets it with false. When the button is the same, or there was no earlier one,
        // the only call has moveOut true. With no button found at the new index nothing is added,
        // though the position is already stored.
        if (btn != null)
        {
            if (oldBtn != null && oldBtn != btn)
            {
                oldBtn.AddFriend(prefab, friendInfo, moveOut: true, me: me);
                btn.AddFriend(prefab, friendInfo, moveOut: false, me: me);
            }
            else
            {
                btn.AddFriend(prefab, friendInfo, moveOut: true, me: me);
            }
        }
    }

    /// <summary>
    /// Each bar's size is set to the fraction of the map that fits on screen on that axis, so half
    /// the height visible gives a vertical bar size of 0.5.
    /// </summary>
    public void ResizeScreen()
    {
        GuiBase.UpdateResizeKoef();

        if (CampaignsMap != null)
        {
            CampaignsMap.Resize();
            Vector2 screenPercentSize = CampaignsMap.GetScreenSizePercent();
            if (verticalScrollBar != null)
            {
                verticalScrollBar.barSize = screenPercentSize.y;
            }

            if (horizontalScrollBar != null)
            {
                horizontalScrollBar.barSize = screenPercentSize.x;
            }
        }
    }

    public void OnLoginFailed(string message)
    {
        Debug.Log("OnConnectionFailed");
    }
    public void OnConnectionFailed(string errorMessage)
    {
        Debug.Log("OnConnectionFailed");
    }

    /// <summary>
    /// Progress is ready now, so the player's max level is known and the avatars are placed again.
    /// </summary>
    public void OnAuthorizationSuccessSaveReady()
    {
        if (GlobalSetup.fakeFriends)
        {
            Debug.Log("Sending friends");
        }
        AddFriendsToMap();
    }

    public void OnLoadFromBackup()
    {
        Debug.Log("OnLoadFromBackup");
    }

    public void OnFriendsReceived()
    {
        GuiBase.UpdateResourceListeners(ResourceType.Friends, "OnFriendsReceived - WorldMapLogic");
        AddFriendsToMap();
    }
    public void OnPaymentSystemInit()
    {
        Debug.Log("OnPaymentSystemInit");
    }

    private void Update()
    {
        Cheats();
    }

    /// <summary>
    /// GlobalLogic.Cheats runs every frame. The keys work only with cheats on: F6 saves, F4 resets
    /// to a default save, and F11 completes every level, and F4 and F11 then reload the map to show
    /// the result.
    /// </summary>
    private void Cheats()
    {
        GlobalLogic.Cheats();

        if (GlobalSetup.cheats)
        {
            if (Utils.GetKeyDown(KeyCode.F6))
            {
                Saves.SaveProgress();
            }

            if (Utils.GetKeyDown(KeyCode.F4))
            {
                The.progress = Progress.CreateDefaultSave();
                ScenesLogic.LoadWorldMapScene();
            }

            if (Utils.GetKeyDown(KeyCode.F11))
            {
                CompleteAllLevels();
                ScenesLogic.LoadWorldMapScene();
            }
        }
    }

    public static void CompleteAllLevels()
    {
        foreach (KeyValuePair<Campaign, CampaignConfig> campaign in CampaignSetup.Campaigns)
        {
            foreach (LevelConfig level in campaign.Value.Levels)
            {
                // The integer Random.Range excludes its upper bound, so scores fall between 14723
                // and 24722.
                int score = 14723 + Random.Range(0, 10000);
                ProgressLogic.SetLevelCompleted(level.Campaign, level.Index, score);
            }
        }
    }

    /// <summary>
    /// Reads UIProgressBar.current, so it only works when called from a bar's change event. The
    /// value is inverted, so a bar value of 0.25 scrolls the map to 0.75. While ignoreCallbacks is
    /// set, bar changes leave the map alone.
    /// </summary>
    public void VerticalScroll()
    {
        if (!ignoreCallbacks)
        {
            CampaignsMap.SetScrollPercent(null, 1f - UIProgressBar.current.value);
        }
    }

    public void HorizonatalScroll()
    {
        if (!ignoreCallbacks)
        {
            CampaignsMap.SetScrollPercent(UIProgressBar.current.value);
        }
    }

    /// <summary>
    /// Needs an exact campaign and level match, unlike GetLevelButton. When nothing matches the map
    /// stays where it is, and index must not be null.
    /// </summary>
    private void ScrollToLevel(CampaignLevelIndex index, bool instant = false)
    {
        if (CampaignsMap != null)
        {
            foreach (LevelButtonNew button in CampaignsMap.GetLevelButtonList())
            {
                if (button.levelIndex == index.levelIndex && button.campaign == index.campaign)
                {
                    if (instant)
                    {
                        CampaignsMap.SetScrollAbsolute(button.transform.position, true);
                    }
                    else
                    {
                        CampaignsMap.ScrollToObject(button.gameObject);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Moves only the bar, and does nothing when no map is live or it has no such bar.
    /// </summary>
    public static void SetHorizontalScrollValue(float f)
    {
        if (instance == null)
        {
            return;
        }

        if (instance.horizontalScrollBar == null)
        {
            return;
        }

        instance.horizontalScrollBar.value = f;
    }

    public static void SetVerticalScrollValue(float f)
    {
        if (instance == null)
        {
            return;
        }

        if (instance.verticalScrollBar == null)
        {
            return;
        }

        instance.verticalScrollBar.value = f;
    }

    public static void Pause()
    {
    }

    public static void Unpause()
    {
    }
}
