/*
 * When clicked, builds a plain-text diagnostic report and shows it in BigConfirmPopup. The report
 * covers each campaign's state, total stars, completed levels, the friend list and whether the
 * ruby unlocker artifact is owned. For each friend it also requests extra data through a callback.
 * Each callback builds its own report on that friend's furthest campaign and opens a separate
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class TechnicalHelpButton : MonoBehaviour
{
	void OnClick()
	{
		string text = string.Empty;
		
		foreach(KeyValuePair<Campaign, CampaignConfig> pair in CampaignSetup.Campaigns)
		{
			Campaign camp = pair.Key;
			// Each campaign adds one CRLF-terminated line, for example
			// "X=locked,NotCompleted,Available,Stars=0".
			text += camp + "=";
			if(ProgressLogic.IsCampaignUnlocked(camp))
			{
				text += "UNlocked,";
			} else {
				text += "locked,";
			}
			
			if(ProgressLogic.IsCampaignCompleted(camp))
			{
				text += "Completed,";
			} else {
				text += "NotCompleted,";
			}
			
			if(ProgressLogic.IsCampaignRequirementsNotMet(camp))
			{
				text += "NotMetRequirements,";
			} else {
				text += "Available,";
			}
			
			text += "Stars=" + ProgressLogic.GetStarsInCampaign(camp);
			text += "\r\n";
		}
		
		text += "Stars total: " + ProgressLogic.GetTotalStars();
		text += "\r\n";
		
		text += "Total completed levels: " + ProgressLogic.GetTotalCompletedLevelsCount(The.progress);
		text += "\r\n";
		
		text += "Friends: " + Friends.GetFriendsCount();
		text += "\r\n";
		
		
		foreach(var friend in Friends.GetFriends())
		{
			text +=  friend.GetFullName() + "=" + friend.uid + ", ";
			// The callback does not touch text, so friend details appear only in their own popups
			// and never in the main report.
			friend.GetAdditionalData((FriendInfoResponse response, FriendInfo thisFriendInfo) =>
			                         {
				string listText = string.Empty;
				listText += thisFriendInfo.GetFullName() + "\r\n";
				
				if (response != null)
				{
					listText += "Got friend info response! for " + thisFriendInfo.name + " uid: " + thisFriendInfo.uid + " " + response.campaigns;
					
					if (response.campaigns != null)
					{
						listText += "Got friend info response:" + response;
						
						// let's try to extract level name:
						var campaigns = response.campaigns.levels;
						// Picks the furthest campaign in the friend's levels map. The ContainsKey
						// check keeps a missing key from being used as an index.
						var maxCamp = WorldMapLogic.GetMaxCampaignFromListWithLevels(campaigns);
						if (campaigns.ContainsKey(maxCamp))
						{
							var campaignInfo = campaigns[maxCamp];
							if (campaignInfo != null) 
							{
								listText += "campaignInfo = " + campaignInfo;
								// Reports the overall index of the level after the friend's last
								// reached level in that campaign.
								listText += "next total index = " + CampaignLevelIndex.GetNextLevelConfig(maxCamp, campaignInfo.lastLevel).GetTotalIndex();
							}
							else
							{
								listText += "campaignInfo = null";
							}
						}
					}
				}
				else
				{
					listText += "response = null";
				}
				
				
				BigConfirmPopup.ShowPopup(listText);
			}, false, true);
		}
		
		text += "\r\n";
		text += "Has unlocker: " + ProgressLogic.HasArtifact(ArtifactKind.UnlockerRuby);
		text += "\r\n";
		
		BigConfirmPopup.ShowPopup(text);
	}
}
