/*
 * Shows and hides the on-screen icon for each charm type: earth, fire, wind and Mable. Turning a
 * named charm's icon off also spawns its orb-destroy effect at the icon. Half a second later it
 * calls the stored afterCharmDeactivate callback. Empty or any unlisted type just sets all four
 * icons and spawns nothing. Awake hides every icon and sets the static instnace.
 */
using UnityEngine;

public class Nut_BoostIcon : MonoBehaviour {
    public delegate void AfterCharmDeactivate();
    public AfterCharmDeactivate afterCharmDeactivate;
    private const float DELEGATE_DELAY = 0.5f;

    public static Nut_BoostIcon instnace;
    public GameObject earthIcon;
    public GameObject fireIcon;
    public GameObject windIcon;
	public GameObject mableIcon;

    public GameObject earth_OrbDestroyFX;
    public GameObject fire_OrbDestroyFX;
    public GameObject wind_OrbDestroyFX;

    void Awake()
    {
        instnace = this;
        this.SetCharmIconActive(false);
    }

    /// <summary>
    /// A non-null _delegate replaces the stored callback, and null keeps the earlier one. _callback
    /// captures the value now, so swapping the callback before the 0.5 s timer fires does not
    /// change which one runs.
    /// </summary>
    public void SetCharmIconActive(bool _isActive, CharmType _type = CharmType.Empty ,AfterCharmDeactivate _delegate  = null)
    {
        if(_delegate != null)
        {
            this.afterCharmDeactivate = _delegate;
        }
        AfterCharmDeactivate _callback = this.afterCharmDeactivate;
        switch(_type)
        {
            case CharmType.Earth:
                if(_isActive == false)
                {
                    TimerAlarm.LazyTimer(DELEGATE_DELAY, delegate 
                    {
                        _callback();
                    });
                    InstantiateOrbDestroyFX(earthIcon, earth_OrbDestroyFX);
                }
                this.earthIcon.SetActive(_isActive);
                break;
            case CharmType.Fire:
                if(_isActive == false)
                {
                    TimerAlarm.LazyTimer(DELEGATE_DELAY, delegate 
                    {
                        _callback();
                    });
                    InstantiateOrbDestroyFX(fireIcon, fire_OrbDestroyFX);
                }
                this.fireIcon.SetActive(_isActive);
                break;
            case CharmType.Wind:
                if(_isActive == false)
                {
                    TimerAlarm.LazyTimer(DELEGATE_DELAY, delegate 
                    {
                        _callback();
                    });
                    InstantiateOrbDestroyFX(windIcon, wind_OrbDestroyFX);
                }
                this.windIcon.SetActive(_isActive);
                break;
			case CharmType.Mable:
				if(_isActive == false)
				{
					TimerAlarm.LazyTimer (DELEGATE_DELAY, delegate
					{
						_callback ();
					});
					InstantiateOrbDestroyFX (mableIcon, wind_OrbDestroyFX);
				}
				this.mableIcon.SetActive (_isActive);
				break;
            // Sets all four icons and plays no effect or callback.
            default:
                this.earthIcon.SetActive(_isActive);
                this.fireIcon.SetActive(_isActive);
                this.windIcon.SetActive(_isActive);
				this.mableIcon.SetActive(_isActive);
                break;
        }
    }

    void InstantiateOrbDestroyFX(GameObject _go, GameObject _fx)
    {
        // Parented to the icon's parent rather than the icon, so hiding the icon right after does
        // not hide the effect.
        GameObject _instanFX = Instantiate(_fx, _go.transform.position, _go.transform.rotation) as GameObject;
        _instanFX.transform.parent = _go.transform.parent;
    }

}
