// Stand-in for the NGUI library's UIRoot (top of a UI hierarchy; sets its virtual screen height); see README.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>Height of the virtual screen in UI units.</summary>
	public int manualHeight = 720;
}
