// Stand-in for the NGUI library's UIStretch (stretches a widget to the screen); see README.
using UnityEngine;

/// <summary>Only toggled by the game. With no screen to fit, it leaves the widget as it is.</summary>
public class UIStretch : MonoBehaviour
{
}
