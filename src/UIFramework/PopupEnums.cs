/// <summary>
/// How a popup enters and leaves. None and PopIn jump straight to SHOW / HIDE in the same call.
/// </summary>
public enum TransitionType
{
	None,
	PopIn,
	VerticalMove,
	ScaleUp,
	VerticalMoveFromDown
}

/// <summary>
/// Popup state machine: IN runs to SHOW, OUT runs to HIDE.
/// </summary>
public enum TransitionState
{
	IN,
	SHOW,
	OUT,
	HIDE
}
