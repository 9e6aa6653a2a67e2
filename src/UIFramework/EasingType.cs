/// <summary>
/// Easing curves (Penner names). The order is kept stable because the type is serialized on
/// components such as UIEasingController.
/// </summary>
public enum EasingType
{
	LinearTween,
	EaseInQuad,
	EaseOutQuad,
	EaseInOutQuad,
	EaseInCubic,
	EaseOutCubic,
	EaseInOutCubic,
	EaseInOutExpo
}
