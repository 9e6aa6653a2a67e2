// Stand-in for the NGUI library's UIAnchor (pins a widget to a screen side); see README.
using UnityEngine;

/// <summary>Only toggled by the game. With no screen to pin to, it leaves the transform as it is.</summary>
public class UIAnchor : MonoBehaviour
{
}
