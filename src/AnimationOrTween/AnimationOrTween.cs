/*
 * Enumerations for tween playback direction, whether to enable or disable a target around
 * playback, and which input event starts it.
 */
namespace AnimationOrTween {
public enum Direction {
	Reverse = -1,
	Toggle = 0,
	Forward = 1
}

public enum DisableCondition {
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1
}

public enum EnableCondition {
	DoNothing, EnableThenPlay
}

public enum Trigger {
	OnClick,
	OnHover,
	OnPress,
	OnHoverTrue,
	OnHoverFalse,
	OnPressTrue,
	OnPressFalse,
	OnActivate,
	OnActivateTrue,
	OnActivateFalse,
	OnDoubleClick,
	OnSelect,
	OnSelectTrue,
	OnSelectFalse
}

}
