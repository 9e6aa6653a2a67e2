/*
 * Holds inspector-set transforms, a panel, and vertical edge and panel Y positions for map
 * selection.
 */
using UnityEngine;
public class MapSelectLockStage : MonoBehaviour
{

	public Transform	downTran;
	public Transform	upTran;
	public UIPanel		panel;

	public float	bottomEdgePosY	= 600;
	public float	topEdgePosY		= 3300;
	public float	panelPosY		= -158;
	// Use this for initialization
	public void Start ()
	{
		
	}

	public void LockCamera()
	{
		Vector4 up;
	}
}
