using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dresses the run for the zone's theme: the ground tiles' sprites (GamePlayMapManager registers
/// the four renderers of each tile in grounds) and the obstacle sprite that obstacles take on.
/// </summary>
public class GamePlayEnviromentMenager : MonoBehaviour {

	[Serializable]
	public class ThemeData {
		public WorldTheme theme;
		/// <summary>
		/// Sprites for the ground renderers, used in turn.
		/// </summary>
		public Sprite[] groundSprites;
		public Sprite obstacleSprite;
	}

	private static GamePlayEnviromentMenager _instance;

	public ThemeData[] themes;
	public List<SpriteRenderer> grounds = new List<SpriteRenderer>();
	public Sprite ObstacleSprite;

	public static GamePlayEnviromentMenager GetInstance() {
		return _instance;
	}

	void Awake() {
		_instance = this;
	}

	public void SetEnviroment(WorldTheme theme) {
		ThemeData data = null;
		for (int i = 0; themes != null && i < themes.Length; i++) {
			if (themes[i].theme == theme) {
				data = themes[i];
				break;
			}
		}
		if (data == null) {
			Debug.LogError("GamePlayEnviromentMenager: no data for theme " + theme);
			return;
		}

		ObstacleSprite = data.obstacleSprite;
		if (data.groundSprites == null || data.groundSprites.Length == 0) {
			return;
		}
		for (int i = 0; i < grounds.Count; i++) {
			grounds[i].sprite = data.groundSprites[i % data.groundSprites.Length];
		}
	}
}
