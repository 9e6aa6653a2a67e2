/*
 * Polls a scroll view every frame, and once its local y reaches -3800 or below, or 13 or above,
 * releases the press and turns off its spring.
 */
using UnityEngine;
using System.Collections;

public class CancelDragWhileSpring : MonoBehaviour 
{
	public UIScrollView scrollView;

	private float maximumTopDrag = -3800f;
	private float maximumDownDrag = 13f;

	void Start()
	{
		StartCoroutine("CancelDrag");
	}

	public IEnumerator CancelDrag()
	{
		if(this != null)
		{
			while(true)
			{
				float posY = scrollView.transform.localPosition.y;

				// Drag to top
				if(posY <= maximumTopDrag)
				{
					scrollView.Press(false);
					scrollView.DisableSpring();
				}
				// Drag to bottom
				else if(posY >= maximumDownDrag)
				{
					scrollView.Press(false);
					scrollView.DisableSpring();
				}

				yield return null;
			}
		}
	}
	
}
