/*
 * Gives one NGUI object cached access to its widget, sprite, texture and label components and to
 * easing helpers, plus static helpers that size the screen in UIRoot units. The easing accessors
 * find an existing component or add one, so callers always get a usable instance. The widget,
 * sprite, texture and label accessors only look the component up and can return null.
 */
using UnityEngine;
using System;

public class NGUI_Node : MonoBehaviour {
	
	public static float GetManualHeight (GameObject go){
		UIRoot root = NGUITools.GetRoot(go).GetComponent<UIRoot>();
		
		// A missing UIRoot gives -1, and GetManualScreenSize then returns a negative size rather
		// than failing.
		if(root == null)
			return -1f;
		return root.manualHeight;
	}
	
	public static Vector2 GetManualScreenSize(GameObject go){
		float manualHeight = GetManualHeight(go);
		
		// The width keeps the screen aspect at the root's fixed height: with manualHeight 800 on a
		// 1920x1080 screen, width = 800*1920/1080 ≈ 1422.2.
		return new Vector2(manualHeight * Screen.width / Screen.height, manualHeight);
	}
	
	
	
	static int CompareTransformByName(Transform p1, Transform p2){
		return p1.name.CompareTo(p2.name);
	}
		
	
	PositionEasing _moveAction;
	public PositionEasing moveAction{
		
		get{
			// The cached field is checked first so GetComponent runs only until a component is
			// found; AddComponent follows only when the object has none.
			if(_moveAction == null){
				_moveAction = gameObject.GetComponent<PositionEasing>();
			}
			
			if(_moveAction == null)
				_moveAction = gameObject.AddComponent<PositionEasing>();
			
			return _moveAction;
		}
	}
	
	RotationEasing _rotateAction;
	public RotationEasing rotateAction{
		
		get{
			if(_rotateAction == null){
				_rotateAction = gameObject.GetComponent<RotationEasing>();
			}
			
			if(_rotateAction == null)
				_rotateAction = gameObject.AddComponent<RotationEasing>();
			
			return _rotateAction;
		}
	}
	
	ScaleEasing _scaleAction;
	public ScaleEasing scaleAction{
		
		get{
			if(_scaleAction == null){
				_scaleAction = gameObject.GetComponent<ScaleEasing>();
			}
			
			if(_scaleAction == null)
				_scaleAction = gameObject.AddComponent<ScaleEasing>();
			
			return _scaleAction;
		}
	}
	
	
	AlphaNGEasing _alphaAction;
	public AlphaNGEasing alphaAction{
		
		get{
			if(_alphaAction == null){
				_alphaAction = gameObject.GetComponent<AlphaNGEasing>();
			}
			
			if(_alphaAction == null)
				_alphaAction = gameObject.AddComponent<AlphaNGEasing>();
			
			return _alphaAction;
		}
	}
	
	
	UILabel _uiLabel;
	
	public UILabel Label{
		
		get{
			if(_uiLabel == null){
				_uiLabel = gameObject.GetComponent<UILabel>();
			}
			
			// Unlike the easing accessors this never adds a component, so it returns null on
			// objects without a UILabel.
			return _uiLabel;
		}
	}
	
	UISprite _uiSprite;
	public string SpriteName{
		get{
			return uiSprite.spriteName;			
		}
		
		set{
			uiSprite.spriteName = value;
		}
	}
	
	public float SpriteWidth{
		get{
			// The size comes from the sprite's whole texture, not from the sprite's own rectangle
			// within it.
			return uiSprite.mainTexture.width;			
		}
	}
	
	public float SpriteHeight{
		get{
			return uiSprite.mainTexture.height;			
		}
	}
	
	public float Alpha{
		get{
			return uiWidget.alpha;			
		}
		
		set{
			uiWidget.alpha = value;
		}
	}
	
	public Color color{
		get{
			return uiWidget.color;			
		}
		
		set{
			// Only RGB is taken from the assigned value; the current alpha is kept, so fades
			// controlled through Alpha are not undone by a colour change.
			uiWidget.color = new Color(value.r, value.g, value.b, uiWidget.alpha);
		}
	}
	
	public UISprite uiSprite{
		get{
			if(_uiSprite == null){
				_uiSprite = gameObject.GetComponent<UISprite>();
			}
			
			return _uiSprite;
		}
	}
	
	UITexture _uiTexture;
	public UITexture uiTexture{
		get{
			if(_uiTexture == null)
				_uiTexture = gameObject.GetComponent<UITexture>();
			
			return _uiTexture;
		}
		
	}

	
	UIWidget _uiWidget;
	public UIWidget uiWidget{
		get{
			if(_uiWidget == null){
				_uiWidget = gameObject.GetComponent<UIWidget>();
				
				if(_uiWidget == null){
					// A missing widget is only logged with the object name, and null is returned,
					// so Alpha, color and Depth then throw.
					print(	"=================== " + gameObject.name);
				}
			}
			
			return _uiWidget;
		}
		
	}

	
	public int Depth{
		get{
			return uiWidget.depth;
		}
		
		set{
			uiWidget.depth = value;
		}
	}
}
