/*
 * Turns level patterns into pooled game objects as the player advances. QueuePattern and
 * QueueSummonPattern pick a pattern from BitmapPatternLoader and push its objects, offset by a
 * spawn location, into two y-sorted queues: one for pickups and warriors, one for everything else.
 * CheckSpawnQueue and CheckPickupSpawnQueue later spawn the entries the given position has
 * reached, and ReleaseSpawnQueue spawns everything left at once. SpawnPattern and SummonPattern
 * instead spawn straight from the collector deserialized from xmlData. Both paths share a weighted
 * power-up roll with a timed lock on clone pickups, and Start must run first because it builds the
 * queues and loads the collector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RamaRun.Pattern;
using RamaRun;
using SequenceSystem;
using Pattern = BitmapPatternLoader.Pattern;
using PatternDirection = BitmapPatternLoader.PatternDirection;
using PatternDificulity = BitmapPatternLoader.PatternDificulity;
using PatternObjectType = BitmapPatternLoader.PatternObjectType;

/** Master-manager for the pattern manager, controlling the proper functioning of the pattern system.
*/
public class PatternManager : GarnoviaMonoBehaviour {
	// Constants.
	// - Fixed values.
	private const int HARD_PATTERN_ID_MODIFIER = 50000;
	/// <summary>
	/// Pattern ID bases step down by 10000 from hard: medium 40000, easy 30000, relief 20000,
	/// summon 10000 and coins 0. SpawnPattern adds the chosen pattern's index, so hard index 3
	/// becomes 50003.
	/// </summary>
	private const int MEDIUM_PATTERN_ID_MODIFIER = HARD_PATTERN_ID_MODIFIER - 10000;
	private const int EASY_PATTERN_ID_MODIFIER = MEDIUM_PATTERN_ID_MODIFIER - 10000;
	private const int RELIEF_PATTERN_ID_MODIFIER = EASY_PATTERN_ID_MODIFIER - 10000;
	private const int SUMMON_PATTERN_ID_MODIFIER = RELIEF_PATTERN_ID_MODIFIER - 10000;
	private const int COINS_PATTERN_ID_MODIFIER = SUMMON_PATTERN_ID_MODIFIER - 10000;
	// - Simulation values.
	private const int PARAM_COMPANION_POOL_INDEX = 23;
	/// <summary>
	/// SpawnCompanion places the companion this many units ahead of the player in y.
	/// </summary>
	private const int PARAM_COMPANION_SPAWN_DISTANCE = 18;
	// - Pre-calculated magic numbers.
	private const int summonPatternId = 5;

	// Variables to feed into Unity.
	public PoolObject enemyPrefab;
	public PoolObject coinPrefab;
	public PoolObject companionPrefab;
	public PoolObject obstaclePrefab;
	public PoolObject pickupClonePrefab;
	public TextAsset xmlData;
	/// <summary>
	/// While true, CheckPickupSpawnQueue spawns no random power-up from the pickup queue.
	/// </summary>
	public static bool isCloneSpawned = false;
	/// <summary>
	/// Applied to the clone pickup prefab's transform each time GetRandomPowerUp rolls a clone.
	/// </summary>
	private readonly Vector2 clonseScale = new Vector2 (0.6f, 0.6f);	// Scale for Game Play !

	// Class-wide variables.
	private Transform _cacheTransform;
	private PatternCollector _patternCollector;
	private PoolManager poolManager;
	private bool isInWorkshop = false;
	/// <summary>
	/// Cumulative weights for clone, companion and nothing, in that order; GetRandomPowerUp
	/// rebuilds them before every roll.
	/// </summary>
	private int[] _pickupsProbability;
	/// <summary>
	/// Pending objects at world positions, kept sorted by descending y so the nearest entry sits at
	/// the end.
	/// </summary>
	private List<QueueObject> spawnQueue;
	private List<QueueObject> spawnPickupQueue;
	/// <summary>
	/// Real ID and spawn y of each pattern SpawnPattern has placed.
	/// </summary>
	private List<PatternPointer> poolPositionStack;
	public GamePlayMapManager	_gamePlayMapManager;

	// Instance (singleton)
	private static PatternManager instance;
	public static PatternManager GetInstance() {
		return instance;
	}

	/** The awake function sets the instance of PatternManager.
	*/
	private void Awake() {
		// Awake runs before any Start, so other scripts can fetch the instance in their own Start.
		instance = this;
		_cacheTransform = transform;
	}
	
	/** Reset the instance to null (get rid of memory leaks).
	*/
	private void OnDestroy() {
		instance = null;
	}

	/** Starts the PatternManager.
	*/
	private void Start () {
		// SummonPattern uses a different enemy speed formula in this scene.
		isInWorkshop = Application.loadedLevelName.Equals("SequenceSystemWorkshop");

		poolManager = PoolManager.GetInstance();
		poolPositionStack = new List<PatternPointer>();
		spawnQueue = new List<QueueObject>();
		spawnPickupQueue = new List<QueueObject>();
		_gamePlayMapManager = GamePlayMapManager.instance;
		
		_pickupsProbability = new[] { 10, 10 + GlobalData.WARRIOR_UP_PROBABILITY, 
			10 + GlobalData.WARRIOR_UP_PROBABILITY + GlobalData.PICKUP_NOTHING_PROBABILITY };

		// Init loads the collector that SpawnPattern and SummonPattern index into; calling it
		// again reloads from xmlData.
		Init();
	}

	public void Init() {
		_patternCollector = PatternCollector.DeserializeTextAsset<PatternCollector> (xmlData);
	}

	/// <summary>
	/// Reports the map manager's current pattern ID; currentPosition does not affect the result.
	/// </summary>
	public string GetCurrentPattern(float currentPosition) {
		var result = string.Empty;

		result = GamePlayMapManager.instance.currentPatternID;
		return result;
	}

	/** Returns a random direction for the next pattern. Doesn't support the 'none' direction parameter.
	* @param lastestDifficulity the difficulity of the previous pattern
	* @param lastestDirection the previous pattern's direction
	* @param isConnected whether the next pattern connects to the previous one
	* @return random direction
	*/
	private PatternDirection GetNextPatternDirection(PatternDificulity lastestDifficulity, PatternDirection lastestDirection, bool isConnected) {
		// Stays None when no candidate list applies: a centre or None previous direction on an
		// unconnected pattern, or None when connected.
		var result = PatternDirection.None;
		PatternDirection[] patternDirections = null;

		// Connected patterns stay on the same side or move to the centre; from the centre any side
		// is allowed.
		if (isConnected) {
			switch (lastestDirection) {
				case PatternDirection.L:
				case PatternDirection.LC:
					patternDirections = new[] { PatternDirection.L, PatternDirection.LC, PatternDirection.C };
					break;

				case PatternDirection.R:
				case PatternDirection.RC:
					patternDirections = new[] { PatternDirection.R, PatternDirection.RC, PatternDirection.C };
					break;

				case PatternDirection.C:
					patternDirections = new[] { PatternDirection.LC, PatternDirection.RC, PatternDirection.L, PatternDirection.R };
					break;
			}
		} else {
			// Unconnected patterns switch to the opposite side, e.g. L or LC leads to R or RC.
			switch (lastestDirection) {
				case PatternDirection.L:
				case PatternDirection.LC:
					patternDirections = new[] { PatternDirection.R, PatternDirection.RC };
					break;
				
				case PatternDirection.R:
				case PatternDirection.RC:
					patternDirections = new[] { PatternDirection.L, PatternDirection.LC };
					break;
			}
		}

		if (patternDirections != null) {
			// Narrows the candidates to directions the loader holds for the previous difficulty,
			// then picks one uniformly.
			var p = BitmapPatternLoader.instance.GetPossibleDirections(lastestDifficulity, patternDirections);
			result = p[UnityEngine.Random.Range(0, p.Count)];
		}

		return result;
	}

	/// <summary>
	/// Discards pending entries without spawning them, whereas ReleaseSpawnQueue spawns them.
	/// </summary>
	public void ClearSpawningQueue() {
		spawnQueue.Clear();
		spawnPickupQueue.Clear();
	}

	public void CheckPickupSpawnQueue(float position, bool isNeedCompanion) {
		// Walks from the end, where the lowest y sits, so RemoveAt does not shift entries still to
		// be visited. Unlike CheckSpawnQueue it does not stop at the first entry ahead of
		// position.
		for(int i = spawnPickupQueue.Count - 1; i >= 0 ; i--) {
			if(position >= spawnPickupQueue[i].spawnPosition.y) {

				bool isCompanion		= false;
				bool isClone			= false;

				// Warrior entries always yield a companion; other pickups roll GetRandomPowerUp,
				// which may return nothing.
				if (spawnPickupQueue[i].objectData.type.Equals(PatternObjectType.Warrior)) {
					isCompanion = true;
				} 

				PoolObject powerUpObj	= isCompanion
										? companionPrefab
										: GetRandomPowerUp(out isCompanion, out isClone);

				// Companions take the first branch. In the else branch && binds tighter than ||,
				// so isCloneSpawned suppresses any other result, while a clone alone is suppressed
				// only in boost mode.
				if (isCompanion) {
					if (!isNeedCompanion) {
						powerUpObj = null;
					}
				} else if (isClone && GamePlayMapManager.IS_IN_BOOST_MODE || isCloneSpawned) {
					powerUpObj = null;
				}

				// Suppressed companions and clones stay queued and are rerolled on a later call;
				// an empty roll or any other suppressed result drops the entry.
				if (powerUpObj == null) {
					if (!isCompanion && !isClone) {
						spawnPickupQueue.RemoveAt(i);
					}
					continue;
				}

				// An entry passed by more than 4 units is discarded instead of spawned behind the
				// player; e.g. an entry at y 10 is dropped once position exceeds 14.
				if(position > spawnPickupQueue[i].spawnPosition.y + 4f) {
					spawnPickupQueue.RemoveAt(i);
				}
				else
				{
					GameObject spawnedObject	= poolManager.SpawnObject(powerUpObj);
					var objectData				= spawnPickupQueue[i].objectData;
					var rotation				= objectData.rotation;
					if (isCompanion) {
						spawnPickupQueue[i].spawnPosition.Set(spawnPickupQueue[i].spawnPosition.x, spawnPickupQueue[i].spawnPosition.y, 0f);
						InitCompanionData(spawnedObject.GetComponent<PickupCompanion>(), spawnPickupQueue[i].spawnPosition.x);
					}
					spawnedObject.transform.position = spawnPickupQueue[i].spawnPosition;
					spawnedObject.transform.eulerAngles = rotation;
					
					// Prevent children pollution.
					spawnedObject.transform.parent = null;
					
					spawnPickupQueue.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// Spawns every queued object whose y the position has reached, lowest first; since the list is
	/// sorted by descending y, the first entry still ahead ends the scan.
	/// </summary>
	public void CheckSpawnQueue(float position) {
		if (spawnQueue.Count <= 0) {
			return;
		}
		for(int i = spawnQueue.Count - 1; i >= 0; i--) {
			if(position < spawnQueue[i].spawnPosition.y) {
				break;
			}
			else {
				bool isEnemy			= false;
				bool isCoin				= false;
				var enemyMoveType		= MinionMovementType.moveNormal;
				PoolObject pref			= null;
				// Pickup and Warrior entries go to the pickup queue, so they have no case here;
				// any type without a prefab is skipped and stays queued.
				switch(spawnQueue[i].objectData.type) {
					case PatternObjectType.Minion: {
						isEnemy			= true;
						pref			= enemyPrefab;
						enemyMoveType	= MinionMovementType.moveNormal;
						break;
					}
					case PatternObjectType.MinionStatic: {
						isEnemy			= true;
						pref			= enemyPrefab;
						enemyMoveType	= MinionMovementType.moveStatic;
						break;
					}
					case PatternObjectType.MinionBackward: {
						isEnemy			= true;
						pref			= enemyPrefab;
						enemyMoveType	= MinionMovementType.MoveBackwards;
						break;
					}
					case PatternObjectType.Coin: {
						isCoin			= true;
						pref			= coinPrefab;
						break;
					}
					case PatternObjectType.Obstacle: {
						pref			= obstaclePrefab;
						break;
					}
					case PatternObjectType.SpiritOrb: {
						pref			= pickupClonePrefab;
						break;
					}
				}
				if(pref == null) {
					continue;
				}
				GameObject spawnedObject	= poolManager.SpawnObject(pref);
				var objectData				= spawnQueue[i].objectData;
				var rotation				= objectData.rotation;
				// Movement type must be set before Init; while the boss is present, minions take
				// the summon skin.
				if (isEnemy) {
					Enemy enemy				= spawnedObject.GetComponent<Enemy>();
					enemy.movementType		= enemyMoveType;
					enemy.Init();
					if (BossController.isAppeared) {
						enemy.ReSkinForSummon();
					}
				}
				if(isCoin) {
					spawnedObject.GetComponent<Coin>().ToggleCoinSize (false);
				}
				// Queue positions are already world positions, so no parent offset is applied.
				spawnedObject.transform.position = spawnQueue[i].spawnPosition;
				spawnedObject.transform.eulerAngles = rotation;
				// Prevent children pollution.
				spawnedObject.transform.parent = null;

				spawnQueue.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Spawns all remaining entries regardless of position, as CheckSpawnQueue would, except that
	/// Warrior entries in the main queue map to the companion prefab.
	/// </summary>
	public void ReleaseSpawnQueue() {
		if (spawnQueue.Count <= 0 && spawnPickupQueue.Count <= 0)
		{
			return;
		}
		
		for(int i = spawnQueue.Count - 1; i >= 0; i--)
		{
			bool isEnemy			= false;
			bool isCoin				= false;
			var enemyMoveType		= MinionMovementType.moveNormal;
			PoolObject pref			= null;
			switch(spawnQueue[i].objectData.type) {
				case PatternObjectType.Minion: {
					isEnemy			= true;
					pref			= enemyPrefab;
					enemyMoveType	= MinionMovementType.moveNormal;
					break;
				}
				case PatternObjectType.MinionStatic: {
					isEnemy			= true;
					pref			= enemyPrefab;
					enemyMoveType	= MinionMovementType.moveStatic;
					break;
				}
				case PatternObjectType.MinionBackward: {
					isEnemy			= true;
					pref			= enemyPrefab;
					enemyMoveType	= MinionMovementType.MoveBackwards;
					break;
				}
				case PatternObjectType.Coin: {
					isCoin			= true;
					pref			= coinPrefab;
					break;
				}
				case PatternObjectType.Obstacle: {
					pref			= obstaclePrefab;
					break;
				}
				case PatternObjectType.Warrior: {
					pref			= companionPrefab;
					break;
				}
				case PatternObjectType.SpiritOrb: {
					pref			= pickupClonePrefab;
					break;
				}
			}
			if(pref == null) {
				continue;
			}
			GameObject spawnedObject	= poolManager.SpawnObject(pref);
			var objectData				= spawnQueue[i].objectData;
			var rotation				= objectData.rotation;
			if (isEnemy) {
				Enemy enemy				= spawnedObject.GetComponent<Enemy>();
				enemy.movementType		= enemyMoveType;
				enemy.Init();
				if (BossController.isAppeared) {
					enemy.ReSkinForSummon();
				}
			}
			if (isCoin) {
				spawnedObject.GetComponent<Coin>().ToggleCoinSize (false);
			}
			spawnedObject.transform.position = spawnQueue[i].spawnPosition;
			spawnedObject.transform.eulerAngles = rotation;
			// > Prevent children pollution from poorly behaved scripts.
			spawnedObject.transform.parent = null;
			spawnQueue.RemoveAt(i);
		}
		
		// Every pickup-queue entry becomes a companion here, with no power-up roll and no
		// companion icon setup.
		for(int i = spawnPickupQueue.Count - 1; i >= 0; i--)
		{
			GameObject spawnedObject	= poolManager.SpawnObject(companionPrefab);
			spawnPickupQueue[i].spawnPosition.Set(spawnPickupQueue[i].spawnPosition.x, spawnPickupQueue[i].spawnPosition.y, 0f);
			spawnedObject.transform.position = spawnPickupQueue[i].spawnPosition;
			// Prevent children pollution.
			spawnedObject.transform.parent = null;
			spawnPickupQueue.RemoveAt(i);
		}
		
	}
	
	/// <summary>
	/// Picks a pattern of the given difficulty that fits in remainLength and queues its objects
	/// relative to spawnLocation. It returns the pattern's length so the caller can advance by it,
	/// and outLastPattern feeds the next call's direction and repeat checks.
	/// </summary>
	public int QueuePattern(PatternDificulity dificulity, Vector3 spawnLocation, int remainLength, bool isConnected,
	                        Pattern lastPattern, out Pattern outLastPattern) {
		_cacheTransform.position 	= spawnLocation;
		// Difficulty R always uses the centre direction; other difficulties derive it from the
		// previous pattern.
		var direction 				= dificulity.Equals (PatternDificulity.R)
						 			? PatternDirection.C
						 			: GetNextPatternDirection (lastPattern.dificulity, lastPattern.direction, isConnected);
		var allPattern 				= BitmapPatternLoader.instance.GetPatterns (dificulity, direction);
		var useIndex 				= 0;
		var isFound 				= false;
		
		// The scan stops at the first pattern longer than remainLength, so it relies on the list
		// being ordered by length; e.g. lengths 4, 6, 9 with remainLength 7 leave useIndex at 1.
		for (int i = 0; i < allPattern.Count; i++) {
			if (allPattern [i].length <= remainLength) {
				isFound 			= true;
				useIndex 			= i;
			} else {
				break;
			}
		}

		// Handler for edge cases.
		if (!isFound) {
			// No pattern in this direction fits, so the search widens to every direction of this
			// difficulty; if none fits there either, useIndex stays 0.
			allPattern 				= BitmapPatternLoader.instance.GetPatterns (dificulity);
			
			for (int i = 0; i < allPattern.Count; i++) {
				if (allPattern [i].length <= remainLength) {
					useIndex 		= i;
				} else {
					break;
				}
			}
		}

		// Recomputes the last fitting index over whichever list is now in use.
		for (int i = 0; i < allPattern.Count; i++) {
			if (allPattern[i].length <= remainLength) {
				useIndex			= i;
			} else {
				break;
			}
		}
		
		// Incrementing turns the index into an exclusive bound, so in the example above the choice
		// is index 0 or 1. A roll that repeats the previous pattern's ID steps to the next index.
		useIndex 					= RandomExcept (0, ++useIndex, allPattern, lastPattern.ID);
		outLastPattern 				= allPattern[useIndex];
		
		// Pickups and warriors go to the pickup queue, where power-up and companion checks happen
		// when reached; all else goes to the main queue.
		for (int i = 0; i < allPattern[useIndex].objectDatas.Count; i++) {
			if (  allPattern[useIndex].objectDatas[i].type.Equals(PatternObjectType.Pickup) 
				|| allPattern[useIndex].objectDatas[i].type.Equals(PatternObjectType.Warrior)) {
				// ok, it's a pickup or a spirit
				spawnPickupQueue.Add(new QueueObject {
					spawnPosition = spawnLocation + allPattern[useIndex].objectDatas[i].position,
					objectData = allPattern[useIndex].objectDatas[i]
				});
			} else { 
				// maybe it's a spirit, a coin or a enemy
				spawnQueue.Add(new QueueObject {
					spawnPosition = spawnLocation + allPattern[useIndex].objectDatas[i].position,
					objectData = allPattern[useIndex].objectDatas[i]
				});
			}
		}
		
		// Descending y keeps the lowest entry at the end, where the reverse loops in the Check
		// methods start, and merges these entries with any still pending from earlier patterns.
		spawnQueue.Sort (
			(QueueObject p1, QueueObject p2) => 
			{ return p2.spawnPosition.y.CompareTo (p1.spawnPosition.y); }
		);
		
		spawnPickupQueue.Sort (
			(QueueObject p1, QueueObject p2) =>
			{ return p2.spawnPosition.y.CompareTo (p1.spawnPosition.y); }
		);
		
		return allPattern [useIndex].length;
	}
	
	/// <summary>
	/// Queues one pattern chosen by its hex code; if the lookup throws, nothing is queued,
	/// outLastPattern is a fresh Pattern and 0 is returned.
	/// </summary>
	public int QueueSummonPattern(int patternHexCode, Vector3 spawnLocation, out Pattern outLastPattern) {
		Pattern curPattern;
		try {
			curPattern 				= BitmapPatternLoader.instance.GetPatterns (patternHexCode);
		} catch (System.Exception) {
			outLastPattern 			= new Pattern ();
			return 0;
		}
		
		outLastPattern 				= curPattern;
		// The cache transform moves to the pattern's far end, while the objects are still offset
		// from spawnLocation itself.
		_cacheTransform.position 	= spawnLocation + new Vector3(0, curPattern.length);
		for (int i = 0; i < curPattern.objectDatas.Count; i++) {
			if (  curPattern.objectDatas[i].type.Equals(PatternObjectType.Pickup) 
				|| curPattern.objectDatas[i].type.Equals(PatternObjectType.Warrior)) {
				// ok, it's a pickup or a spirit
				spawnPickupQueue.Add(new QueueObject {
					spawnPosition = spawnLocation + curPattern.objectDatas[i].position,
					objectData = curPattern.objectDatas[i]
				});
			} else { 
				// maybe it's a spirit, a coin or a enemy
				spawnQueue.Add(new QueueObject {
					spawnPosition = spawnLocation + curPattern.objectDatas[i].position,
					objectData = curPattern.objectDatas[i]
				});
			}
		}

		spawnQueue.Sort (
			(QueueObject p1, QueueObject p2) => 
			{ return p2.spawnPosition.y.CompareTo (p1.spawnPosition.y); }
		);
		
		spawnPickupQueue.Sort (
			(QueueObject p1, QueueObject p2) =>
			{ return p2.spawnPosition.y.CompareTo (p1.spawnPosition.y); }
		);
	
		return curPattern.length;
	}

	/// <summary>
	/// Spawns a collector pattern at once instead of queueing it, and returns the chosen index
	/// within its group, or lastestID when no group has the type.
	/// </summary>
	public int SpawnPattern(PatternCollector.PatternType patternType, bool isNeedCompanion, int lastestID, Vector3 spawnLocation) {
		
		_cacheTransform.position	= spawnLocation;
		var patternID				= lastestID;
		
		// Each group of the requested type spawns one pattern, so the returned ID comes from the
		// last matching group.
		for(int i = 0; i < _patternCollector.patterns.Count; i++) {
			if(_patternCollector.patterns[i].patternType.Equals(patternType)) {
				int rand			= RandomExcept(0, _patternCollector.patterns[i].patternData.Count, lastestID);
				patternID			= rand;
				int realID			= rand + ((patternType.Equals(PatternCollector.PatternType.Coins)) ? COINS_PATTERN_ID_MODIFIER
				                             : ((patternType.Equals(PatternCollector.PatternType.Easy)) ? EASY_PATTERN_ID_MODIFIER
				                                : ((patternType.Equals(PatternCollector.PatternType.Hard)) ? HARD_PATTERN_ID_MODIFIER 
				                                                                                     : ((patternType.Equals(PatternCollector.PatternType.Medium)) ? MEDIUM_PATTERN_ID_MODIFIER
				                                                                                        : ((patternType.Equals(PatternCollector.PatternType.Relief)) ? RELIEF_PATTERN_ID_MODIFIER
				                                                                                           : SUMMON_PATTERN_ID_MODIFIER)))));
				
				// Records the real ID and the spawn y of this pattern.
				poolPositionStack.Add(new PatternPointer(realID, spawnLocation.y));
				for(int j = 0; j < _patternCollector.patterns[i].patternData[rand].objectData.Count; j++) {
					bool isEnemy		= false;
					bool isCompanion	= false;
					bool isClone		= false;
					PoolObject pref		= null;
					switch(_patternCollector.patterns[i].patternData[rand].objectData[j].type) {
						case PatternCollector.PatternObjectType.Enemy: {
							isEnemy			= true;
							pref			= enemyPrefab;
							break;
						}
						case PatternCollector.PatternObjectType.Coin: {
							pref			= coinPrefab;
							break;
						}
						case PatternCollector.PatternObjectType.Companion: {
							pref			= GetRandomPowerUp(out isCompanion, out isClone);
							break;
						}
						case PatternCollector.PatternObjectType.Obstacle: {
							pref			= obstaclePrefab;
							break;
						}
					}
					// Companions are skipped when not needed and clones in boost mode; an empty
					// roll leaves a null prefab and is skipped too.
					if(pref == null || (isCompanion && isNeedCompanion != true) || (isClone && GamePlayMapManager.IS_IN_BOOST_MODE)) {
						continue;
					}
					GameObject spawnedObject	= poolManager.SpawnObject(pref);
					// Parenting to the cache transform at spawnLocation makes the pattern position
					// local to it; unparenting afterwards keeps the resulting world position.
					spawnedObject.transform.parent = _cacheTransform;
					var objectData			= _patternCollector.patterns[i].patternData[rand].objectData[j];
					var position			= objectData.position;
					var rotation			= objectData.rotation;
					
					if(isEnemy && !isClone) {
						Enemy enemy			= spawnedObject.GetComponent<Enemy>();
						// Collector-spawned enemies all get this fixed speed.
						enemy.moveSpeed		= 0.85f;
						if (patternType.Equals(PatternCollector.PatternType.Summon)) {
							enemy.ReSkinForSummon();
						}
					}
					// Pattern z values are scaled down by 1000, e.g. 500 becomes 0.5.
					position.z /= 1000f;
					// Companions sit at z 0; localPosition is set before InitCompanionData so the
					// icon uses the companion's world x.
					if(isCompanion) {
						position.z			= 0f;
						spawnedObject.transform.localPosition			= position;
						InitCompanionData(spawnedObject.GetComponent<PickupCompanion>(), spawnedObject.GetComponent<PickupCompanion>().transform.position.x);
					}
					spawnedObject.transform.localPosition = position;
					spawnedObject.transform.eulerAngles = rotation;
					
					// Prevent children pollution.
					spawnedObject.transform.parent = null;
				}
			}
		}
		
		return patternID;
	}
	
	/// <summary>
	/// Spawns one column of the summon group as enemies at spawnLocation's y, with vibration if
	/// enabled and a war horn sound.
	/// </summary>
	public void SummonPattern(SummonReleaseColumn column, Vector3 spawnLocation, float _moveSpeed) {
		if (SettingPopup.isVibrationEnable) {
			Handheld.Vibrate ();
		}
		
		MasterAudio.PlaySound ("SFX-War Horn FX");
		// x is zeroed, so only the pattern's own x offsets set horizontal placement.
		_cacheTransform.position 			= new Vector3(0, spawnLocation.y, spawnLocation.z);
		// Left uses the group's first pattern data; any other column uses the second.
		int spawningIndex					= (column.Equals (SummonReleaseColumn.Left)) ? 0 : 1;
		
		// summonPatternId selects the collector group used for summons.
		for (int j = 0; j < _patternCollector.patterns [summonPatternId].patternData [spawningIndex].objectData.Count; j++) {
			GameObject spawnedObject					= poolManager.SpawnObject (enemyPrefab);
			spawnedObject.transform.parent				= _cacheTransform;
			Vector3 position							= _patternCollector.patterns [summonPatternId].patternData [spawningIndex].objectData [j].position;
			Vector3 rotation							= _patternCollector.patterns [summonPatternId].patternData [spawningIndex].objectData [j].rotation;
			
			position.z									/= 1000;
			spawnedObject.transform.localPosition		= position;
			spawnedObject.transform.eulerAngles			= rotation;
			
			// Prevent children pollution.
			spawnedObject.transform.parent				= null;
			
			Enemy enemy									= spawnedObject.GetComponent<Enemy> ();
			// Outside the workshop scene speed is 0.85 times _moveSpeed, e.g. 2 gives 1.7; the
			// workshop scene adds a base of 1 to a speed scaled by the forward-speed multiplier.
			enemy.moveSpeed								= (isInWorkshop) ? ((1f) + GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER*0.75f*_moveSpeed) : ((0.85f) * _moveSpeed);
			enemy.ReSkinForSummon ();
		}
	}
	
	/// <summary>
	/// Rolls clone, companion or nothing by cumulative weight; a pending guaranteed companion for
	/// the current zone overrides the roll.
	/// </summary>
	protected PoolObject GetRandomPowerUp(out bool isCompanion, out bool isClone)
	{
		PoolObject result = null;
		isCompanion = false;
		isClone = false;
		
		// Clone weight drops to 0 while a clone is active, or in boost mode while cloning is
		// locked, so the roll can only pick companion or nothing.
		if (PowerUpManager.isCloned || (GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.ALLOW_TO_CLONE)) {
			_pickupsProbability[0] = 0;
		} else {
			_pickupsProbability[0] = 10;
		}
		
		_pickupsProbability[1] = _pickupsProbability[0] + GlobalData.WARRIOR_UP_PROBABILITY;
		_pickupsProbability[2] = _pickupsProbability[0] + GlobalData.WARRIOR_UP_PROBABILITY + GlobalData.PICKUP_NOTHING_PROBABILITY;
		
		var pickupType = 0;
		// The first threshold above the scaled roll wins: with thresholds 10, 30 and 100, a ratio
		// of 25 gives index 1, a companion, and 50 gives index 2, nothing.
		var ratio = UnityEngine.Random.value * _pickupsProbability[2];
		
		for (int i = 0; i < _pickupsProbability.Length; i++) {
			if (_pickupsProbability[i] > ratio) {
				pickupType = i;
				break;
			}
		}
		
		// Picking a clone locks further clones for three seconds through LockClone.
		if (pickupType.Equals(0)) {
			result = pickupClonePrefab;
			result.transform.localScale = clonseScale;
			PowerUpManager.ALLOW_TO_CLONE = false;
			StartCoroutine("LockClone");
			isClone = true;
		} else if (pickupType.Equals(1)) {
			isCompanion = true;
			result = companionPrefab;
		}
		
		if (_gamePlayMapManager != null) {
			// Zones 0 to 4 can each force one companion once currentDistance reaches that zone's
			// length; clearing the flag keeps it from firing again.
			if (_gamePlayMapManager.CurrentZone < 5 && _gamePlayMapManager.isGuaranteeCompanion[_gamePlayMapManager.CurrentZone])
			{
				if(_gamePlayMapManager.currentDistance >= _gamePlayMapManager.lengthGenCompanion[_gamePlayMapManager.CurrentZone])
				{
					result = companionPrefab;
					_gamePlayMapManager.isGuaranteeCompanion[_gamePlayMapManager.CurrentZone] = false;
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Shows the UI marker at spawnPosX, then sets the pickup's icon.
	/// </summary>
	protected void InitCompanionData (PickupCompanion companion, float spawnPosX) {
		GamePlayEventsUI.instance.ShowNewWorriorPositionIcon(spawnPosX);
		companion.SetWarriorsPickupIcon ();
	}

	/// <summary>
	/// Spawns a companion from the pool 18 units ahead of the player in y at z 0.
	/// </summary>
	public void SpawnCompanion () {
		Vector3 curPlayerPosition = PlayerController.instance.transform.position;
		var toSpawnPos = new Vector3 (curPlayerPosition.x, curPlayerPosition.y + PARAM_COMPANION_SPAWN_DISTANCE, 0);
		var companion = (GameObject) poolManager.SpawnByIndex (PARAM_COMPANION_POOL_INDEX, toSpawnPos, new Quaternion ());
		companion.transform.parent = null;
		var pickupCompanion = companion.GetComponent<PickupCompanion> ();
		InitCompanionData (pickupCompanion, 0f);
	}

	/// <summary>
	/// Started by name from GetRandomPowerUp; restores cloning three seconds later.
	/// </summary>
	private IEnumerator LockClone () {
		yield return new WaitForSeconds (3f);
		PowerUpManager.ALLOW_TO_CLONE = true;
	}
	
	#region Tools
	/// <summary>
	/// Draws from [min, max) and shifts results at or above except up by one, wrapping to 0: with
	/// min 0, max 5 and except 2, rolls 2, 3, 4 give 3, 4, 0, so 2 is not returned. An except
	/// outside the range leaves rolls unchanged.
	/// </summary>
	public int RandomExcept(int min, int max, int except) {
		var result = UnityEngine.Random.Range (min, max);
		
		if (result >= except) {
			result = (result + 1) % max;
		}
		return result;
	}
	
	/// <summary>
	/// Draws an index in [min, max) and moves to the next index, wrapping to 0, when that pattern's
	/// ID equals except; any exception is reported to Crittercism and logged.
	/// </summary>
	public int RandomExcept(int min, int max, List<Pattern> patterns, string except) {
		var result = UnityEngine.Random.Range (min, max);
		try {
			if (patterns[result].ID.Equals (except)) {
				result = (result + 1) % max;
			}
		} catch (System.Exception ex) {
			CrittercismAndroid.LogHandledException (ex);
			UnityEngine.Debug.LogError (ex);
			UnityEngine.Debug.LogError (result);
			UnityEngine.Debug.LogError (except);
			UnityEngine.Debug.LogError (patterns.Count);
			UnityEngine.Debug.LogError (patterns[result]);
			UnityEngine.Debug.LogError (patterns[result].length);
			UnityEngine.Debug.LogError (patterns[result].ID.Equals (except));
			UnityEngine.Debug.LogError (result = (result + 1) % max);
		}
		return result;
	}
	#endregion
	
	/// <summary>
	/// Pairs a real pattern ID with the y where SpawnPattern placed it.
	/// </summary>
	private struct PatternPointer {
		public int patternID;
		public float position;
		
		public PatternPointer(int patternID, float position) {
			this.patternID							= patternID;
			this.position							= position;
		}
	}
	
	/// <summary>
	/// A queued spawn: world position plus the pattern entry that supplies type and rotation.
	/// </summary>
	private struct QueueObject {
		public Vector3 spawnPosition;
		public Pattern.ObjectData objectData;
	}

}
