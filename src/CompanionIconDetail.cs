/*
 * UI detail panel for a companion icon. It picks an element sprite from the warrior type, writes
 * the level and shows one star per evolution step, and exposes the last-awakened instance through
 * the static Instance.
 */
using UnityEngine;

public class CompanionIconDetail : MonoBehaviour 
{
	public SpriteRenderer elementIcon;
	public TextMesh level;
	public Transform[] star;
	public Sprite[] element;
	public Bon_UIGrid grid;
	
	public static CompanionIconDetail Instance = null;
		
	void Awake () 
	{
		Instance = this;
	}
	
	public void SetDetailIcon(WarriorType _type , int _level , int evo )
	{
		Sprite e = null;
		
		// Types pair to slots: Bomb or Fire 0, Ice or Water 1, Lightning or Wind 2, Stone or
		// Poison 3; any other type leaves the sprite null.
		if(_type == WarriorType.Bomb || _type == WarriorType.Fire)
		{
			e = element[0];
		}
		else if(_type == WarriorType.Ice || _type == WarriorType.Water)
		{
			e = element[1];
		}
		else if(_type == WarriorType.Lightning || _type == WarriorType.Wind)
		{
			e = element[2];
		}
		else if(_type == WarriorType.Stone || _type == WarriorType.Poison)
		{
			e = element[3];
		}
		
		elementIcon.sprite = e;
		level.text = _level.ToString();
		
		for(int j=0 ; j < star.Length ; j++)
		{
			// Example: evo 2 with 5 stars activates stars 0 and 1 and deactivates 2 to 4.
			star[j].gameObject.SetActive(j < evo);
		}
	}
	
	public  void  Reposition() {
		grid.repositionNow = true;
	}
	
	void Destroy()
	{
		Instance = null;
	}
}
