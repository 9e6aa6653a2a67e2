/*
 * Computes Penner-style eased values. Times outside the duration clamp to the start or end value
 * before any curve is chosen, and any type not listed falls back to linear.
 */
using System;

/// <summary>
/// Penner easing: the value at time t of a change c from b over duration d.
/// </summary>
public static class EasingCalculator
{
	public static float Calculate(EasingType type, float t, float b, float c, float d)
	{
		// A duration of zero or less returns the end value at once, so no curve ever divides by
		// zero.
		if (d <= 0f || t >= d)
		{
			return b + c;
		}
		if (t <= 0f)
		{
			return b;
		}
		switch (type)
		{
			case EasingType.EaseInQuad:
				t /= d;
				return c * t * t + b;
			case EasingType.EaseOutQuad:
				t /= d;
				return -c * t * (t - 2f) + b;
			case EasingType.EaseInOutQuad:
				// Time is measured in half-durations, so t below 1 is the first half. For example,
				// t=3 and d=4 give 1.5, which takes the second branch with t=0.5 and returns
				// b+0.875c.
				t /= d / 2f;
				if (t < 1f) return c / 2f * t * t + b;
				t--;
				return -c / 2f * (t * (t - 2f) - 1f) + b;
			case EasingType.EaseInCubic:
				t /= d;
				return c * t * t * t + b;
			case EasingType.EaseOutCubic:
				t = t / d - 1f;
				return c * (t * t * t + 1f) + b;
			case EasingType.EaseInOutCubic:
				t /= d / 2f;
				if (t < 1f) return c / 2f * t * t * t + b;
				t -= 2f;
				return c / 2f * (t * t * t + 2f) + b;
			case EasingType.EaseInOutExpo:
				t /= d / 2f;
				if (t < 1f) return c / 2f * (float)Math.Pow(2, 10 * (t - 1f)) + b;
				t--;
				return c / 2f * (-(float)Math.Pow(2, -10 * t) + 2f) + b;
			default:
				return c * t / d + b;
		}
	}
}
