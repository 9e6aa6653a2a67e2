namespace SceneLoader
{
	/// <summary>
	/// The scenes AsyncSceneLoader switches between; it maps each to its scene name
	/// (Title, MapScene, GamePlay).
	/// </summary>
	public enum Scene
	{
		Title,
		Map,
		Gameplay,
	}
}
