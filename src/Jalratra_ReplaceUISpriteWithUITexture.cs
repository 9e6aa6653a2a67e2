/*
 * Replaces, in the editor, each UISprite that uses the sprite "white16" with a UITexture of the
 * same depth, size, color, pivot, shader and enabled state. The texture and material are loaded
 * from Resources. ReplaceSpriteInChildren applies this to every sprite under an object, including
 * inactive ones.
 */
using UnityEngine;

public class Jalratra_ReplaceUISpriteWithUITexture : ExecuteInEditModeBase
{	
	public GameObject[] prefabsToApply;
    public bool notFinish = true;
	
	public override void Execute ()
	{	
		base.Execute ();
	}
	
	
	
	public void ReplaceSpriteInChildren(GameObject go)
	{
		UISprite[] uiSprites = go.transform.GetComponentsInChildren<UISprite>(true);
		for(int i = 0; i < uiSprites.Length; i++)
		{
			ReplaceSprite(uiSprites[i].gameObject);
		}
	}
	
	public void ReplaceSprite(GameObject go)
	{
		UISprite sprite = go.transform.GetComponent<UISprite>();
        
		// Skips objects that have no sprite or already have a texture.
		if(sprite == null || go.transform.GetComponent<UITexture>() != null)
		{
			return;
		}

        if (sprite.spriteName != "white16")
        {
            return;
        }

		// These values must be read before DestroyImmediate removes the sprite.
		int depth = sprite.depth;
		int width = sprite.width;
		int height = sprite.height;
		Color color = sprite.color;
		UIWidget.Pivot pivot = sprite.pivot;
		Shader shader = sprite.shader;
		bool enabled = sprite.enabled;
		
		
		DestroyImmediate(sprite);
		
		UITexture uiTexture = NGUITools.AddMissingComponent<UITexture>(go);
		

		Texture texture = Resources.Load("UI/Textures/white16") as Texture;
		Material material = Resources.Load("UI/Textures/white16Mat") as Material;
		
		// The loaded material takes the shader the sprite used.
		material.shader = shader;
		uiTexture.material = material;
		
		uiTexture.mainTexture = texture;
		uiTexture.color = color;
		uiTexture.width = width;
		uiTexture.height = height;
		uiTexture.rawPivot = pivot;
		uiTexture.depth = depth;
		uiTexture.enabled = enabled;
	}
	
}
