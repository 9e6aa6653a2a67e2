/*
 * Re-arms an obstacle segment for reuse. Start collects the Enemy components among zOrderObjects
 * and links each one back to this restarter. Reset gives every enemy a type, a theme-based element
 * and health from the shared GlobalEnemyData, moves every object to a fixed depth and sends it
 * Enable. It then decides what fills the companion slot: a companion, the clone power-up or
 * nothing. GlobalEnemyData must be assigned before Reset runs.
 */
using System.Collections;
using System.Linq;

using UnityEngine;

public class ObstacleRestarter : MonoBehaviour
{
	/// <summary>
	/// Shared by all restarters. SetupEnemyData changes it for each enemy, so it must be set before
	/// any Reset.
	/// </summary>
	public static EnemyData GlobalEnemyData;
	/// <summary>
	/// Static flag that this class sets after the 50% companion spawn and never clears, so that
	/// path then stays closed for every restarter.
	/// </summary>
	public static bool COMPANIEN_SPAWNED = false;
	public GameObject[] zOrderObjects;
	public GameObject Companien;
	private PickupCompanion _pickupCompanionType;
	public GameObject clone_powerUpItem;
	private GamePlayMapManager _gamePlayMapManager;
	private Enemy[] enemies;

	void Start()
	{
		if (Companien)
		{
			_pickupCompanionType = Companien.GetComponent<PickupCompanion>();
		}
		var _enemyList = new System.Collections.Generic.List<Enemy>();
		// Only entries carrying an Enemy are kept, and the back-reference lets each enemy reach
		// this restarter.
		foreach (GameObject _entry in zOrderObjects.Where(_entry => _entry.GetComponent<Enemy>() != null))
		{
			Enemy _enemy = _entry.GetComponent<Enemy>();
			_enemy.parentObstacleRestarter = this;
			_enemyList.Add(_enemy);
		}
		enemies = _enemyList.ToArray();
		_gamePlayMapManager = GamePlayMapManager.instance;
	}

	public Enemy[] GetCurrentEnemyArray()
	{
		return enemies;
	}

	void SetupEnemyData()
	{
		// This is the shared static instance, so its theme is put back after each enemy so that
		// later enemies start from the same theme.
		EnemyData _enemyData = GlobalEnemyData;
		WorldTheme _baseTheme = _enemyData.WorldTheme;
		foreach (Enemy _enemy in enemies)
		{
			_enemy.enabled = true;
			_enemyData.RandomEnemyType();
			// An OtherColor enemy takes a theme from another group. In DESERT, for example, the
			// list is FOREST, FORESTNIGHT, TEMPLE, TUNDRA, TUNDRANIGHT, CAVE, TEMPLE, so TEMPLE
			// comes up 2 times in 7.
			if (_enemyData.enemyType == EnemyData.EnemyType.OtherColor)
			{
				var themeList = new System.Collections.Generic.List<WorldTheme>();
				if ((_enemyData.WorldTheme != WorldTheme.FOREST) && (_enemyData.WorldTheme != WorldTheme.FORESTNIGHT))
				{
					themeList.Add(WorldTheme.FOREST);
					themeList.Add(WorldTheme.FORESTNIGHT);
					themeList.Add(WorldTheme.TEMPLE);
				}
				if ((_enemyData.WorldTheme != WorldTheme.TUNDRA) && (_enemyData.WorldTheme != WorldTheme.TUNDRANIGHT) && (_enemyData.WorldTheme != WorldTheme.CAVE))
				{
					themeList.Add(WorldTheme.TUNDRA);
					themeList.Add(WorldTheme.TUNDRANIGHT);
					themeList.Add(WorldTheme.CAVE);
				}
				if ((_enemyData.WorldTheme != WorldTheme.DESERT) && (_enemyData.WorldTheme != WorldTheme.DESERTNIGHT) && (_enemyData.WorldTheme != WorldTheme.LAVA))
				{
					themeList.Add(WorldTheme.DESERT);
					themeList.Add(WorldTheme.DESERTNIGHT);
					themeList.Add(WorldTheme.LAVA);
				}
				if (_enemyData.WorldTheme != WorldTheme.TEMPLE)
				{
					themeList.Add(WorldTheme.TEMPLE);
				}
				int _themeRandomNumber = Random.Range(0, themeList.Count);
				_enemyData.WorldTheme = themeList[_themeRandomNumber];
			}

			// Health is set from the current world and zone before the skin, which scales it for a
			// Stronger minion, so the zone must be a valid index into minionhp.
			_enemy._base_hp = _gamePlayMapManager.CurrentWorld.minionhp[_gamePlayMapManager.CurrentZone];
			_enemy.ChangeSpriteSkin(_enemyData);

			// setting element
			Element _element = Element.None;
			if ((_enemyData.WorldTheme == WorldTheme.FOREST) || (_enemyData.WorldTheme == WorldTheme.FORESTNIGHT))
			{
				_element = Element.Earth;
			}
			else if ((_enemyData.WorldTheme == WorldTheme.TUNDRA) || (_enemyData.WorldTheme == WorldTheme.TUNDRANIGHT) || (_enemyData.WorldTheme == WorldTheme.CAVE))
			{
				_element = Element.Water;
			}
			else if ((_enemyData.WorldTheme == WorldTheme.DESERT) || (_enemyData.WorldTheme == WorldTheme.DESERTNIGHT) || (_enemyData.WorldTheme == WorldTheme.LAVA))
			{
				_element = Element.Fire;
			}
			else if (_enemyData.WorldTheme == WorldTheme.TEMPLE)
			{
				_element = Element.Wind;
			}
			_enemy.ChangeElement(_element);

			// hp is copied only after ChangeSpriteSkin and ChangeElement, so any change those
			// calls make to _base_hp carries into hp.
			_enemy.hp = _enemy._base_hp;
			_enemyData.WorldTheme = _baseTheme;
		}
	}

	public void Reset()
	{
		SetupEnemyData();

		// Depth sets draw order: coinPivot goes to z 5.2, companien to -0.2 and everything else to
		// 0.2, keeping x and y. The Enable message is skipped quietly by objects that lack that
		// method.
		foreach (GameObject _entry in zOrderObjects)
		{
			if (_entry.name == "coinPivot")
			{
				_entry.transform.position = new Vector3(
							_entry.transform.position.x,
							_entry.transform.position.y,
							5.2f);
				_entry.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
			}
			else if (_entry.name == "companien")
			{
				_entry.transform.position = new Vector3(
							_entry.transform.position.x,
							_entry.transform.position.y,
							-0.2f);

				_entry.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				_entry.transform.position = new Vector3(
							_entry.transform.position.x,
							_entry.transform.position.y,
							0.2f);

				_entry.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
			}
		}

		if (Companien)
		{
			// Random.Range(0, 2) returns 0 or 1, so this is a 50% roll that is taken only while no
			// companion has come from this path.
			if(!COMPANIEN_SPAWNED && Random.Range(0,2) == 1){
				Companien.SetActive(true);
				GamePlayEventsUI.instance.ShowNewWorriorPositionIcon(Companien.transform.position.x);
				_pickupCompanionType.SetWarriorsPickupIcon();
				COMPANIEN_SPAWNED = true;
			} else {
				// The roll is 0–99. With WARRIOR_UP_PROBABILITY = 20, a roll of 0–19 shows a
				// companion, 20–29 spawns the clone power-up if cloning is allowed and boost mode
				// is off, and anything else hides the slot.
				int randomPowerUPType = (int)(Random.value * 100);
				if (randomPowerUPType < GlobalData.WARRIOR_UP_PROBABILITY)
				{
					Companien.SetActive(true);
					GamePlayEventsUI.instance.ShowNewWorriorPositionIcon(Companien.transform.position.x);
					_pickupCompanionType.SetWarriorsPickupIcon();
				}
				else if (randomPowerUPType < 10 + GlobalData.WARRIOR_UP_PROBABILITY && !PowerUpManager.isCloned && !GamePlayMapManager.IS_IN_BOOST_MODE && PowerUpManager.ALLOW_TO_CLONE)
				{
					Companien.SetActive(false);
					Instantiate(clone_powerUpItem, Companien.transform.position, Companien.transform.rotation);
					// ALLOW_TO_CLONE blocks further clones until LockClone sets it back 3 seconds
					// later.
					PowerUpManager.ALLOW_TO_CLONE = false;
					StartCoroutine("LockClone");
				}
				else
				{
					Companien.SetActive(false);
				}
			}
		}
	}
	IEnumerator LockClone()
	{
		yield return new WaitForSeconds(3f);
		PowerUpManager.ALLOW_TO_CLONE = true;
	}
}
