using UnityEngine;

/// <summary>
/// Sand effect of the desert map. Its objects start hidden; Initialize shows them once the desert
/// map has loaded.
/// </summary>
public class Nut_SandSprite : BonMonoSinglaton<Nut_SandSprite>
{
	public GameObject[] sandObjects = new GameObject[0];

	public void Initialize()
	{
		for (int i = 0; i < sandObjects.Length; i++)
		{
			if (sandObjects[i] != null) sandObjects[i].SetActive(true);
		}
	}
}
