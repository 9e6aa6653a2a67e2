/*
 * Static tables of the names of ground, obstacle and parallax assets.
 */
using UnityEngine;

public class ResStrings : MonoBehaviour {

	/// <summary>
	/// The ground and obstacle tables both have ten entries in matching order, so one index selects
	/// a pair; entries 0 and 4 name the same forest day assets.
	/// </summary>
	public static string[] GROUND_NAMES = new string[] {
		"Forest_Day_Loop_01",
		"Forest_Night_Loop_01",
		"Tundra_Day_Loop_01",
		"Dessert_Day_Loop_01",
		"Forest_Day_Loop_01",
		"Cave_Day_Loop_01",
		"Dessert_Night_Loop_01", 
		"Tundra_Night_Loop_01",
		"Temple_Day_Loop_01",
		"Lava_Day_Loop_01"
	};
	
	public static string[] OBSTACLE_NAMES = new string[] {
		"Obstacle_256_Foreset Day",
		"Obstacle_256_Foreset Night",
		"Obstacle_256_Tundra Day",
		"Obstacle_256_Desrt Day",
		"Obstacle_256_Foreset Day",
		"Obstacle_256_Cave",
		"Obstacle_256_Desrt night", 
		"Obstacle_256_Tundra night",
		"Obstacle_256_Temple",
		"Obstacle_256_Lava"
	};
	
	/// <summary>
	/// Seven parallax names in alphabetical order, which does not follow the ground table's order.
	/// </summary>
	public static string[] SIDES_NAMES = new string[] {
		"Paralax_Cave",
		"Paralax_Desert_Day",
		"Paralax_Desert_Night",
		"Paralax_Forest_Day",
		"Paralax_Forest_Night",
		"Paralax_Tundra_Day",
		"Paralax_Tundra_Night"
	};
	
}
