// Stand-in for the NGUI library's UIWidget (base of labels, sprites and textures); see README.
using UnityEngine;

/// <summary>
/// A rectangle of width x height pixels placed at its transform, with a colour, a depth (draw order
/// inside its panel) and a pivot. Nothing is drawn; the values are kept for the game and the host.
/// Values live in serialized fields so Instantiate copies them.
/// </summary>
public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] int mDepth;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] Material mMaterial;
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>Sizes never go below 2, as in the library.</summary>
	public int width { get { return mWidth; } set { mWidth = value < 2 ? 2 : value; } }
	public int height { get { return mHeight; } set { mHeight = value < 2 ? 2 : value; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>pivot and rawPivot share one value (the library's pivot setter also shifts the widget).</summary>
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }

	public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }
	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public virtual Shader shader { get { return mShader; } set { mShader = value; } }
}
