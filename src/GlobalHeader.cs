/// <summary>
/// Shared enumerations for ad networks and ad formats, cross-promotion views and panels, UI
/// buttons, target platforms, app pricing, sharing, story screens and creature animation and
/// facing.
/// </summary>
public enum AdNetworkType {
	Chartboost,
	Heyzap
}

public enum ADType {
	Interstitial,
	Video,
	IncentivizedAd,
	Banner
}

public enum ADCVideoZoneType {
	None,
	Interstitial,
	V4VC
}

public enum CrossPromotionViewBtnType {
	ToggleCP, PreviousPage, NextPage
}

public enum CrossPromotionViewState {
	Disable, SmallCP, FullScreenCP, HideCP, HideToShowCP
}

public enum OptionsViewBtnType {
	SFX, FB
}

public enum GameBtnType {
	Menu, FacebookShare, TwitterShare, MoreGame, BuyDoubleExp, GetFeverMode
}

public enum PlatformType {
	IPhone, 
	IPad, 
	IUniversal,
	GooglePlay,
	AmazonKindle
}

public enum AppType {
	Free, Paid
}

public enum LanguageSetting {
	English
}

public enum OrientationType {
	Portrait, Landspace
}

public enum CPPanelType {
	FullScreenBanner, Icons_HorizontalBanner
}

public enum ShareType {
	Facebook, Twitter
}

public enum CPType {
	Icon_Bar, Icon_Panel, Banner_Panel_FullScreen, Banner_Panel_Horizontal
}

public enum PopUpViewBtnType {
	Share, Close
}

public enum StoryType {
	Start, End
}

public enum StoryBtnType {
	StartNext, EndNext
}

/// <summary>
/// Has the same member names as TestAnimationBtnType but in a different order, so their numbers
/// differ: Idle is 0 here and 3 there.
/// </summary>
public enum CreatureAnimationType {
	Idle, Walk, Hit, Die, Eat
}

public enum CreatureInfoBtnType {
	Previous, Next, Close
}

/// <summary>
/// Casting one of these to CreatureAnimationType by number gives a different name; Hit is 0 here
/// but Idle is 0 there.
/// </summary>
public enum TestAnimationBtnType {
	Hit, Walk, Die, Idle, Eat
}

public enum CreatureSpriteSourceFacing {
	Left, Right
}

public enum CreatureType {
	AI, Player
}
