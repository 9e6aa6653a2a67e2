/// <summary>Popup panel depths (channels) used by name.</summary>
public static class UI_DEPTH
{
	public const int C = 90;
	public const int UITITAN = 100;
}

/// <summary>Popup background indexes used by name.</summary>
public static class UI_LAYER
{
	public const int POPUP = 5;
}

public static class StarPerLevel
{
	// First stage index of the star count: stars are counted from stage 0.
	public const int PerStageTerm = 0;
}

/// <summary>Depths of the UIPanelManager panels that hold named contents.</summary>
public enum ContentDepthValue
{
	HUD = 7,
}
