/*
 * Checks UI pieces outside the shop and social flows: language switching, layout after resolution
 * changes, tutorial paging, the icon sheet generator, screen-fit rules and the toggle lists that
 * page through items. Most tests load the world map and step with Run or Frame. The toggle-list
 * tests instead call button onClick delegates directly, and the last one assembles a ToggleList
 * from bare game objects.
 */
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
		Assert.True(Find("English").GetComponent<LanguageButton>().selectedObject.activeSelf);
		Click("Russian");
		Assert.Equal(Language.Russian, LanguageConfig.CurrentLanguage);
		Assert.Contains("Как играть", Show());
		Assert.DoesNotContain("How to play", Show());
		// The tutorial picture switches to the texture for the chosen language, not only the
		// labels.
		Assert.Equal("tutorial1-Russian", Find("Picture").GetComponent<UITexture>().mainTexture.name);
		// Choosing a language closes the list, so its buttons are gone until Language is clicked
		// again.
		Assert.Null(Find("Russian"));
		Click("Language");
		Assert.True(Find("Russian").GetComponent<LanguageButton>().selectedObject.activeSelf);
		Assert.False(Find("English").GetComponent<LanguageButton>().selectedObject.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void ResizeRefitsBackdropAndClouds()
	{
		Screen.SetResolution(1024, 768, false);
		LoadScene("WorldMap");
		var backdrop = Find("Backdrop").GetComponent<UIWidget>();
		var clouds = Find("Clouds").transform;
		// At 1024x768 the backdrop is 1280 units wide and 1280 × 768 / 1024 = 960 high.
		Assert.Equal(new[] { 1280, 960 }, new[] { backdrop.width, backdrop.height });
		Assert.Equal(15.625f, clouds.localScale.x, 3);
		Screen.SetResolution(720, 1280, false);
		// Frame gives the resize listeners a frame to refit to the new resolution.
		Frame();
		// In portrait the width stays 1280 and the height becomes 1280 × 1280 / 720 ≈ 2275.6,
		// rounded to 2276. The clouds' 8.789 equals 15.625 × 720 / 1280.
		Assert.Equal(new[] { 1280, 2276 }, new[] { backdrop.width, backdrop.height });
		Assert.Equal(8.789f, clouds.localScale.y, 3);
		// A flexible root within its heights draws one unit a pixel.
		Find("UIRoot").GetComponent<UIRoot>().scalingStyle = UIRoot.Scaling.Flexible;
		Screen.SetResolution(1024, 768, false);
		Frame();
		Assert.Equal(new[] { 1024, 768 }, new[] { backdrop.width, backdrop.height });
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
		// The tutorial has three pages, and each Next replaces the page's text with the next
		// page's.
		Click("nextButton");
		Assert.Contains("Bombs and springs", Show());
		Assert.DoesNotContain("three or more candies", Show());
		Click("nextButton");
		Assert.Contains("level target", Show());
		// Next on the last page closes the popup and calls the callback passed to ShowPopup.
		Click("nextButton");
		Run(1);
		Assert.True(closed);
		Assert.Null(Find("nextButton"));
		AssertNoErrors();
	}

	[Fact]
	public void IconGeneratorBuildsAndRemovesTheSheet()
	{
		var sheet = Object.Instantiate(Resources.Load<GameObject>("IconSheet"));
		var generator = sheet.GetComponent<IconGenerator>();
		// The border is set on the source sprite so the check below can see that the generated
		// hover sprite copies it.
		generator.atlas.GetSprite("button-green").borderLeft = 12;
		// The flags act on the next Frame rather than at once.
		generator.generateIcons = true;
		Frame();
		var icons = generator.iconContainer.transform;
		Assert.NotNull(icons.Find("English"));
		foreach (Transform icon in icons)
		{
			Assert.NotNull(generator.atlas.GetSprite(icon.name));
		}
		generator.atlas.spriteList.ForEach(sprite => Assert.NotNull(icons.Find(sprite.name)));
		// Icons come from the atlas sprite list, and no button-menu__disabled icon is made.
		Assert.Null(icons.Find("button-menu__disabled"));
		Assert.Equal(12, generator.atlas.GetSprite("button-green__hover").borderLeft);
		generator.removeIcons = true;
		Frame();
		Assert.Equal(0, icons.childCount);
		var list = sheet.GetComponentInChildren<Sprite2DList>();
		list.SetSprite("Russian");
		Assert.Equal("Russian", list.sprite2d.sprite2D.name);
		// A name the list does not hold leaves the sprite null.
		list.SetSprite("Chinese");
		Assert.Null(list.sprite2d.sprite2D);
		AssertNoErrors();
	}

	[Fact]
	public void FitsByOrientationOrMinimumWidth()
	{
		LoadScene("WorldMap");
		var popup = Resources.Load<TutorialPopup>("TutorialPopup");
		popup.wideScreen = true;
		// A wide-screen popup fits. Otherwise the root width must reach minWideScreenWidth, so a
		// width equal to it fits and one unit more does not.
		Assert.True(ScreenSizeListener.Fits(popup));
		popup.wideScreen = false;
		Assert.False(ScreenSizeListener.Fits(popup));
		popup.minWideScreenWidth = (int)GuiBase.GetUIRootWidth();
		Assert.True(ScreenSizeListener.Fits(popup));
		popup.minWideScreenWidth++;
		Assert.False(ScreenSizeListener.Fits(popup));
		Screen.SetResolution(720, 1280, false);
		popup.minWideScreenWidth = 0;
		// In portrait with a minimum of 0 the popup fits again.
		Assert.True(ScreenSizeListener.Fits(popup));
	}

	[Fact]
	public void ScrollToggleListWrapsAroundWithoutFinishAndFinishesWithIt()
	{
		var tutorial = Object.Instantiate(Resources.Load<TutorialPopup>("TutorialPopup"));
		var list = tutorial.toggleList;
		var pages = tutorial.tutorials;
		// Add hands the pages to the list. Each page in turn is active, and progress is i / (n -
		// 1); with three pages that gives 0, 0.5 and 1.
		list.Add(pages);
		for (int i = 0; i < pages.Count; i++)
		{
			Assert.True(pages[i].activeSelf);
			Assert.Equal((float)i / (pages.Count - 1), list.progress.value, 3);
			EventDelegate.Execute(list.nextButton.onClick);
		}
		// With no onFinished set, Next on the last page wraps to the first.
		Assert.True(pages[0].activeSelf);
		Assert.False(pages[pages.Count - 1].activeSelf);
		int finished = 0;
		list.onFinished = () => finished++;
		// With onFinished set and the scroll at its end, Next calls it once and stays on the last
		// page.
		list.SetScroll(1f);
		EventDelegate.Execute(list.nextButton.onClick);
		Assert.Equal(1, finished);
		Assert.True(pages[pages.Count - 1].activeSelf);
	}

	[Fact]
	public void ToggleListSwitchesItsItems()
	{
		var root = new GameObject("Toggles");
		// AddComponent on an inactive object defers Awake and OnEnable until SetActive(true), so
		// they run with the prefab and buttons already assigned.
		root.SetActive(false);
		var list = root.AddComponent<ToggleList>();
		list.togglePrefab = Child(root).AddComponent<UIToggle>();
		list.togglePrefab.group = 1;
		list.prevButton = Child(root).AddComponent<UIButton>();
		list.nextButton = Child(root).AddComponent<UIButton>();
		root.SetActive(true);
		var items = new List<GameObject> { Child(root), Child(root) };
		list.Add(items);
		Frame();
		Assert.True(items[0].activeSelf);
		Assert.False(items[1].activeSelf);
		// Prev on the first item wraps to the last, and Next then returns to the first.
		EventDelegate.Execute(list.prevButton.onClick);
		Assert.False(items[0].activeSelf);
		Assert.True(items[1].activeSelf);
		EventDelegate.Execute(list.nextButton.onClick);
		Assert.True(items[0].activeSelf);
	}

	static GameObject Child(GameObject parent)
	{
		var child = new GameObject("Child");
		child.transform.parent = parent.transform;
		return child;
	}
}
