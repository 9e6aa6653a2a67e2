/*
 * Writes alpha onto the UIWidget every frame, so this field always wins.
 */
using UnityEngine;

public class WidgetAlpha : MonoBehaviour
{
    public UIWidget widget;
    public float alpha = 1f;

    private void Update()
    {
        widget.alpha = alpha;
    }
}
