// Stand-in for the NGUI library's UIRect (shared base of widgets and panels); see README.
using UnityEngine;

/// <summary>Anything with an alpha that TweenAlpha can fade: a widget or a panel.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
