/*
 * Stores the license key and three parallel product arrays (names, IDs and prices), all read by
 * the same product index. The static properties read and write one shared object loaded from
 * Resources, and most instance setters also write through that shared object. Every setter calls
 * DirtyEditor only when the new value differs from the stored one.
 */
using UnityEngine;
public class PrimeIAPSetting : ScriptableObject
{
	#region constants
	private const string CONST_STRING_ASSET = "Assets";
	private const string CONST_STRING_RESOURCE = "Resources";
	private const string CONST_STRING_EDIT_IAP_SETTING_MENU = "Edit Product Data";
	
	// API Setting
	private const string API_SETTING_PATH = "PrimeIAP";
	private const string API_SETTING_ASSET_NAME = "PrimeIAPSetting";
	private const string API_SETTING_ASSET_EXTENSION = ".asset";
	#endregion

	#region variables
	static PrimeIAPSetting instance;
	
	[SerializeField] private int selectedProductIndex = 0;
	
	[SerializeField] private string licenseKey = string.Empty;

	/// <summary>
	/// Each array starts with one entry, and callers index all three in parallel, so they need to
	/// stay the same length.
	/// </summary>
	[SerializeField] private string[] productNames = new string[]{"Product Name"};
	[SerializeField] private string[] productIDs = new string[]{"Product ID"};
	[SerializeField] private float[] productPrices = new float[1];
	#endregion
	
	#region instance methods

	/// <summary>
	/// Loads the asset named PrimeIAPSetting from Resources on first use. If none is found, a fresh
	/// object is used instead, with one placeholder product priced 0 and an empty license key, and
	/// it is kept for later calls.
	/// </summary>
	static PrimeIAPSetting Instance
	{
		get
		{
			if(instance == null)
			{
				instance = Resources.Load(API_SETTING_ASSET_NAME) as PrimeIAPSetting;

				if(instance == null) 
				{
					instance = ScriptableObject.CreateInstance<PrimeIAPSetting>();
				}
			}
			
			return instance;
		}
	}

	public void SetLicenseKey(string _licenseKey)
	{
		if (licenseKey != _licenseKey)
		{
			licenseKey = _licenseKey;
			DirtyEditor();
		}
	}

	public static string LicenseKey
	{
		get{ return Instance.licenseKey;}
		set
		{
			if (Instance.licenseKey != value)
			{
				Instance.licenseKey = value;
				DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Unlike most setters here, this writes the field of the object it is called on, not the
	/// shared Instance.
	/// </summary>
	public void SetProductIndex(int index)
	{
		if (selectedProductIndex != index)
		{
			selectedProductIndex = index;
			DirtyEditor();
		}
	}

	public int SelectedAppIndex
	{
		get{ return selectedProductIndex;}
	}


	public void SetProductName(int index, string value)
	{
		// Writes into the shared Instance, whatever object this is called on; an index past the
		// end of the array throws.
		if (Instance.productNames[index] != value)
		{
			Instance.productNames[index] = value;
			DirtyEditor();
		}
	}
	
	public void SetProductNames(string[] value)
	{
		// Arrays compare by reference, so a new array with the same contents still replaces the
		// field and calls DirtyEditor.
		if (Instance.productNames != value)
		{
			Instance.productNames = value;
			DirtyEditor();
		}
	}

	public static string[] ProductNames
	{
		get{ return Instance.productNames;}
		set
		{
			if (Instance.productNames != value)
			{
				Instance.productNames = value;
				DirtyEditor();
			}
		}
	}

	public void SetProductID(int index, string value)
	{
		if (Instance.productIDs[index] != value)
		{
			Instance.productIDs[index] = value;
			DirtyEditor();
		}
	}
	
	public void SetProductIDs(string[] value)
	{
		if (Instance.productIDs != value)
		{
			Instance.productIDs = value;
			DirtyEditor();
		}
	}

	public static string[] ProductIDs
	{
		get{ return Instance.productIDs;}
		set
		{
			if (Instance.productIDs != value)
			{
				Instance.productIDs = value;
				DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Like SetProductIndex, this writes this object's own price array, not the shared Instance.
	/// </summary>
	public void SetProductPrice(int index, float value)
	{
		if (productPrices[index] != value)
		{
			productPrices[index] = value;
			DirtyEditor();
		}
	}

	public void SetProductPrices(float[] value)
	{
		if (Instance.productPrices != value)
		{
			Instance.productPrices = value;
			DirtyEditor();
		}
	}

	public static float[] ProductPrices
	{
		get{ return Instance.productPrices;}
		set
		{
			if (Instance.productPrices != value)
			{
				Instance.productPrices = value;
				DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Counts product IDs only; the lengths of the name and price arrays are not checked.
	/// </summary>
	public static int ProductCount
	{
		get{ return Instance.productIDs.Length;}
	}
	#endregion

	static void DirtyEditor()
	{
	}
}
