/*
 * Runs in edit mode as well as play mode; holds a widget reference and a renderer reference.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Component_RenderQueueByDepth : MonoBehaviour {

    private Renderer mRenderer;
    private UIWidget mWidget;

    public void InitWidget(UIWidget _widget, Renderer _renderer)
    {
    }
}
