/*
 * Scene singleton that maps each Waypoint value to a Transform assigned in the inspector: the
 * letter picks the array and the digit, minus one, the index. WarpTo resolves its destination
 * nodes through GetNode.
 */
using UnityEngine;

// store all the path way
public class WaypointManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; null before that, and the last instance to wake replaces any earlier one.
	/// </summary>
	public static WaypointManager instance;

	public Transform[] nodeA;
	public Transform[] nodeB;
	public Transform[] nodeC;
	public Transform[] nodeD;
	public Transform[] nodeE;
	public Transform[] nodeF;
	public Transform[] nodeG;
    public Transform[] nodeH;
    public Transform[] nodeI;
    public Transform[] nodeX;
    public Transform[] nodeY;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Waypoint.C3 returns nodeC[2] and Waypoint.Y2 returns nodeY[1].
	/// </summary>
	public Transform GetNode (Waypoint _index)
	{
		switch (_index) {
		case Waypoint.A1:
			return nodeA[0];
		case Waypoint.A2:
			return nodeA[1];
		case Waypoint.A3:
			return nodeA[2];
		case Waypoint.A4:
			return nodeA[3];
		case Waypoint.A5:
			return nodeA[4];
		case Waypoint.B1:
			return nodeB[0];
		case Waypoint.B2:
			return nodeB[1];
		case Waypoint.B3:
			return nodeB[2];
		case Waypoint.B4:
			return nodeB[3];
		case Waypoint.B5:
			return nodeB[4];
		case Waypoint.C1:
			return nodeC[0];
		case Waypoint.C2:
			return nodeC[1];
		case Waypoint.C3:
			return nodeC[2];
		case Waypoint.C4:
			return nodeC[3];
		case Waypoint.C5:
			return nodeC[4];
		case Waypoint.D1:
			return nodeD[0];
		case Waypoint.D2:
			return nodeD[1];
		case Waypoint.D3:
			return nodeD[2];
		case Waypoint.D4:
			return nodeD[3];
		case Waypoint.D5:
			return nodeD[4];
		case Waypoint.E1:
			return nodeE[0];
		case Waypoint.E2:
			return nodeE[1];
		case Waypoint.E3:
			return nodeE[2];
		case Waypoint.E4:
			return nodeE[3];
		case Waypoint.E5:
			return nodeE[4];
		case Waypoint.F1:
			return nodeF[0];
		case Waypoint.F2:
			return nodeF[1];
		case Waypoint.F3:
			return nodeF[2];
		case Waypoint.F4:
			return nodeF[3];
		case Waypoint.F5:
			return nodeF[4];
		case Waypoint.G1:
			return nodeG[0];
		case Waypoint.G2:
			return nodeG[1];
		case Waypoint.G3:
			return nodeG[2];
		case Waypoint.G4:
			return nodeG[3];
		case Waypoint.G5:
			return nodeG[4];
		case Waypoint.H1:
			return nodeH[0];
		case Waypoint.H2:
			return nodeH[1];
		case Waypoint.H3:
			return nodeH[2];
		case Waypoint.H4:
			return nodeH[3];
		case Waypoint.H5:
			return nodeH[4];
		case Waypoint.I1:
			return nodeI[0];
		case Waypoint.I2:
			return nodeI[1];
		case Waypoint.I3:
			return nodeI[2];
		case Waypoint.I4:
			return nodeI[3];
        case Waypoint.I5:
            return nodeI[4];
        case Waypoint.X1:
            return nodeX[0];
        case Waypoint.X2:
            return nodeX[1];
        case Waypoint.Y1:
            return nodeY[0];
        case Waypoint.Y2:
            return nodeY[1];
        }

		// Any Waypoint value not listed above gets null.
		return null;
	}
}
