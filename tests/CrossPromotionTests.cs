/*
 * Drive the cross-promotion panel through a built scene. Each test builds the game with
 * DeviceOptions, advances game time with Host.Step and Host.Wait, and taps named objects with
 * s.Click. It then checks CrossPromotionViewController's state and page along with positions,
 * sprites and the log. A null result from Click is asserted where a tap must go through, and a
 * non-null one where it must be refused, as at the first and last page. A "#n" suffix on a name
 * tells apart the clones of one category button.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class CrossPromotionTests : Fixture {
	/// <summary>
	/// Build, wait 1.5 s, which Panel_SlidesInSmallWithIconBar shows is long enough to reach
	/// SmallCP, then tap the toggle to open the full-screen panel.
	/// </summary>
	void FullScreen(DeviceOptions o = null) {
		Build(o);
		Host.Wait(1.5f);
		Assert.Null(s.Click("CPToggle"));
	}

	[Fact]
	public void Panel_SlidesInSmallWithIconBar() {
		Build();
		Assert.False(Active("CPRoot"));
		// The root is inactive right after Build and turns on in the first step, when the slide
		// from hidden begins.
		Host.Step();
		Assert.Equal(CrossPromotionViewState.HideToShowCP, Cp.currentState);
		Assert.True(Active("CPRoot"));
		Host.Wait(1.5f);
		Assert.Equal(CrossPromotionViewState.SmallCP, Cp.currentState);
		// The small panel sits 600 units down, while full screen puts the page at zero.
		Assert.Equal(new Vector3(0, -600, 0), s.Find("CPPage").transform.localPosition);
		Assert.All(new[] { 1, 2, 3 }, i => Assert.NotNull(s.Find<UITexture>("BotCPBtn" + i + "Icon").material.mainTexture));
		Assert.True(s.Find<UITexture>("BotCPBtn1Icon").enabled);
	}

	[Theory]
	[InlineData(false, "cp_top", 3)]
	[InlineData(true, "cp_featured", 2)]
	public void Panel_TogglesFullAndSmall_OfflineFromLocalConfig(bool offline, string firstCategory, int categories) {
		FullScreen(new DeviceOptions { offline = offline });
		Assert.Equal(CrossPromotionViewState.FullScreenCP, Cp.currentState);
		Assert.False(Active("BotCPBar"));
		Assert.Equal(firstCategory, Sprite("CategoryBtn(Clone)"));
		Host.Wait(0.3f);
		Assert.Equal(Vector3.zero, s.Find("CPPage").transform.localPosition);
		Assert.Null(s.Click("CPToggle"));
		Host.Wait(0.3f);
		Assert.Equal(CrossPromotionViewState.SmallCP, Cp.currentState);
		Assert.Null(s.Find("CategoryBtn(Clone)"));
		Assert.True(Active("BotCPBar"));
		Assert.False(Active("CategoryBar"));
		Assert.Equal(new Vector3(0, -600, 0), s.Find("CPPage").transform.localPosition);
		Assert.Null(s.Click("CPToggle"));
		Assert.Equal(categories, s.Find("CategoryGrid").transform.childCount);
	}

	[Fact]
	public void FullScreen_CategoriesByOrder_PagingWithinBounds() {
		FullScreen();
		Assert.Equal(new[] { "cp_top", "cp_puzzle", "cp_arcade" }, new[] { 1, 2, 3 }.Select(i => Sprite("CategoryBtn(Clone)#" + i)));
		Assert.True(Active("FullScreenBanner"));
		// On page 0 Previous is refused. Two Next taps reach page 2 and a third is refused, so the
		// first category has three pages.
		Assert.NotNull(s.Click("CPPrevious"));
		Assert.Null(s.Click("CPNext"));
		Assert.Null(s.Click("CPNext"));
		Assert.NotNull(s.Click("CPNext"));
		Assert.Equal(2, Cp.currentPage);
		Assert.Null(s.Click("CPPrevious"));
		Assert.Equal(1, Cp.currentPage);

		// Picking the second category goes back to page 0 and shows icons instead of the
		// full-screen page: six on the first page, two on the next, and no third page.
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		Assert.Equal(0, Cp.currentPage);
		Assert.False(Active("FullScreenPage"));
		Assert.All(Enumerable.Range(1, 6), i => Assert.True(Active("IconBtn" + i)));
		Assert.Null(s.Click("CPNext"));
		Assert.True(Active("IconBtn1") && Active("IconBtn2"));
		Assert.All(Enumerable.Range(3, 4), i => Assert.False(Active("IconBtn" + i)));
		Assert.NotNull(s.Click("CPNext"));

		// The third category fits on one page, so both directions are refused.
		Assert.Null(s.Click("CategoryBtn(Clone)#3"));
		Assert.NotNull(s.Click("CPNext"));
		Assert.NotNull(s.Click("CPPrevious"));
	}

	[Fact]
	public void FullScreen_ReopensOnFirstPage() {
		FullScreen();
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		Assert.Null(s.Click("CPNext"));
		Assert.Null(s.Click("CPToggle"));
		Host.Wait(0.3f);
		Assert.Null(s.Click("CPToggle"));
		Assert.Equal(0, Cp.currentPage);
		Assert.NotNull(s.Click("CPPrevious"));
	}

	[Fact]
	public void FullScreen_ShowsTheCategorysOwnBanners_NoPosterWithoutHorizontalBanner() {
		FullScreen(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2, edit: x => x
			.Replace("<category>More</category><cpType>Banner_Panel_Horizontal<", "<category>Extra</category><cpType>Banner_Panel_FullScreen<")
			.Replace("</cpCategoryProfiles>", "<CPCategoryProfile><name>Extra</name><iconID>cp_extra</iconID><order>2</order><type>FullScreenBanner</type></CPCategoryProfile></cpCategoryProfiles>")) }) });
		string Banner() => s.Find<CrossPromotionGenericBtn>("FullScreenBanner").currentCPUnitData.urlScheme;
		string first = Banner();
		Assert.Null(s.Click("CPNext"));
		Assert.Equal(new[] { "exampleapp1", "exampleapp2" }, new[] { first, Banner() }.OrderBy(x => x));
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		Assert.False(Active("HorizontalBanner"));
		Assert.Null(s.Click("CategoryBtn(Clone)#3"));
		Assert.Equal("exampleapp3", Banner());
	}

	[Fact]
	public void Panel_ShownWithoutFullScreenBanners() {
		FullScreen(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2, edit: x => x.Replace("Banner_Panel_FullScreen", "Icon_Panel")) }) });
		Assert.Equal(CrossPromotionViewState.FullScreenCP, Cp.currentState);
		Assert.NotNull(s.Click("CPNext"));
	}

	[Fact]
	public void IconButtons_HiddenOrReloadedBeforeTheirImage_StopListening() {
		FullScreen();
		Host.Step();
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		Assert.Null(s.Click("CPNext"));
		Host.Wait(0.1f);
		Assert.Null(CPController.OnImageFetched);
	}

	[Fact]
	public void IconTap_OpensInstalledAppElseStore_Logged() {
		FullScreen(new DeviceOptions { installed = { "exampleapp4" } });
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		Assert.Null(s.Click("IconBtn1"));
		Assert.True(Logged("Application.OpenURL: exampleapp4://"));
		Assert.True(Logged("{Icon_Panel=Switch App By CP system: exampleapp4}"));
		Assert.Null(s.Click("IconBtn2"));
		Assert.True(Logged("Application.OpenURL: https://store.example.com/app5"));
		Assert.True(Logged("{Icon_Panel=Other situation: exampleapp5}"));
		Assert.Equal(2, Count("Flurry: logEventWithParameters \"Clicked CP System by app counting\""));
	}
}
