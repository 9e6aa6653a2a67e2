/*
 * Controls a pooled companion pickup. Show and Hide call Enable and Disable, which switch its
 * collider, three sprite renderers and animation on or off and add it to or remove it from the
 * animator-freezer list. Enable does nothing once the player has collected five companions.
 * SetWarriorsPickupIcon rolls the warrior type and level and shows the matching icon; scenes whose
 * name contains Workshop always get a level-1 Bomb. The level comes from a weighted table for the
 * current world.
 */
using UnityEngine;

public class PickupCompanion : PoolObject, IHideAbleContent
{
	public WarriorType type = WarriorType.None;
	public int lvl = 1;
	public int evo = 0;
	public bool isActive = true;
	public bool hasBeenPickedUp = false;

	public Sprite[] pickupIconSprite;
	public SpriteRenderer elementIcon;

	private SpriteRenderer _renderer_01;
	private SpriteRenderer _renderer_02;
	private SpriteRenderer _renderer_03;
	public Animation _animation;


	private void Awake()
	{
		// These child paths must exist under this object, or Awake fails with a null reference.
		_renderer_01 = base.transform.Find("animator/Help_text").GetComponent<SpriteRenderer>();
		_renderer_02 = base.transform.Find("animator/monkey_friend").GetComponent<SpriteRenderer>();
		_renderer_03 = base.transform.Find("animator/LightEffect").GetComponent<SpriteRenderer>();

		_animation = transform.FindChild("animator").GetComponent<Animation>();
		if (AnimatorFreezer.controller)
			AnimatorFreezer.controller.freezeAbleObject.Add(gameObject);
	}

	public void Freeze(bool isEnable)
	{
		// true lets the animation run and false freezes it.
		_animation.enabled = isEnable;
	}

	public void Disable()
	{
		isActive = false;

		collider.enabled = false;

		_renderer_01.enabled = false;
		_renderer_02.enabled = false;
		_renderer_03.enabled = false;

		if (AnimatorFreezer.controller)
			AnimatorFreezer.controller.freezeAbleObject.Remove(gameObject);
		_animation.Stop();
	}

	void Enable()
	{
		// Once companiensCollected reaches 5, this returns early and leaves the pickup as it was.
		if (GamePlayPlayerData.instance != null && GamePlayPlayerData.instance.companiensCollected >= 5)
		{
			return;
		}
		hasBeenPickedUp = false;
		isActive = true;

		collider.enabled = true;


		_renderer_01.enabled = true;
		_renderer_02.enabled = true;
		_renderer_03.enabled = true;

		SetWarriorsPickupIcon();

		if (AnimatorFreezer.controller != null)
			AnimatorFreezer.controller.freezeAbleObject.Add(gameObject);
		_animation.Play();
	}

	public void SetWarriorsPickupIcon()
	{
		if (Application.loadedLevelName.Contains("Workshop"))
		{
			type = WarriorType.Bomb;
			lvl = 1;
			evo = 1;
			// pickupIconSprite is indexed by the WarriorType value, so it needs an entry for every
			// type that can be rolled.
			_renderer_02.sprite = pickupIconSprite[(int)type];
		}
		else
		{
			type = BonSinglatonTemplate<Bon_LevelDataCenter>.instance.WarriorPickupPossibility.GetRandomWarriorType();
			lvl = RandomLevelCompanion() + 1;
			// Each block of ten levels raises evo by one, for example lvl 15 gives floor(14 / 10)
			// + 1 = 2.
			evo = Mathf.FloorToInt((lvl - 1) / 10f) + 1;
			_renderer_02.sprite = pickupIconSprite[(int)type];
		}
	}

	public int RandomLevelCompanion()
	{
		int result = 0;
		int _currentWorld = PlayerData.GetCurrentWorld();
		int _currentZone = GamePlayMapManager.instance.CurrentZone;
		int _possibiltyArrayLength = BonSinglatonTemplate<Bon_LevelDataCenter>.instance.WarriorPickupPercentage[_currentWorld].level.GetLength(1);
		int _totalPosibility = 0;
		// Each zone adds 1000 and each star line adds 800 to the weight of every level, which
		// evens out the odds at higher zones.
		int _sectionProbablity = _currentZone * 1000;
		int _sectionLineProbablity = StarLineManager.instance.starLineCounter * 800;

		int[] possibilities = new int[_possibiltyArrayLength];
		for (int i = 0; i < _possibiltyArrayLength; i++)
		{
			// possibilities holds running totals. For example, weights 5000 and 3000 in zone 1
			// with no star lines give 6000 and 10000.
			_totalPosibility += BonSinglatonTemplate<Bon_LevelDataCenter>.instance.WarriorPickupPercentage[_currentWorld].level[0, i] + _sectionProbablity + _sectionLineProbablity;
			possibilities[i] = _totalPosibility;
		}
		// The roll picks the first running total it does not exceed, and index i becomes level i +
		// 1 in SetWarriorsPickupIcon.
		int _rndProb = UnityEngine.Random.Range(1, _totalPosibility);

		for (int i = 0; i < possibilities.Length; i++)
		{
			if (_rndProb <= possibilities[i])
			{
				result = i;
				break;
			}
		}
		return result;
	}

	public int RandomEvolCompanion()
	{
		int result = 1;
		int _currentWorld = PlayerData.GetCurrentWorld();
		int _currentZone = GamePlayMapManager.instance.CurrentZone;

		return result;
	}

	public override void Hide()
	{
		Disable();
	}

	public override void Show()
	{
		Enable();
	}

}
