/*
 * Caches the shared localizer in Awake so that subclasses can use localSys in their Start.
 */
using UnityEngine;

public class Nut_SettingLabelParent : MonoBehaviour
{
	protected Nut_StringLocalize localSys;

	void Awake ()
	{
		localSys = BonMonoSinglaton<Nut_StringLocalize>.instance;
	}
}
