/*
 * Check device-dependent behaviour: language choice, analytics logging, the badge on installed
 * apps' icons and native URL opening, each starting from a built scene.
 */
using System.IO;
using System.Runtime.InteropServices;
using Example;
using UnityEngine;
using Xunit;

public class DeviceTests : Fixture {
	/// <summary>
	/// These libc calls redirect file descriptor 1 itself, so output written straight to stdout,
	/// not only through Console, lands in the file.
	/// </summary>
	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int fd2);
	[DllImport("libc")] static extern int close(int fd);

	[Fact]
	public void Language_ChineseDeviceGetsChineseText() {
		Build(new DeviceOptions { language = SystemLanguage.Chinese });
		Assert.Null(s.Click("Menu"));
		Assert.Equal("一个到处滚动的小圆球。", Text("DescLabel"));
	}

	/// <summary>
	/// A language without a translation falls back to english, and debugLanguage wins only in a
	/// debug build.
	/// </summary>
	[Theory]
	[InlineData(SystemLanguage.Japanese, false, null, "english")]
	[InlineData(SystemLanguage.Thai, false, null, "english")]
	[InlineData(SystemLanguage.English, true, "chinese", "chinese")]
	[InlineData(SystemLanguage.English, false, "chinese", "english")]
	public void Language_DefaultWhenUnknown_DebugOverrideOnlyInDebugBuild(SystemLanguage language, bool debug, string debugLanguage, string chosen) {
		Build(new DeviceOptions { language = language, debug = debug, debugLanguage = debugLanguage });
		Assert.Equal(chosen, Localization.language);
	}

	[Fact]
	public void Analytics_CategoryChoiceLoggedOnce() {
		Build();
		Host.Wait(1.5f);
		Assert.Null(s.Click("CPToggle"));
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		// Tapping the same category twice still logs the choice only once.
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		Assert.Equal(1, Count("Flurry: logEventWithParameters \"CP System\" {Category Clicked=Puzzle} timed=False"));
		FlurryController.fetchAdForSpace("Bottom", FlurryAdSize.Bottom);
		Assert.True(FlurryController.isAdAvailableForSpace("Bottom", FlurryAdSize.Bottom));
	}

	[Fact]
	public void Etcetera_InstalledAppIconGetsBadge() {
		Build(new DeviceOptions { installed = { "exampleapp4" } });
		Host.Wait(1.5f);
		Assert.Null(s.Click("CPToggle"));
		Assert.Null(s.Click("CategoryBtn(Clone)#2"));
		Host.Step();
		Assert.True(s.Find<UISprite>("IconBtn1Installed").enabled);
		Assert.False(s.Find<UISprite>("IconBtn2Installed").enabled);
	}

	[Fact]
	public void NativeOpenURL_ReachesPlayerSymbol() {
		Build();
		var file = Write("stdout.txt", "");
		using (var f = File.OpenWrite(file)) {
			// Keep a copy of stdout and point descriptor 1 at the file for the call. Then restore
			// it and close the copy so no descriptor is left open.
			int saved = dup(1);
			dup2((int)f.SafeFileHandle.DangerousGetHandle(), 1);
			NativeCallController.GetInstance().openURL("https://example.com/a");
			dup2(saved, 1);
			close(saved);
		}
		Assert.Contains("OpenURL: https://example.com/a\n", File.ReadAllText(file));
	}
}
