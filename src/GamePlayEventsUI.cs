/*
 * A singleton MonoBehaviour that shows gameplay feedback: blinking position markers for a warrior
 * and a meteor, and one event or pickup icon picked from the Icons array. Start keeps the first
 * instance in the static field and removes later copies. The Show methods place a sprite and start
 * a coroutine by its string name, and the Hide methods stop that coroutine by the same name and
 * turn the renderers off. ShowPickupIcon and ShowIcon share _lastIcon, so the icon shown before is
 * hidden before the next one is enabled. The meteor marker moves at a speed read from the current
 * world and zone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tutorial;

/// <summary>
/// This Script Receive gameplay events by Parameters and shows the corresponding icons and sounds
/// </summary>
public class GamePlayEventsUI : MonoBehaviour
{
	public const float DEFAULT_VERTICAL_POS = 3.4f; //position for the pop up

	/// <summary>
	/// Set in Start, so it stays null for callers that run before this object's Start.
	/// </summary>
	public static GamePlayEventsUI instance;

	/// <summary>
	/// The slots are fixed by the switches below: 0 bomb, 1 ice, 2 stone, 3 zone complete, 4
	/// lightning, 5 clone, 6 poison, 7 wind, 8 fire, 9 water. The array therefore needs at least
	/// ten entries.
	/// </summary>
	public GameObject[] Icons;
	/// <summary>
	/// Stays null until the first icon is shown, so the first call has nothing to hide.
	/// </summary>
	private GameObject _lastIcon;
	public Animation _animation;

	public SpriteRenderer warriorIcon;
	public SpriteRenderer meteorIcon;
	public MeshRenderer meteorLineFx;
	public Transform informationGroup;

	public Transform warningParent;
	List<PoolObject> warningList;

	void Start()
	{
		// A second copy destroys only this component, not its GameObject, and the return skips
		// creating the list.
		if (instance == null)
			instance = this;
		else
		{
			Destroy(this);
			return;
		}
		warningList = new List<PoolObject>();
	}

	/// <summary>
	/// This prepares warrior new position icon
	/// </summary>
	public void ShowNewWorriorPositionIcon(float xPos)
	{
		// Only x changes; y and z keep their scene values.
		warriorIcon.transform.position = new Vector3(xPos, warriorIcon.transform.position.y, warriorIcon.transform.position.z);
		// The coroutine is started by name so HideWarriorIcon can stop it. Calling this twice runs
		// two blink sequences at once.
		StartCoroutine("BlinkingIcon", warriorIcon);
	}

	public void ShowNewWorriorPositionIconLoop()
	{
		warriorIcon.transform.position = new Vector3(0f, warriorIcon.transform.position.y, warriorIcon.transform.position.z);
		StartCoroutine("BlinkingIconLoop", warriorIcon);
	}

	public void HideNewWorriorPositionIconLoop()
	{
		// Stopping by name leaves the renderer in whatever enabled state the loop last set.
		StopCoroutine("BlinkingIconLoop");
	}

	/// <summary>
	/// This prepares meteor new position icon
	/// </summary>
	public void ShowMeteorPositonIcon(float xPos)
	{
		meteorIcon.transform.position = new Vector3(xPos, meteorIcon.transform.position.y, warriorIcon.transform.position.z);
		StartCoroutine("BlinkingMeteorIcon", meteorIcon);
		meteorLineFx.enabled = true;

		meteorLineFx.animation.Play();
	}

	public void UpdateMeteorPositonIcon(float xPos)
	{
		// The current world's fireball table is indexed by the current zone, and the result
		// selects the fireball data that holds xSpeed.
		float speed = FireballDataLoader.Instance.fireball[GamePlayMapManager.instance.CurrentWorld.fireball[GamePlayMapManager.instance.CurrentZone]].xSpeed;
		// The Lerp factor is speed times frame time. With speed 5 and a frame time of 0.02, the
		// marker covers 10% of the remaining gap per call, so it must be called every frame. A
		// factor of 1 or more snaps it to the target.
		meteorIcon.transform.position = Vector3.Lerp(meteorIcon.transform.position, 
			new Vector3(xPos, meteorIcon.transform.position.y, warriorIcon.transform.position.z), speed * Time.smoothDeltaTime);
	}

	public Vector3 GetMeteorPositonIcon()
	{
		return meteorIcon.transform.position;
	}

	/// <summary>
	/// Blinking fx for the corresponsing icon
	/// </summary>
	IEnumerator BlinkingIcon(SpriteRenderer icon)
	{
		icon.enabled = true;
		// Only a sprite named "icon_warning" plays sounds and turns the line effect off. The
		// sequence is on 0.4s, off 0.4s, on 0.4s, off 0.2s, on 0.2s, then off, for 1.6s in all,
		// and it ends hidden.
		if (icon.name == "icon_warning")
		{
			MasterAudio.PlaySound("meteor_init");
		}
		
		yield return new WaitForSeconds(0.4f);

		icon.enabled = false;
		
		yield return new WaitForSeconds(0.4f);
		
		icon.enabled = true;
		if (icon.name == "icon_warning")
		{
			MasterAudio.PlaySound("meteor_init");
		}
		
		yield return new WaitForSeconds(0.4f);
		
		icon.enabled = false;
		
		yield return new WaitForSeconds(0.2f);
		
		icon.enabled = true;
		if (icon.name == "icon_warning")
		{
			MasterAudio.PlaySound("meteor_init");
		}
		
		yield return new WaitForSeconds(0.2f);

		icon.enabled = false;

		if (icon.name == "icon_warning")
		{
			meteorLineFx.enabled = false;
			MasterAudio.PlaySound("meteot");
		}
	}

	IEnumerator BlinkingIconLoop(SpriteRenderer icon)
	{
		// The two toggles bring the icon back to its starting state, 1.8s after the start.
		yield return new WaitForSeconds(1.0f);
		icon.enabled = !icon.enabled;
		yield return new WaitForSeconds(0.4f);
		icon.enabled = !icon.enabled;
		yield return new WaitForSeconds(0.4f);

		// The tutorial trigger fires once per run, before the endless toggling begins.
		TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.FinishBlinkingTutorialPickup);

		// Toggles every 0.4s until HideNewWorriorPositionIconLoop stops it by name.
		while (true)
		{
			icon.enabled = !icon.enabled;
			yield return new WaitForSeconds(0.4f);
		}
	}

	/// <summary>
	/// The timing matches BlinkingIcon, but the separate name lets HideMeteorIcon stop only the
	/// meteor blinking.
	/// </summary>
	IEnumerator BlinkingMeteorIcon(SpriteRenderer icon)
	{
		icon.enabled = true;
		if (icon.name == "icon_warning")
		{
			MasterAudio.PlaySound("meteor_init");
		}
		yield return new WaitForSeconds(0.4f);

		icon.enabled = false;
		
		yield return new WaitForSeconds(0.4f);
		
		icon.enabled = true;
		if (icon.name == "icon_warning")
		{
			MasterAudio.PlaySound("meteor_init");
		}
		yield return new WaitForSeconds(0.4f);
		
		icon.enabled = false;
		
		yield return new WaitForSeconds(0.2f);
		
		icon.enabled = true;
		if (icon.name == "icon_warning")
		{
			MasterAudio.PlaySound("meteor_init");
		}
		yield return new WaitForSeconds(0.2f);
		
		icon.enabled = false;

		if (icon.name == "icon_warning")
		{
			meteorLineFx.enabled = false;
			MasterAudio.PlaySound("meteot"); //event meteor falldown
		}
	}

	/// <summary>
	/// Hides the warrior icon.
	/// </summary>
	public void HideWarriorIcon()
	{
		StopCoroutine("BlinkingIcon");
		// The renderer is forced off because the stopped coroutine may have left it on.
		warriorIcon.enabled = false;
	}

	/// <summary>
	/// Hides the meteor icon.
	/// </summary>
	public void HideMeteorIcon()
	{
		StopCoroutine("BlinkingMeteorIcon");
		meteorIcon.enabled = false;
		meteorLineFx.enabled = false;
		// The line animation is stopped as well as hidden, so the next ShowMeteorPositonIcon plays
		// it again.
		meteorLineFx.animation.Stop();

	}
	
	/// <summary>
	/// This selects the pickup companion icon
	/// </summary>
	public void ShowPickupIcon(CompanionManager.FrontCompanionData data)
	{
		// Types not listed keep index 0 and show the bomb icon.
		int index = 0;	
		
		switch(data.type)
		{
			case WarriorType.Bomb:
			{
				index = 0; //get bomb
				break;
			}
			
			case WarriorType.Ice:
			{
				index = 1; //get ice
				break;
			}
			
			case WarriorType.Stone:
			{
				index = 2; //get stone
				break;
			}
			
			case WarriorType.Lightning:
			{
				index = 4; //get lighting
				break;
			}
			
			case WarriorType.Poison:
			{
				index = 6; //get poison
				break;
			}
			
			case WarriorType.Wind:
			{
				index = 7; //get wind
				break;
			}

			case WarriorType.Fire:
			{
				index = 8; //get fire
				break;
			}

			case WarriorType.Water:
			{
				index = 9; //get water
				break;
			}
			default:
			break;
		}

		if (_lastIcon)
		{
			_lastIcon.SetActive(false);
		}
		
		_lastIcon = Icons[index];
		// Level minus (evolveState-1)*10: level 23 at evolveState 3 gives 23-20=3, and evolveState
		// 1 leaves the level unchanged.
		CompanionIconDetail.Instance.SetDetailIcon(data.type, data.level - (data.evolveState-1)*10, data.evolveState);
		_lastIcon.SetActive(true);
		informationGroup.gameObject.SetActive(true);
		CompanionIconDetail.Instance.Reposition();
		// Rewind before Play restarts the clip from its start even if it is already playing.
		_animation.Rewind();
		_animation.Play("IconShow");
	}
	/// <summary>
	/// This selects the correct icon depending on the events reported
	/// </summary>
	public void ShowIcon(UI_MessageType type)
	{
		// Unlike ShowPickupIcon, this neither enables informationGroup nor sets companion details.
		// Types not listed do nothing and leave _lastIcon as it is.
		switch (type)
		{
		case UI_MessageType.GetBombWorrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[0];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;

		case UI_MessageType.GetIceWorrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[1];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;

		case UI_MessageType.GetStoneWorrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[2];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;

		case UI_MessageType.GetLightingWorrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[4];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;
			
		case UI_MessageType.GetPoisonWorrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[6];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;
			
		case UI_MessageType.GetWindWarrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[7];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;
			
		// Zone completion uses slot 3 and its own clip instead of "IconShow".
		case UI_MessageType.ZoneCompleted:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[3];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("ZoneCompleteShow");
			break;
		
		case UI_MessageType.GetClonePowerUp:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[5];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;
		case UI_MessageType.GetFireWarrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[8];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;
		case UI_MessageType.GetWaterWarrior:
			if (_lastIcon)
			{
				_lastIcon.SetActive(false);
			}
			_lastIcon = Icons[9];
			_lastIcon.SetActive(true);
			_animation.Rewind();
			_animation.Play("IconShow");
			break;
		}
	}
}
