/*
 * Scrolls a dummy scroll view each frame toward a target Y derived from a node's Y, with the drag
 * collider disabled during the move. Every entry point stops a running move first. StopMove
 * restores the saved collider state only when a move saved it. finishMoveDelegate fires when the
 * target is reached, or on ForceEndMove.
 */
using UnityEngine;
using System.Collections;

public class MapSelectMoveAction : MonoBehaviour 
{
	private bool isTempIsSet		= false;
	private bool tempColliderStatus	= true;

	public delegate void FinishMoveDelegate();
	public FinishMoveDelegate finishMoveDelegate;

	public UIScrollView _dummyScroll;

	public Collider dragCollider;

	void Start () {
	}

	public void SetPosFromTran(Transform tran)
	{
		StopMove();

		// Started by name so that StopCoroutine("MoveToNodePos") in StopMove can stop it.
		StartCoroutine("MoveToNodePos", tran.localPosition.y);
	}

	public void SetPosFromTran(Vector3 pos)
	{
		StopMove();

		StartCoroutine("MoveToNodePos", pos.y);
	}

	public void SetPos(float nodePosY)
	{
		StopMove();

		StartCoroutine("MoveToNodePos", nodePosY);
	}
	
	public void StopMove()
	{
		StopCoroutine("MoveToNodePos");
		if (isTempIsSet)
		{
			isTempIsSet = false;
			dragCollider.enabled = tempColliderStatus;
		}
	}

	public void ForceEndMove()
	{
		StopMove();
		if (finishMoveDelegate != null)
		{
			finishMoveDelegate();
		}
	}

	IEnumerator MoveToNodePos(float nodePosY)
	{
		isTempIsSet			= true;
		tempColliderStatus	= dragCollider.enabled;
		dragCollider.enabled = false;

		float targetY		= 0.0f;
		float moveSpeed		= 0.1f;
		float threshold		= 10.0f;
		float maxY			= 120.0f;
		float minY			= -4055.0f;

		while(true)
		{
			// Maps the node Y linearly to a scroll Y: node Y -650 gives relative 0 and target 120,
			// while node Y 4012 gives relative 1 and target -4563, which is clamped to -4055.
			float nodePosYRelative	= (nodePosY - -650) / 4662.0f;
			targetY = -(4683.0f * nodePosYRelative + -120.0f);

			targetY = Mathf.Clamp(targetY, minY, maxY);

			float distance = targetY - _dummyScroll.transform.localPosition.y;

			if (Mathf.Abs(distance) > threshold)
			{
				// Each frame moves 10% of the remaining distance, so the motion slows as it closes
				// in, and the move ends once the distance is within 10 units.
				_dummyScroll.MoveRelative(new Vector3(0.0f, moveSpeed * distance, 0.0f));
			}
			else
			{
				dragCollider.enabled = tempColliderStatus;
				isTempIsSet = false;
				if (finishMoveDelegate != null)
				{
					finishMoveDelegate();
				}

				break;
			}

			yield return null;
		}
	}
	
	
	
}
