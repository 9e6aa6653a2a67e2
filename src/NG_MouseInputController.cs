/*
 * Maps screen, mouse and world positions into a centered virtual space whose height is the
 * UIRoot's manual height, and raycasts from the mouse through currentCamera against layer 20 to
 * find colliders under the pointer. Awake stores the instance as the static controller and sizes
 * the virtual space, so conversions are only valid after it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class NG_MouseInputController : MonoBehaviour
{
		public static NG_MouseInputController controller;

		public UIRoot uiRoot;
		public Camera currentCamera;

		Vector2 virtualSize = new Vector2 (540, 720);

		void Awake ()
		{
				controller = this;

				virtualSize.y = uiRoot.manualHeight;
				// Width keeps the screen aspect: a 1080x1920 screen with manual height 720 gives
				// 0.5625 * 720 = 405.
				virtualSize.x = (float)Screen.width / (float)Screen.height * uiRoot.manualHeight;
		}

		public Vector3 NodePosFromWorld (Vector3 worldPos, Camera viewCamera)
		{
				return NodePosFromScreenPos (viewCamera.WorldToScreenPoint (worldPos));
		}

		public Vector3 NodePosFromMouse ()
		{ 
				return NodePosFromScreenPos (Input.mousePosition);
		}

		public Vector3 NodePosFromScreenPos (Vector3 screenPoint)
		{
				Vector3 result = Vector3.zero;
				// The origin is the screen center: x 540 of width 1080 gives 0.5 * 405 - 202.5 =
				// 0.
				result.x = screenPoint.x / Screen.width * virtualSize.x - virtualSize.x * 0.5f;
				result.y = screenPoint.y / Screen.height * virtualSize.y - virtualSize.y * 0.5f;

				return result;
		}

		public bool CheckIfPointToNode (GameObject go)
		{
				if (go.collider == null)
						return false;
				
				RaycastHit hit;
				Ray ray = currentCamera.ScreenPointToRay (Input.mousePosition);
				int sNodeLayer = 1 << 20;		//sprite node layer = 20
				// Only the closest hit is compared, so a target hidden behind another layer-20
				// collider reports false.
				if (Physics.Raycast (ray, out hit, Mathf.Infinity, sNodeLayer)) {
						if (hit.collider == go.collider)
								return true;
				}
				
				return false;
		}

		public bool CheckIfPointToNode (NGUI_Node node)
		{
				return CheckIfPointToNode (node.gameObject);
		}

		public List<Collider> CheckIfPointToColliders ()
		{
				List<Collider> colliders = new List<Collider> ();

				RaycastHit[] hits;
				Ray ray = currentCamera.ScreenPointToRay (Input.mousePosition);
				int sNodeLayer = 1 << 20;		//sprite node layer = 20
				hits = Physics.RaycastAll (ray, 10000, sNodeLayer);
				for (int i = 0; i < hits.Length; ++i)
									colliders.Add (hits [i].collider);
						
				return colliders;
		}
}
