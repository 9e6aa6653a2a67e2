/// <summary>
/// Game-wide tuning values; the gameplay code changes several of them at run time.
/// </summary>
public static class GlobalData
{
	// Stages per world (Forest, Desert, Tundra); worlds start at stage 0, 10 and 20.
	public static int[] WORLD_LENGTH = new int[] { 10, 10, 10 };

	// Stage indices that carry a treasure chest: the first stage (the tutorial's chest, opened once
	// the guided run clears it), mid-world in Desert and Tundra, and the last (boss) stage of each world.
	public static int[] CHESTS_ON_MAP = new int[] { 0, 9, 14, 19, 24, 29 };

	// Normal values; boost and fever raise them (2.3 / 18 and 30) and set them back.
	public static float BOOST_BULLETS_SPEED_MULTIPLER = 1.28f;
	public static float PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = 4.5f;

	// One of SettingPopup.PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array; the setting loads it.
	public static float SENSITIVITY_MULTIPLIER = 1f;

	// Side of the clone: 1 right, -1 left of the hero.
	public static int CLONE_DIRECTION = 1;

	// Pickup weights out of 100: 10 first, then warrior, then nothing.
	public static int WARRIOR_UP_PROBABILITY = 20;
	public static int PICKUP_NOTHING_PROBABILITY = 70;

	// Percent chance of a meteor at each roll.
	public static int METEOR_PROBABILITY = 30;
	public static bool IS_FIREBALL_ACTIVATED = true;

	// Minion hit points per zone of the current world (set from the level data).
	public static int[] ENEMY_BASE_HP_LIST = new int[0];

	// z positions of the ADJUST_LAYER layers, nearest last.
	public static float[] LAYER_ORDER = new float[] { 0f, -0.1f, -0.2f, -0.3f, -0.4f };

	// The hero's attack values; RamaSelector sets them from the hero's level.
	public static int RAMA_DEFAULT_BULLET_ATTACK_POWER = 10;
	public static float RAMA_DEFAULT_BULET_SHOOTING_SPEED = 0.3f;
}
