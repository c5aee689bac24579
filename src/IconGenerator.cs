/*
 * An edit-mode tool that fills iconContainer with NGUI sprites from atlas, one per sprite name, or
 * empties it again. Ticking generateIcons or removeIcons in the inspector starts the work on the
 * next Update, which then clears the flag. GenerateIcons first empties the container. It then
 * walks fixed name lists (languages, boosters, font icons, icons, custom sprites, buttons), builds
 * each sprite name and hands it to AddSprite. Last, it lays the children out through a UITable if
 * there is one. Button state variants get their borders copied from the base button sprite before
 * they are added.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class IconGenerator : MonoBehaviour
{
	public GameObject iconContainer;
	public UIAtlas atlas;
	
	public bool generateIcons = false;
	public bool removeIcons = false;

	void Update()
	{
		if(generateIcons)
		{
			GenerateIcons();
			// Clearing the flag makes one tick run exactly one generation, even though Update
			// keeps running in edit mode.
			generateIcons = false;
		}
		
		if(removeIcons)
		{
			RemoveIcons();
			removeIcons = false;
		}
	}
	
	void GenerateIcons()
	{
		// Emptying the container first keeps repeated runs from stacking duplicate children.
		RemoveIcons();

		// local languages:
		foreach(var lang in LanguageUtils.GetAllLanguages())
		{
			AddSprite(lang.ToString(), false);
		}

		// local boosters:
		foreach(var booster in GetAllBoosters())
		{
			// The name is "Booster" followed by the enum member's name, one for each value
			// GetAllBoosters returns.
			AddSprite("Booster" + booster, false);
		}

		foreach(var info in GetFontIconsList())
		{
			AddSprite("icon-"+info+"-font", false);
		}
		
		foreach(var info in GetIconsList())
		{
			// These use the default requireInAtlas of false, so a name missing from the atlas
			// still gets a sprite object.
			AddSprite("icon-"+info);
		}
		
		foreach(var info in GetCustomIconsList())
		{
			AddSprite(info);
		}
		
		AddSprite("button", requireInAtlas: false);
		
		foreach(var info in GetButtonList())
		{
			// Borders are synced before the variants are added, so the new sprites are built from
			// the updated border data.
			CheckButtonBorders(info);
			AddSprite("button-"+info, requireInAtlas: false);
			// Variants need requireInAtlas true, so states the atlas lacks are skipped, while the
			// base "button-" sprite is always added.
			AddSprite("button-"+info+"__hover", true);
			AddSprite("button-"+info+"__pressed", true);
			AddSprite("button-"+info+"__disabled", true);
		}

		// reposition:
		var table = iconContainer.GetComponent<UITable>();
		if(table != null)
		{
			// Enabling the table and calling Reposition arranges the newly added children into its
			// grid.
			table.enabled = true;
			table.Reposition();
		}
	}
	
	void RemoveIcons()
	{
		// The children are gathered into a list first so that destroying them does not change the
		// transform's child set during the loop.
		var children = new List<GameObject>();
		foreach (Transform child in iconContainer.transform)
		{
			children.Add(child.gameObject);
		}
		
		foreach (var child in children)
		{
			NGUITools.DestroyImmediate(child);
		}		
	}
	
	/// <summary>
	/// For a name such as "green", this looks up "button-green" and its __hover, __pressed and
	/// __disabled sprites. It copies the base sprite's border onto each variant that exists.
	/// </summary>
	void CheckButtonBorders(string spriteName)
	{
		var main = atlas.GetSprite("button-" + spriteName);
		var hover = atlas.GetSprite("button-" + spriteName + "__hover");
		var pressed = atlas.GetSprite("button-" + spriteName + "__pressed");
		var disabled = atlas.GetSprite("button-" + spriteName + "__disabled");
		
		if (hover != null)
		{
			hover.CopyBorderFrom(main);
		}
		
		
		if (pressed != null)
		{
			pressed.CopyBorderFrom(main);
		}
		
		
		if (disabled != null)
		{
			disabled.CopyBorderFrom(main);
		}
	}
	
	IEnumerable<string> GetFontIconsList()
	{
		var list = new List<string>();
		list.Add("facebook");
		list.Add("ok");
		list.Add("google");
		list.Add("friends");
		list.Add("arrow");
		list.Add("gift");
		list.Add("life");
		list.Add("addlife");
		list.Add("star");
		list.Add("vip");
		list.Add("cup");
		list.Add("ruby");
		list.Add("rubysmall");
		list.Add("gold");
		list.Add("goldsmall");
		return list;
	}
	
	IEnumerable<string> GetIconsList()
	{
		var list = new List<string>();
		list.Add("addlife");
		list.Add("gift");
		list.Add("gift-16");
		list.Add("life");
		list.Add("life-broken");
		list.Add("life-16");
		list.Add("life-big");
		list.Add("ruby");
		list.Add("ruby-big");
		list.Add("gold");
		list.Add("gold-big");
		list.Add("vip");
		list.Add("vip-big");
		list.Add("vip-16");
		return list;
	}
	
	IEnumerable<string> GetButtonList()
	{
		var list = new List<string>();
		list.Add("green");
		list.Add("red");
		list.Add("blue");
		list.Add("big");
		list.Add("facebook");
		list.Add("ok");
		list.Add("google");
		list.Add("plus");
		list.Add("close");
		list.Add("round");
		list.Add("back");
		list.Add("play");
		list.Add("next");
		list.Add("restart");
		list.Add("menu");
		return list;
	}
	
	IEnumerable<string> GetCustomIconsList()
	{
		var list = new List<string>();
		list.Add("star");
		list.Add("star__pressed");
		list.Add("star__disabled");
		list.Add("star-active");
		list.Add("star-passive");
		list.Add("Score");
		list.Add("check");
		list.Add("check-bg");
		list.Add("radio");
		list.Add("radio-bg");
		list.Add("MedalBronze");
		list.Add("MedalGold");
		list.Add("MedalSilver");
		list.Add("ConfigBigButton");
		list.Add("button-help");
		list.Add("button-facebook");
		list.Add("okGroup");
		list.Add("maximize");
		list.Add("minimize");
		list.Add("music-off");
		list.Add("music-on");
		list.Add("moreGames");
		list.Add("photo");
		list.Add("quit");
		list.Add("sound-off");
		list.Add("sound-on");
		list.Add("scrollbar-bg");
		list.Add("scrollbar-bg-horizontal");
		list.Add("scrollbar-bg-vertical");
		list.Add("scrollbar-fg");
		list.Add("scrollbar-fg-horizontal");
		list.Add("scrollbar-fg-vertical");
		list.Add("scrollbar-thumb");
		list.Add("scrollbar-thumb-horizontal");
		list.Add("scrollbar-thumb-vertical");
		list.Add("progress-bg");
		list.Add("progress-bg-horizontal");
		list.Add("progress-bg-vertical");
		list.Add("progress-fg");
		list.Add("progress-fg-horizontal");
		list.Add("progress-fg-vertical");
		list.Add("progress-thumb");
		list.Add("progress-thumb-horizontal");
		list.Add("progress-thumb-vertical");
		return list;
	}
	
	/// <summary>
	/// Returns every SpellKind value except None, in the order Enum.GetValues gives them, which is
	/// sorted by underlying value.
	/// </summary>
	public static List<SpellKind> GetAllBoosters()
	{
		var boosters = new List<SpellKind>();
		foreach(SpellKind booster in Enum.GetValues(typeof(SpellKind)))
		{
			if (booster == SpellKind.None) continue;

			boosters.Add(booster);
		}	

		return boosters;
	}
	
	void AddSprite(string spriteName, bool requireInAtlas = false)
	{
		// With requireInAtlas false, the sprite is added even if the atlas has no such name. With
		// true, it is added only when the atlas has it, so the flag works as an existence check.
		if (!requireInAtlas || atlas.GetSprite(spriteName) != null)
		{
			var icon = NGUITools.AddSprite(iconContainer, atlas, spriteName);
			icon.name = spriteName;
		}
	}
}
