/// <summary>
/// Named background indexes passed to Show. BonUI_StandardPopup does not pick a background by
/// index, so only the names matter.
/// </summary>
public partial class BonUI_PopupContent
{
	public enum Layer
	{
		LAYER_GAMEPLAY = 1,
		LAYER_COMPANION = 2
	}

	public enum ZoneIndex
	{
		LEVEL_2 = 2,
		LEVEL_4 = 4
	}
}
