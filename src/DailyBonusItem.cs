/*
 * One daily reward row parsed from the JSON table, with its weighting and table index.
 */
using UnityEngine;

public class DailyBonusItem {
	public int day;
	public DailyBonusItemType type;
	public int level;
	public DailyBonusItemElement element;
	public int value;
	public int prereqMin;
	public int prereqMax;
	public int weighting;
	public int id;
}
