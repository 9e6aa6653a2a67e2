// Stand-in for the NGUI library's UIFont (bitmap font asset for labels); see README.
using UnityEngine;

/// <summary>Only passed around and assigned to UILabel.bitmapFont; holds nothing here.</summary>
public class UIFont : MonoBehaviour
{
}
