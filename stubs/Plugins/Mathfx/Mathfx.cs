// Stand-in for the Mathfx interpolation helper (global namespace); see README.
// The callers step t from 0 past 1 and snap to the end afterwards; t is held to 0..1.
public static class Mathfx
{
    /// <summary>Straight blend from start to end.</summary>
    public static float Lerp(float start, float end, float value)
    {
        float t = Clamp01(value);
        return start + (end - start) * t;
    }

    /// <summary>Eased blend: slow at both ends (the cubic 3t² - 2t³).</summary>
    public static float Hermite(float start, float end, float value)
    {
        float t = Clamp01(value);
        return Lerp(start, end, t * t * (3f - 2f * t));
    }

    private static float Clamp01(float value)
    {
        return value < 0f ? 0f : (value > 1f ? 1f : value);
    }
}
