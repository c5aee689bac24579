/*
 * Shows a campaign's levels as a paged grid of buttons. The next and previous buttons step through
 * pages and cross into the adjacent campaign at either end, and a third button opens campaign
 * selection. Init hooks up the buttons and drops the existing grid. SetCampaign creates buttons on
 * first use, reuses them afterwards, gives each its level number and asks the world map to place
 * the friend avatars again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Класс WorldmapSimpleScript. Реализует логику смены уровней и факультетов на карте с помощью кнопок.
/// </summary>
public class WorldMapSimpleScript : MonoBehaviour
{
    public LevelButtonNewNGUI levelButtonPrefab;
    public GameObject levelButtonParent;
    public UILabel campaignName;
    public UIButton nextPage;
    public UIButton prevPage;
    public UIButton campaignSelectionButton;

    int currentPage = 0;
    Campaign currentCampaign;

    /// <summary>
    /// Holds perPage buttons once the first page is shown; the same buttons serve every later page.
    /// </summary>
    List<LevelButtonNewNGUI> levelButtons = new List<LevelButtonNewNGUI>();

    public int perRow = 4;
    public int perPage = 4 * 5;
    
    public int buttonWidth = 156;
    public int buttonHeight = 156;

    /// <summary>
    /// Инициализация.
    /// </summary>
    public void Init()
    {
        EventDelegate.Set(nextPage.onClick, NextPage);
        EventDelegate.Set(prevPage.onClick, PrevPage);
		EventDelegate.Set(campaignSelectionButton.onClick, SelectCampaign);
        // A second Init, on a reused popup, drops the grid the first one made.
        foreach (LevelButtonNewNGUI levelButton in levelButtons)
        {
            NGUITools.Destroy(levelButton.gameObject);
        }
        levelButtons = new List<LevelButtonNewNGUI>();
        NGUITools.SetActive(levelButtonPrefab.gameObject, false);
    }

    /// <summary>
    /// Returns the last zero-based page index, not a count: 45 levels with 20 per page give (44)/20
    /// = 2, which is pages 0 to 2.
    /// </summary>
    int MaxPages(Campaign campaign)
    {
        int levelCount = CampaignConfig.GetCampaign(campaign).LevelCount;
		return (levelCount - 1) / perPage;
    }

    void NextPage()
    {
        int newPage = currentPage + 1;
        Campaign nextCampaign = currentCampaign;

        int maxPages = MaxPages(nextCampaign);

        // Past the last page it moves to page 0 of the next campaign; with no next campaign it
        // stays on the last page.
        if (newPage > maxPages)
        {
			Campaign adjacentCampaign = nextCampaign.GetNextCampaign();
            if (adjacentCampaign != Campaign.None)
            {
                nextCampaign = adjacentCampaign;
                newPage = 0;
            }
            else
            {
                newPage = maxPages;
            }
        }
        SetCampaign(nextCampaign, newPage);
    }

    void SelectCampaign() {
		CampaignSelectionScreen.ShowPopup (SetCampaign);
    }

    void PrevPage()
    {
        int newPage = currentPage - 1;
        Campaign nextCampaign = currentCampaign;

        // Before page 0 it moves to the last page of the previous campaign; with no previous
        // campaign it stays on page 0.
        if (newPage < 0)
        {
			Campaign adjacentCampaign = nextCampaign.GetPrevCampaign();
            if (adjacentCampaign != Campaign.None)
            {
                nextCampaign = adjacentCampaign;
                newPage = MaxPages(nextCampaign);
            }
            else
            {
                newPage = 0;
            }
        }
        SetCampaign(nextCampaign, newPage);
    }

    /// <summary>
    /// Функция установки кампании.
    /// Обеспечивает включение/выключение кнопок уровней в соответствии с выбранной кампанией.
    /// </summary>
    /// <param name="campaign">Campaign.</param>
    public void SetCampaign(Campaign campaign)
    {
        SetCampaign(campaign, 0);
    }

    void SetCampaign(Campaign campaign, int page)
    {
        currentCampaign = campaign;
        currentPage = page;
        int maxPages = MaxPages(currentCampaign);
        // Both page numbers are zero-based, so the first page of a three-page campaign reads
        // "0/2".
        campaignName.text = Localization.Get("Campaign" + (int)campaign + "Name") + " " + page + "/" + maxPages;
        for (int i = 0; i < perPage; i++)
        {
            LevelButtonNewNGUI levelButton = null;
            // Buttons are made only when the list is shorter than the slot index, which is on the
            // first call after Init.
            if (levelButtons.Count <= i)
            {
                levelButton = NGUITools.AddChild(levelButtonParent, levelButtonPrefab.gameObject).GetComponent<LevelButtonNewNGUI>();
                NGUITools.SetActive(levelButton.gameObject, true);
                // Slot 5 with 4 per row goes to column 1, row 1, which is (156, -156) with the
                // default sizes.
                levelButton.transform.localPosition = new Vector3((i % perRow) * buttonWidth, -(i / perRow) * buttonHeight, 0);
                levelButtons.Add(levelButton);
            }
            else
            {
                levelButton = levelButtons[i];
            }

            // Page 1 with 20 per page starts at level 1*20 + 0 + 1 = 21.
            int levelIndex = currentPage * perPage + i + 1; // На кнопках уровни считаются с 1.
            levelButton.SetCampaignAndLevelIndex(currentCampaign, levelIndex);
        }
        // The buttons dropped the avatars of the levels they showed before; the map places those of this page.
        WorldMapLogic.GetInstance().SendMessage("AddFriendsToMap");
    }
}
