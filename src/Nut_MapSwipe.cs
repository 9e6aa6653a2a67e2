/*
 * Moves an orthographic map camera each frame by drag and scroll-zoom, and shows an IMGUI panel
 * for tuning those settings live. Start copies every tuning value from
 * Nut_MapSettingsData.instance into private fields, then records the cameras' positions as
 * movement targets. While mapSwipeAble is true, Update picks the 2D or 3D swipe handler. The 2D
 * handler adds each frame's pan to pointToGo2D, eases the camera toward it, and pulls the target
 * back when a move would leave the bounds. OnGUI edits the private copies through text fields, and
 * only SavingDataToPref writes them back to Nut_MapSettingsData.
 */
using UnityEngine;
using System.Collections;

public class Nut_MapSwipe : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance, so a second component in the scene
	/// would overwrite it.
	/// </summary>
	public static Nut_MapSwipe instance;
	public Camera myCamera;
	public Camera myCamera2D;
	[HideInInspector]
	public bool showGUI;
	[HideInInspector]
	public bool mapSwipeAble = true;
	public Transform propTransform;

	/// <summary>
	/// Working copies of the 3D tuning values. InitData fills them and the settings window edits
	/// them.
	/// </summary>
	private int mapVertArea;
	private int mapHoriArea;
	private int mapDragSpeed;
	private int mapTouchDragSpeed;
	private float mapTouchZoomSpeed;
	private int mapZoomSpeed;
	private float mapZoomMin;
	private float mapZoomMax;
	private int mapPanSpeed;
	private int mapPanAngleMin;
	private int mapPanAngleMax;
	private float mapSmooth;

	public static float pinchDistanceDelta;
	public static float pinchDistance;
	/// <summary>
	/// Target for the 3D camera, set from the camera's position in InitCameraPosition.
	/// </summary>
	private Vector3 pointToGo;
	private const float pinchRatio = 1f;
	private const float minPinchDistance = 0f;

	/// <summary>
	/// 2D counterparts of the fields above. The horizontal bound is symmetric, ±mapHoriArea2D on x,
	/// while the vertical bound runs from 0 to mapVertArea2D_Max on z.
	/// </summary>
	private int mapVertArea2D_Max;
	private int mapHoriArea2D;
	private int mapDragSpeed2D;
	private int mapTouchDragSpeed2D;
	private float mapTouchZoomSpeed2D;
	private int mapZoomSpeed2D;
	private float mapZoomMin2D;
	private float mapZoomMax2D;
	private int mapPanSpeed2D;
	private int mapPanAngleMin2D;
	private int mapPanAngleMax2D;
	private float mapSmooth2D;

	public static float pinchDistanceDelta2D;
	public static float pinchDistance2D;
	/// <summary>
	/// Target that the 2D camera lerps toward each frame. Pans add to this target rather than
	/// moving the camera directly, which is what produces the smoothing.
	/// </summary>
	private Vector3 pointToGo2D;
	private const float pinchRatio2D = 1f;
	private const float minPinchDistance2D = 0f;

	private string stringToEdit = string.Empty;
	private string val = string.Empty;
	private Rect windowRect = new Rect (0, 0, 0, 0);
	private bool userHasHitOk = false;
	/// <summary>
	/// numZero and floZero only receive TryParse's out value; the number is parsed a second time by
	/// Parse.
	/// </summary>
	private int zero;
	private int numZero;
	private float floZero;

	/// <summary>
	/// Chooses which swipe handler Update calls and which window OnGUI draws. Only the OnGUI mode
	/// buttons change it.
	/// </summary>
	[HideInInspector]
	public bool mode3D = true;
	/// <summary>
	/// The settings-window sliders write these values, but nothing in this class feeds them back to
	/// the cameras.
	/// </summary>
	[HideInInspector]
	public float zoomSliderValue;
	[HideInInspector]
	public float panSliderValue;

	[HideInInspector]
	public float zoomSliderValue2D;
	[HideInInspector]
	public float panSliderValue2D;

	/// <summary>
	/// Awake runs before any Start, so other scripts can use instance from their own Start.
	/// </summary>
	private void Awake ()
	{
		instance = this;
	}

	private void Start ()
	{		
		// Nut_MapSettingsData.instance must already exist when this runs, because every field is
		// copied from it.
		InitData();
		//Popup
		windowRect = new Rect (10, 50, 280, 470);
		InitCameraPosition ();
	}

	/// <summary>
	/// Snaps both targets to the cameras' current positions so the next Update does not slide a
	/// camera back toward an old target. It also turns swiping back on.
	/// </summary>
	public void InitCameraPosition ()
	{
		pointToGo = myCamera.transform.position;
		pointToGo2D = myCamera2D.transform.position;
		mapSwipeAble = true;
	}

	private void InitData ()
	{
		mapVertArea = Nut_MapSettingsData.instance.vertArea;
		mapHoriArea = Nut_MapSettingsData.instance.horiArea;
		mapDragSpeed = Nut_MapSettingsData.instance.dragSpeed;
		mapTouchDragSpeed = Nut_MapSettingsData.instance.touchDragSpeed;
		mapTouchZoomSpeed = Nut_MapSettingsData.instance.touchZoomSpeed;
		mapZoomSpeed = Nut_MapSettingsData.instance.zoomSpeed;
		mapZoomMin = Nut_MapSettingsData.instance.zoomMin;
		mapZoomMax = Nut_MapSettingsData.instance.zoomMax;
		mapPanSpeed = Nut_MapSettingsData.instance.panSpeed;
		mapPanAngleMin = Nut_MapSettingsData.instance.panAngleMin;
		mapPanAngleMax = Nut_MapSettingsData.instance.panAngleMax;
		mapSmooth = Nut_MapSettingsData.instance.smooth;

		mapVertArea2D_Max = Nut_MapSettingsData.instance.vertArea2D_Max;
		mapHoriArea2D = Nut_MapSettingsData.instance.horiArea2D;
		mapDragSpeed2D = Nut_MapSettingsData.instance.dragSpeed2D;
		mapTouchDragSpeed2D = Nut_MapSettingsData.instance.touchDragSpeed2D;
		mapTouchZoomSpeed2D = Nut_MapSettingsData.instance.touchZoomSpeed2D;
		mapZoomSpeed2D = Nut_MapSettingsData.instance.zoomSpeed2D;
		mapZoomMin2D = Nut_MapSettingsData.instance.zoomMin2D;
		mapZoomMax2D = Nut_MapSettingsData.instance.zoomMax2D;
		mapPanSpeed2D = Nut_MapSettingsData.instance.panSpeed2D;
		mapPanAngleMin2D = Nut_MapSettingsData.instance.panAngleMin2D;
		mapPanAngleMax2D = Nut_MapSettingsData.instance.panAngleMax2D;
		mapSmooth2D = Nut_MapSettingsData.instance.smooth2D;
	}

	/// <summary>
	/// Coroutine that opens the settings window after time seconds. It runs only when started with
	/// StartCoroutine.
	/// </summary>
	IEnumerator WaitAndShowGUI (float time)
	{
		yield return new WaitForSeconds (time);
		showGUI = true;
	}

	/// <summary>
	/// While mapSwipeAble is false nothing moves, and each target keeps its last value.
	/// </summary>
	private void Update ()
	{
		if (mapSwipeAble) {
			if (mode3D) {
				cameraSwipe3D ();
			} else {
				cameraSwipe2D ();
			}
		}
	}

	#region 2D
	/// <summary>
	/// Builds a pan vector from mouse drag and the first touch, drops any axis whose move would
	/// leave the bounds, adds the rest to pointToGo2D, then lerps the camera part of the way there.
	/// </summary>
	private void cameraSwipe2D ()
	{
		Vector3 panDirection = Vector3.zero;

		float scroll = 0;
		// Zoom speed is applied here and again below, so the step grows with its square:
		// speed 10 and axis 0.1 at 60 fps give 0.1*10/60 ≈ 0.0167, and 10 times that is about
		// 0.167 off orthographicSize.
		scroll = Input.GetAxis ("Mouse ScrollWheel") * mapZoomSpeed2D * Time.deltaTime;

		if (scroll != 0f) {
			myCamera2D.orthographicSize -= mapZoomSpeed2D * scroll;
		}

		if (Input.GetMouseButton (0)) {
			// Mouse Y maps to world z, so panning happens in the x-z plane. The subtraction moves
			// the camera opposite to the drag.
			panDirection -= new Vector3 (Input.GetAxis ("Mouse X") * mapDragSpeed2D * Time.deltaTime, 0, Input.GetAxis ("Mouse Y") * mapDragSpeed2D * Time.deltaTime);
		}
		// Mouse and touch contributions add, so a frame that has both sums them. Only touch 0 is
		// read, only in its Moved phase, and its deltaPosition is in pixels.
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				panDirection -= new Vector3 (Input.GetTouch (0).deltaPosition.x * mapTouchDragSpeed2D * Time.deltaTime, 0, Input.GetTouch (0).deltaPosition.y * mapTouchDragSpeed2D * Time.deltaTime);
			}
		}

		// newPos is where the camera would land if the pan were applied directly. It is used only
		// for the bound tests below.
		Vector3 newPos = myCamera2D.transform.position + panDirection;

		Vector3 newPointToGoHori = myCamera2D.transform.position;
		newPointToGoHori.x = Mathf.Clamp (newPointToGoHori.x, -mapHoriArea2D, mapHoriArea2D);
		// If x would leave ±mapHoriArea2D, the x pan is dropped and the target is pulled toward
		// the clamped camera position at three times the smoothing rate. Example: with
		// mapHoriArea2D 20, camera x 19.5 and a pan of +1, newPos.x is 20.5, so panDirection.x
		// becomes 0 and the target drifts toward x 19.5.
		if (newPos.x < -mapHoriArea2D || mapHoriArea2D < newPos.x) {
			panDirection.x = 0;
			pointToGo2D = Vector3.Lerp (pointToGo2D, newPointToGoHori, Time.deltaTime * mapSmooth2D * 3);
		}

		// Clamping here holds the zoom inside mapZoomMin2D..mapZoomMax2D even after the scroll
		// step above. With min 5 and max 15, a size of 15.1 becomes 15.
		myCamera2D.orthographicSize = Mathf.Clamp (myCamera2D.orthographicSize, mapZoomMin2D, mapZoomMax2D);
		if (myCamera2D.orthographicSize < mapZoomMin2D || mapZoomMax2D < myCamera2D.orthographicSize) {
			myCamera2D.orthographicSize = 0;
			pointToGo2D = Vector3.Lerp (pointToGo2D, myCamera2D.transform.position, Time.deltaTime * mapSmooth2D * 3);
		}

		Vector3 newPointToGoVert = myCamera2D.transform.position;
		newPointToGoVert.z = Mathf.Clamp (newPointToGoVert.z, 0, mapVertArea2D_Max);
		// Same pull-back as for x, but the vertical range is one-sided, from 0 up to
		// mapVertArea2D_Max on z.
		if (newPos.z < 0 || mapVertArea2D_Max < newPos.z) {
			panDirection.z = 0;
			pointToGo2D = Vector3.Lerp (pointToGo2D, newPointToGoVert, Time.deltaTime * mapSmooth2D * 3);
		}

		// Only the pan axes that stayed in bounds are added, so the target can still move along an
		// in-bounds axis while the other is blocked.
		pointToGo2D += panDirection;
		// Each frame the camera covers Time.deltaTime*mapSmooth2D of the remaining gap. With
		// mapSmooth2D at 5 and 60 fps, that is about 8% per frame.
		myCamera2D.transform.position = Vector3.Lerp (myCamera2D.transform.position, pointToGo2D, Time.deltaTime * mapSmooth2D);
	}
	#endregion

	#region 3D
	private void cameraSwipe3D ()
	{

	}
	#endregion

	private void ToggleSettingsWindow ()
	{
		if (!showGUI) {
			showGUI = true;
		} else {
			showGUI = false;
		}
	}

	/// <summary>
	/// Drawn every frame in immediate mode. GUI.Button returns true on the frame it is clicked.
	/// </summary>
	private void OnGUI ()
	{
		if (GUI.Button (new Rect (10, 10, 100, 30), "Map Settings")) {
			ToggleSettingsWindow ();
		}
		if (GUI.Button (new Rect (Screen.width - 150, 10, 140, 30), "Back to Settings")) {
			// Loads the scene whose build index is one lower than the current one, so this scene
			// must come directly after the settings scene in the build list.
			Application.LoadLevel (Application.loadedLevel - 1);
		}

		if (mode3D) {
			if (GUI.Button (new Rect (Screen.width - 150, 40, 140, 30), "Change to 2D")) {
				// The mode flag and the two camera GameObjects switch together, so exactly one
				// camera stays active.
				mode3D = false;
				myCamera.transform.gameObject.SetActive (false);
				myCamera2D.transform.gameObject.SetActive (true);
			}
		} else {
			if (GUI.Button (new Rect (Screen.width - 150, 40, 140, 30), "Change to 3D")) {
				myCamera.transform.gameObject.SetActive (true);
				myCamera2D.transform.gameObject.SetActive (false);
				mode3D = true;
			}
		}

		if (showGUI) {
			if (mode3D) {
				// Window IDs 0 and 1 tell DoMyWindow which field set to draw. Both modes share
				// windowRect, so the panel keeps one position and size.
				windowRect = GUI.Window (0, windowRect, DoMyWindow, "My Window 3D");
			} else {
				windowRect = GUI.Window (1, windowRect, DoMyWindow, "My Window 2D");
			}
		}
	}

	/// <summary>
	/// Any text that is not a whole number returns 0, for example an empty field or "1.5". Clearing
	/// a field therefore sets its value to 0 immediately.
	/// </summary>
	private int StringConvertingToInt (string _s)
	{
		if (int.TryParse (_s, out numZero)) {
			return int.Parse (_s);
		}
		return 0;
	}

	/// <summary>
	/// Unparsable text, including an empty field, returns 0f. Parsing follows the current culture's
	/// number format.
	/// </summary>
	private float StringConvertingToFloat (string _s)
	{
		if (float.TryParse (_s, out floZero)) {
			return float.Parse (_s);
		}
		return 0f;
	}

	/// <summary>
	/// Each field round-trips every frame: the current value is shown as text, and whatever is
	/// typed is parsed straight back into the field, with a maximum length of 40.
	/// </summary>
	private void DoMyWindow (int windowID)
	{
		if (windowID == 0) {
			//3D STUFF
			GUI.Label (new Rect (10, 20, 180, 30), "mapVertArea :");
			mapVertArea = StringConvertingToInt (GUI.TextField (new Rect (150, 20, 50, 25), mapVertArea.ToString (), 40));
			GUI.Label (new Rect (10, 50, 180, 30), "mapHoriArea :");
			mapHoriArea = StringConvertingToInt (GUI.TextField (new Rect (150, 50, 50, 25), mapHoriArea.ToString (), 40));
			GUI.Label (new Rect (10, 80, 180, 30), "mapDragSpeed :");
			mapDragSpeed = StringConvertingToInt (GUI.TextField (new Rect (150, 80, 50, 25), mapDragSpeed.ToString (), 40));
			GUI.Label (new Rect (10, 110, 180, 30), "mapTouchDragSpeed :");
			mapTouchDragSpeed = StringConvertingToInt (GUI.TextField (new Rect (150, 110, 50, 25), mapTouchDragSpeed.ToString (), 40));
			GUI.Label (new Rect (10, 140, 180, 30), "mapTouchZoomSpeed :");
			mapTouchZoomSpeed = StringConvertingToFloat (GUI.TextField (new Rect (150, 140, 50, 25), mapTouchZoomSpeed.ToString (), 40));
			GUI.Label (new Rect (10, 170, 180, 30), "mapZoomSpeed :");
			mapZoomSpeed = StringConvertingToInt (GUI.TextField (new Rect (150, 170, 50, 25), mapZoomSpeed.ToString (), 40));
			GUI.Label (new Rect (10, 200, 180, 30), "mapZoomMin :");
			mapZoomMin = StringConvertingToFloat (GUI.TextField (new Rect (150, 200, 50, 25), mapZoomMin.ToString (), 40));
			GUI.Label (new Rect (10, 230, 180, 30), "mapZoomMax :");
			mapZoomMax = StringConvertingToFloat (GUI.TextField (new Rect (150, 230, 50, 25), mapZoomMax.ToString (), 40));
			GUI.Label (new Rect (10, 260, 180, 30), "mapPanSpeed :");
			mapPanSpeed = StringConvertingToInt (GUI.TextField (new Rect (150, 260, 50, 25), mapPanSpeed.ToString (), 40));
			GUI.Label (new Rect (10, 290, 180, 30), "mapPanAngleMin :");
			mapPanAngleMin = StringConvertingToInt (GUI.TextField (new Rect (150, 290, 50, 25), mapPanAngleMin.ToString (), 40));
			GUI.Label (new Rect (10, 320, 180, 30), "mapPanAngleMax :");
			mapPanAngleMax = StringConvertingToInt (GUI.TextField (new Rect (150, 320, 50, 25), mapPanAngleMax.ToString (), 40));
			GUI.Label (new Rect (10, 350, 180, 30), "mapSmooth :");
			mapSmooth = StringConvertingToFloat (GUI.TextField (new Rect (150, 350, 50, 25), mapSmooth.ToString (), 40));

			GUI.Label (new Rect (10, 380, 180, 30), "mapZoom :");
			// The slider shows the camera's current height or pitch within min..max. Its result
			// goes only to zoomSliderValue or panSliderValue, so dragging it does not move the
			// camera.
			zoomSliderValue = GUI.HorizontalSlider (new Rect (100, 385, 90, 30), myCamera.transform.position.y, mapZoomMin, mapZoomMax);
			GUI.Label (new Rect (195, 380, 30, 30), Mathf.Round (zoomSliderValue).ToString ());
			GUI.Label (new Rect (10, 410, 180, 30), "mapPan :");
			panSliderValue = GUI.HorizontalSlider (new Rect (100, 415, 90, 30), myCamera.transform.eulerAngles.x, mapPanAngleMin, mapPanAngleMax);
			GUI.Label (new Rect (195, 410, 30, 30), Mathf.Round (panSliderValue).ToString ());


		} else if (windowID == 1) {
			//2D STUFF
			GUI.Label (new Rect (10, 20, 180, 30), "mapVertArea2D :");
			mapVertArea2D_Max = StringConvertingToInt (GUI.TextField (new Rect (180, 20, 50, 25), mapVertArea2D_Max.ToString (), 40));
			GUI.Label (new Rect (10, 50, 180, 30), "mapHoriArea2D :");
			mapHoriArea2D = StringConvertingToInt (GUI.TextField (new Rect (180, 50, 50, 25), mapHoriArea2D.ToString (), 40));
			GUI.Label (new Rect (10, 80, 180, 30), "mapDragSpeed2D :");
			mapDragSpeed2D = StringConvertingToInt (GUI.TextField (new Rect (180, 80, 50, 25), mapDragSpeed2D.ToString (), 40));
			GUI.Label (new Rect (10, 110, 180, 30), "mapTouchDragSpeed2D :");
			mapTouchDragSpeed2D = StringConvertingToInt (GUI.TextField (new Rect (180, 110, 50, 25), mapTouchDragSpeed2D.ToString (), 40));
			GUI.Label (new Rect (10, 140, 180, 30), "mapTouchZoomSpeed2D :");
			mapTouchZoomSpeed2D = StringConvertingToFloat (GUI.TextField (new Rect (180, 140, 50, 25), mapTouchZoomSpeed2D.ToString (), 40));
			GUI.Label (new Rect (10, 170, 180, 30), "mapZoomSpeed2D :");
			mapZoomSpeed2D = StringConvertingToInt (GUI.TextField (new Rect (180, 170, 50, 25), mapZoomSpeed2D.ToString (), 40));
			GUI.Label (new Rect (10, 200, 180, 30), "mapZoomMin2D :");
			mapZoomMin2D = StringConvertingToFloat (GUI.TextField (new Rect (180, 200, 50, 25), mapZoomMin2D.ToString (), 40));
			GUI.Label (new Rect (10, 230, 180, 30), "mapZoomMax2D :");
			mapZoomMax2D = StringConvertingToFloat (GUI.TextField (new Rect (180, 230, 50, 25), mapZoomMax2D.ToString (), 40));
			GUI.Label (new Rect (10, 260, 180, 30), "mapPanSpeed2D :");
			mapPanSpeed2D = StringConvertingToInt (GUI.TextField (new Rect (180, 260, 50, 25), mapPanSpeed2D.ToString (), 40));
			GUI.Label (new Rect (10, 290, 180, 30), "mapPanAngleMin2D :");
			mapPanAngleMin2D = StringConvertingToInt (GUI.TextField (new Rect (180, 290, 50, 25), mapPanAngleMin2D.ToString (), 40));
			GUI.Label (new Rect (10, 320, 180, 30), "mapPanAngleMax2D :");
			mapPanAngleMax2D = StringConvertingToInt (GUI.TextField (new Rect (180, 320, 50, 25), mapPanAngleMax2D.ToString (), 40));
			GUI.Label (new Rect (10, 350, 180, 30), "mapSmooth2D :");
			mapSmooth2D = StringConvertingToFloat (GUI.TextField (new Rect (180, 350, 50, 25), mapSmooth2D.ToString (), 40));

			GUI.Label (new Rect (10, 380, 180, 30), "mapZoom2D :");
			// The 2D sliders read the camera's y and z. Their values are stored but not applied to
			// myCamera2D here.
			zoomSliderValue2D = GUI.HorizontalSlider (new Rect (100, 385, 90, 30), myCamera2D.transform.position.y, mapZoomMin2D, mapZoomMax2D);
			GUI.Label (new Rect (195, 380, 30, 30), Mathf.Round (zoomSliderValue2D).ToString ());
			GUI.Label (new Rect (10, 410, 180, 30), "mapVert2D :");
			panSliderValue2D = GUI.HorizontalSlider (new Rect (100, 415, 90, 30), myCamera2D.transform.position.z, 0, mapVertArea2D_Max);
			GUI.Label (new Rect (195, 410, 30, 30), Mathf.Round (panSliderValue2D).ToString ());
		}

	}

	/// <summary>
	/// Pushes every working copy back through Nut_MapSettingsData's setters. Nothing in this class
	/// calls it, so edits stay local until a caller does.
	/// </summary>
	public void SavingDataToPref ()
	{
		Nut_MapSettingsData.instance.setVertArea (mapVertArea);
		Nut_MapSettingsData.instance.setHoriArea (mapHoriArea);
		Nut_MapSettingsData.instance.setDragSpeed (mapDragSpeed);
		Nut_MapSettingsData.instance.setTouchDragSpeed (mapTouchDragSpeed);
		Nut_MapSettingsData.instance.setTouchZoomSpeed (mapTouchZoomSpeed);
		Nut_MapSettingsData.instance.setZoomSpeed (mapZoomSpeed);
		Nut_MapSettingsData.instance.setZoomMin (mapZoomMin);
		Nut_MapSettingsData.instance.setZoomMax (mapZoomMax);
		Nut_MapSettingsData.instance.setPanSpeed (mapPanSpeed);
		Nut_MapSettingsData.instance.setPanAngleMin (mapPanAngleMin);
		Nut_MapSettingsData.instance.setPanAngleMax (mapPanAngleMax);
		Nut_MapSettingsData.instance.setSmooth (mapSmooth);

		Nut_MapSettingsData.instance.setVertArea2D_Max (mapVertArea2D_Max);
		Nut_MapSettingsData.instance.setHoriArea2D (mapHoriArea2D);
		Nut_MapSettingsData.instance.setDragSpeed2D (mapDragSpeed2D);
		Nut_MapSettingsData.instance.setTouchDragSpeed2D (mapTouchDragSpeed2D);
		Nut_MapSettingsData.instance.setTouchZoomSpeed2D (mapTouchZoomSpeed2D);
		Nut_MapSettingsData.instance.setZoomSpeed2D (mapZoomSpeed2D);
		Nut_MapSettingsData.instance.setZoomMin2D (mapZoomMin2D);
		Nut_MapSettingsData.instance.setZoomMax2D (mapZoomMax2D);
		Nut_MapSettingsData.instance.setPanSpeed2D (mapPanSpeed2D);
		Nut_MapSettingsData.instance.setPanAngleMin2D (mapPanAngleMin2D);
		Nut_MapSettingsData.instance.setPanAngleMax2D (mapPanAngleMax2D);
		Nut_MapSettingsData.instance.setSmooth2D (mapSmooth2D);
	}
}
