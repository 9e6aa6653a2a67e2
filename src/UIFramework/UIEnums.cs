/// <summary>
/// Leaderboard tabs; serialized on TabButton, so the values are fixed. The first is the tab shown
/// when the board opens.
/// </summary>
public enum TournamentTab
{
	Forest = 0,
	Desert = 1,
	Tundra = 2,
	Friend = 3
}

/// <summary>
/// Lobby tab buttons in the sorted child order of the tab group (LobbyUIContent).
/// </summary>
public enum LobbyIndex
{
	Summon = 0,
	Team = 1,
	Hero = 2,
	Shop = 3,
	Play = 4
}

/// <summary>
/// In-game announcement icons (GamePlayEventsUI.ShowIcon), in icon order.
/// </summary>
public enum UI_MessageType
{
	GetBombWorrior,
	GetIceWorrior,
	GetStoneWorrior,
	ZoneCompleted,
	GetLightingWorrior,
	GetClonePowerUp,
	GetPoisonWorrior,
	GetWindWarrior,
	GetFireWarrior,
	GetWaterWarrior
}

/// <summary>
/// Which of the two map nodes joined by the stage-clear trail is a boss stage.
/// </summary>
public enum StageBossIndex
{
	None,
	Previous,
	Current
}
