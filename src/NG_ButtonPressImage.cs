/*
 * Swaps a button's look between up, over and down states when NGUI sends press messages. The look
 * is a sprite name, a texture on a UITexture, or a pair of GameObjects, chosen by imageType. Awake
 * copies the up image into any unset over image and shows the up state. Enabling or disabling the
 * component also resets to up.
 */
using UnityEngine;

public class NG_ButtonPressImage : MonoBehaviour {
	
	public enum ImageType{
		TEXTURE, SPRITE, GAMEOBJECT
	}
	
	public ImageType 	imageType = ImageType.SPRITE;
	
	NGUI_Node node;
	
	public Texture 		upImage;
	public Texture 		overImage;
	public Texture 		downImage;
	
	public GameObject 	upGameObject;
	public GameObject 	overGameObject;
	public GameObject 	downGameObject;
	

	
	public string 		upSpriteName		= string.Empty;
	public string		overSpriteName	= string.Empty;
	public string		downSpriteName	= string.Empty;


	void Awake(){
		// The NGUI_Node is added if missing so SpriteName and uiTexture can be reached; SPRITE and
		// TEXTURE modes still need a UISprite or UITexture on this object.
		node = 	transform.GetOrAddComponent<NGUI_Node>();
		
		if (imageType == ImageType.SPRITE){
			if(overSpriteName == string.Empty)
			 	overSpriteName 		= upSpriteName;
		}
		else if(imageType == ImageType.TEXTURE){
			if(overImage == null)
				overImage = upImage;
		}
		else{
			if(overGameObject == null)
				overGameObject = upGameObject;
		}
	 			
		SetStateUp();
	}
	
	void SetStateUp()
	{
		if(imageType == ImageType.SPRITE)
			node.SpriteName = upSpriteName;
		else if(imageType == ImageType.TEXTURE)
			node.uiTexture.mainTexture =upImage;
		else{
			// In GAMEOBJECT mode both upGameObject and downGameObject must be assigned, since
			// every state change calls SetActive on them.
			upGameObject.SetActive(true);
			downGameObject.SetActive(false);
		}
	}
	
	void SetStateOver()
	{
		if(imageType == ImageType.SPRITE)
			node.SpriteName = overSpriteName;
		else if(imageType == ImageType.TEXTURE)
			node.uiTexture.mainTexture = overImage;
		else{
			upGameObject.SetActive(false);
			downGameObject.SetActive(false);
		}			
	}
	
	void SetStateDown()
	{
		if(imageType == ImageType.SPRITE)
			node.SpriteName = downSpriteName;
		else if(imageType == ImageType.TEXTURE)
			node.uiTexture.mainTexture = downImage;
		else{
			upGameObject.SetActive(false);
			downGameObject.SetActive(true);
		}
	}
	
	void OnEnable(){
		SetStateUp();
	}
	
	void OnDisable(){
		// Resetting on disable keeps a button that was switched off mid-press from showing the
		// down image when it is next shown.
		SetStateUp();
	}
	
	void OnPress (bool isPressed) 
	{
		// Press messages can arrive while the component is disabled, so this check stops them from
		// changing the image.
		if (!enabled) return;
		
		if(isPressed){
			SetStateDown();
		}
		else{
			SetStateUp();
		}			
	}
}
