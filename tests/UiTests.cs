using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiTests : GameTest
{
	[Fact]
	public void LanguageButtonSwitchesLabelsAndMark()
	{
		LoadScene("WorldMap");
		TutorialPopup.ShowPopup();
		Run(1);
		Assert.Contains("How to play", Show());
		Click("Language");
		Assert.True(IngamePopup.PopupsShown());
		Click("Russian");
		Frame();
		Assert.Contains("Как играть", Show());
		Assert.DoesNotContain("How to play", Show());
		Assert.Equal("tutorial1-Russian", Find("Picture").GetComponent<UITexture>().mainTexture.name);
		Assert.Null(Find("Russian"));
		Click("Language");
		Assert.True(Find("Russian").GetComponent<LanguageButton>().selectedObject.activeSelf);
		Assert.False(Find("English").GetComponent<LanguageButton>().selectedObject.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void ResizeRefitsStretchToFillWidget()
	{
		Screen.SetResolution(1024, 768, false);
		LoadScene("WorldMap");
		var background = Find("Background").GetComponent<UIWidget>();
		var root = background.GetComponentInParent<UIRoot>();
		float scale = Mathf.Min(1024f / root.manualWidth, 768f / root.manualHeight);
		Assert.Equal(Mathf.Ceil(1024 / scale), background.width);
		Assert.Equal(Mathf.Ceil(768 / scale), background.height);
		Screen.SetResolution(1920, 1080, false);
		Frame();
		scale = Mathf.Min(1920f / root.manualWidth, 1080f / root.manualHeight);
		Assert.Equal(Mathf.Ceil(1920 / scale), background.width);
		Assert.Equal(Mathf.Ceil(1080 / scale), background.height);
		AssertNoErrors();
	}

	[Fact]
	public void TutorialPagesStepOnAndTheLastNextCloses()
	{
		LoadScene("WorldMap");
		bool closed = false;
		TutorialPopup.ShowPopup(() => closed = true);
		Run(1);
		Assert.Contains("three or more candies", Show());
		Click("nextButton");
		Assert.Contains("Bombs and springs", Show());
		Assert.DoesNotContain("three or more candies", Show());
		Click("prevButton");
		Assert.Contains("three or more candies", Show());
		Click("nextButton");
		Click("nextButton");
		Assert.Contains("level target", Show());
		Click("nextButton");
		Run(1);
		Assert.True(closed);
		Assert.False(IngamePopup.PopupsShown());
		AssertNoErrors();
	}

	[Fact]
	public void IconGeneratorBuildsAndRemovesTheSheet()
	{
		var sheet = (GameObject)Object.Instantiate(Resources.Load("IconSheet"));
		var generator = sheet.GetComponent<IconGenerator>();
		generator.generateIcons = true;
		Frame();
		var icons = generator.iconContainer.transform;
		Assert.NotNull(icons.Find("English"));
		Assert.NotNull(icons.Find("button-green__hover"));
		Assert.Null(icons.Find("button-menu__disabled"));
		generator.removeIcons = true;
		Frame();
		Assert.Equal(0, icons.childCount);
		var list = sheet.GetComponentInChildren<Sprite2DList>();
		list.SetSprite("Russian");
		Assert.Equal("Russian", list.sprite2d.sprite2D.name);
		list.SetSprite("Chinese");
		Assert.Null(list.sprite2d.sprite2D);
		AssertNoErrors();
	}

	[Fact]
	public void FitsByOrientationOrMinimumWidth()
	{
		LoadScene("WorldMap");
		var popup = new GameObject("Popup").AddComponent<IngamePopup>();
		Screen.SetResolution(1280, 720, false);
		Frame();
		popup.wideScreen = true;
		Assert.True(ScreenSizeListener.Fits(popup));
		popup.wideScreen = false;
		Assert.False(ScreenSizeListener.Fits(popup));
		popup.minWideScreenWidth = (int)GuiBase.GetUIRootWidth();
		Assert.True(ScreenSizeListener.Fits(popup));
		popup.minWideScreenWidth++;
		Assert.False(ScreenSizeListener.Fits(popup));
		Screen.SetResolution(720, 1280, false);
		Frame();
		popup.minWideScreenWidth = 0;
		Assert.True(ScreenSizeListener.Fits(popup));
	}

	[Fact]
	public void ScrollToggleListWrapsAroundWithoutFinishAndFinishesWithIt()
	{
		var popup = (GameObject)Object.Instantiate(Resources.Load("TutorialPopup"));
		var tutorial = popup.GetComponent<TutorialPopup>();
		var list = tutorial.toggleList;
		list.Add(tutorial.tutorials);
		var pages = tutorial.tutorials;
		for (int i = 0; i < pages.Count; i++)
		{
			Assert.True(pages[i].activeSelf);
			Assert.Equal((float)i / (pages.Count - 1), list.progress.value, 3);
			EventDelegate.Execute(list.nextButton.onClick);
		}
		Assert.True(pages[0].activeSelf);
		Assert.False(pages[pages.Count - 1].activeSelf);
		int finished = 0;
		list.onFinished = () => finished++;
		list.SetScroll(1f);
		EventDelegate.Execute(list.nextButton.onClick);
		Assert.Equal(1, finished);
		Assert.True(pages[pages.Count - 1].activeSelf);
	}

	[Fact]
	public void ToggleListSwitchesItsItems()
	{
		var root = new GameObject("Toggles");
		root.SetActive(false);
		var list = root.AddComponent<ToggleList>();
		list.togglePrefab = NGUITools.AddChild(root).AddComponent<UIToggle>();
		list.togglePrefab.group = 1;
		list.prevButton = NGUITools.AddChild(root).AddComponent<UIButton>();
		list.nextButton = NGUITools.AddChild(root).AddComponent<UIButton>();
		root.SetActive(true);
		var items = new List<GameObject> { NGUITools.AddChild(root), NGUITools.AddChild(root) };
		list.Add(items);
		Assert.True(items[0].activeSelf);
		Assert.False(items[1].activeSelf);
		EventDelegate.Execute(list.prevButton.onClick);
		Assert.False(items[0].activeSelf);
		Assert.True(items[1].activeSelf);
		EventDelegate.Execute(list.nextButton.onClick);
		Assert.True(items[0].activeSelf);
	}
}
