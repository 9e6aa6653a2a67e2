/*
 * Swaps the materials of a GameObject's skinned meshes to unlit shaders, set in the inspector or
 * found by name in Awake, making the object look faded.
 */
using UnityEngine;
public class ShaderSwither : MonoBehaviour
{
	public Shader sh_unlitColor;
	public Shader sh_unlitAlpha;

	void Awake ()
	{
		if (sh_unlitColor == null)
			sh_unlitColor = Shader.Find ("Ralmemex/Unlit Colored");
		if (sh_unlitAlpha == null)
			sh_unlitAlpha = Shader.Find ("Prinoro/Unlit/UnlitAlphaWithFade");
	}

	public void ChangeShader (GameObject _gameObject)
	{
		// Renderer.materials gives this renderer its own material copies, so other objects sharing
		// the materials keep their look.
		SkinnedMeshRenderer[] childrens = _gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();
		for (int i = 0; i < childrens.Length; i++)
		{
			var len = childrens [i].materials.Length;
			for (int j = 0; j < len; j++)
			{
				// The first material turns a darker grey at 0.25 alpha; the others stay white at
				// 0.55 alpha.
				if (j == 0)
				{ 
					childrens [i].materials [j].shader = sh_unlitAlpha;
					childrens [i].materials [j].color = new Color (0.58f, 0.58f, 0.58f, 0.25f);
				} 
				else 
				{
					childrens [i].materials [j].shader = sh_unlitAlpha;
					childrens [i].materials [j].color = new Color (1, 1, 1, 0.55f);
				}
			} 
		}
	}

	public void ChangeShaderToDefault (GameObject _gameObject)
	{
		SkinnedMeshRenderer[] childrens = _gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();
		for (int i = 0; i < childrens.Length; i++)
		{
			var len = childrens [i].materials.Length;
			for (int j = 0; j < len; j++)
			{
				childrens [i].materials [j].shader = sh_unlitColor;
				childrens [i].materials [j].color = new Color (1, 1, 1, 0.5f);
			} 
		}
	}
}
