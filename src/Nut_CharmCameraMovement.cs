/*
 * Controls a separate charm camera and its earth, fire and wind objects. Awake disables the camera
 * and all three objects. It then sets every child SpriteRenderer, and each object carrying
 * Nut_SortingLayerExposed, to sorting order 1. SetCharmCameraActive toggles the camera and either
 * one charm object or, for Empty and any other type, all three.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Nut_CharmCameraMovement : MonoBehaviour {

	private const float MAX_X_WORLDPOS = 150f;
	private const float MIN_X_WORLDPOS = -150f;
    private const int PARTICLE_LAYER_INDEX = 1;

    public static Nut_CharmCameraMovement instance;

	public Transform charmCamera;
    public GameObject earthCharm;
	public GameObject fireCharm;
	public GameObject windCharm;

    private static CharmType mCharmParticle;
    public float threshold = -0.215f;

    void Awake()
    {
        instance = this;
        this.SetCharmCameraActive(false);
        this.SetSortingLayer();
    }

    void SetSortingLayer()
    {
        
        // Passing true includes inactive children, which matters because Awake has just
        // deactivated the charm objects.
        SpriteRenderer[] _renderers = transform.GetComponentsInChildren<SpriteRenderer>(true);
        foreach(SpriteRenderer _sr in _renderers)
        {
            _sr.sortingOrder = PARTICLE_LAYER_INDEX;
        }
        
        Nut_SortingLayerExposed[] _exposed = transform.GetComponentsInChildren<Nut_SortingLayerExposed>(true);
        foreach(Nut_SortingLayerExposed _e in _exposed)
        {
            _e.gameObject.renderer.sortingOrder = PARTICLE_LAYER_INDEX;
        }
    }

    /// <summary>
    /// Static, so every instance shares one value.
    /// </summary>
    public static CharmType charmParticle
    {
        get { return mCharmParticle; }
        set { mCharmParticle = value; }
    }

    public void SetCharmCameraActive(bool _isActive, CharmType _type = CharmType.Empty)
    {
        charmCamera.gameObject.GetComponent<Camera>().enabled = _isActive;
        switch(_type)
        {
		case CharmType.Earth:
            earthCharm.SetActive(_isActive);
                break;
		case CharmType.Fire:
            fireCharm.SetActive(_isActive);
                break;
		case CharmType.Wind:
            windCharm.SetActive(_isActive);
                break;
            default:
                earthCharm.SetActive(_isActive);
                fireCharm.SetActive(_isActive);
                windCharm.SetActive(_isActive);
                break;
        }
    }

}
