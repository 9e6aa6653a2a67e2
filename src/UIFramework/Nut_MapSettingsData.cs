/*
 * Holds the map camera settings as one lazily created shared instance. Its public fields are
 * written through plain setters and persisted as XML with XmlSerializer. Loading replaces the
 * shared instance itself, so references taken from instance before a load keep the old values,
 * while saving writes whichever object it is called on. Both load and save turn I/O and XML errors
 * into warnings instead of throwing.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Camera tuning of the map prototype (areas, speeds, zoom limits, smoothing) for the 3D and the
/// 2D camera, plus the flag level. Kept as XML in the persistent data folder.
/// </summary>
public class Nut_MapSettingsData
{
	private const string FILE_NAME = "mapSettings.xml";

	/// <summary>
	/// Created on the first read of instance; a successful load replaces it.
	/// </summary>
	private static Nut_MapSettingsData mInstance;

	public static Nut_MapSettingsData instance
	{
		get
		{
			if (mInstance == null) mInstance = new Nut_MapSettingsData();
			return mInstance;
		}
	}

	/// <summary>
	/// XmlSerializer writes every public field, so currentLevel is saved with the camera values.
	/// </summary>
	public int currentLevel = 0;

	public int vertArea = 100;
	public int horiArea = 100;
	public int dragSpeed = 10;
	public int touchDragSpeed = 2;
	public float touchZoomSpeed = 0.1f;
	public int zoomSpeed = 10;
	public float zoomMin = 20f;
	public float zoomMax = 60f;
	public int panSpeed = 10;
	public int panAngleMin = 30;
	public int panAngleMax = 80;
	public float smooth = 5f;

	/// <summary>
	/// These are the 2D counterparts of the fields above; the 2D zoom limits default to 3 to 10,
	/// against 20 to 60 for 3D.
	/// </summary>
	public int vertArea2D_Max = 100;
	public int horiArea2D = 100;
	public int dragSpeed2D = 10;
	public int touchDragSpeed2D = 2;
	public float touchZoomSpeed2D = 0.1f;
	public int zoomSpeed2D = 10;
	public float zoomMin2D = 3f;
	public float zoomMax2D = 10f;
	public int panSpeed2D = 10;
	public int panAngleMin2D = 30;
	public int panAngleMax2D = 80;
	public float smooth2D = 5f;

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	/// <summary>
	/// Replaces the instance with the saved copy; keeps the defaults when there is none or it
	/// cannot be read.
	/// </summary>
	public void LoadPlayerDataLocal()
	{
		// A missing file leaves the current instance untouched, so the defaults stay in use.
		if (!File.Exists(FilePath)) return;
		try
		{
			using (FileStream stream = File.OpenRead(FilePath))
			{
				// XmlSerializer builds a fresh object through the parameterless constructor, so
				// any field absent from the file keeps its declared default.
				mInstance = (Nut_MapSettingsData)new XmlSerializer(typeof(Nut_MapSettingsData)).Deserialize(stream);
			}
		}
		catch (Exception e)
		{
			// On a read or parse failure the earlier instance stays in place.
			Debug.LogWarning("Map settings not loaded: " + e.Message);
		}
	}

	public void SavePlayerDataLocal()
	{
		try
		{
			// Creates the folder when it is absent; File.Create then overwrites any earlier file.
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			using (FileStream stream = File.Create(FilePath))
			{
				new XmlSerializer(typeof(Nut_MapSettingsData)).Serialize(stream, this);
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("Map settings not saved: " + e.Message);
		}
	}

	/// <summary>
	/// The setters assign without range checks, so a zoomMin above zoomMax is stored as given.
	/// </summary>
	public void setVertArea(int value) { vertArea = value; }
	public void setHoriArea(int value) { horiArea = value; }
	public void setDragSpeed(int value) { dragSpeed = value; }
	public void setTouchDragSpeed(int value) { touchDragSpeed = value; }
	public void setTouchZoomSpeed(float value) { touchZoomSpeed = value; }
	public void setZoomSpeed(int value) { zoomSpeed = value; }
	public void setZoomMin(float value) { zoomMin = value; }
	public void setZoomMax(float value) { zoomMax = value; }
	public void setPanSpeed(int value) { panSpeed = value; }
	public void setPanAngleMin(int value) { panAngleMin = value; }
	public void setPanAngleMax(int value) { panAngleMax = value; }
	public void setSmooth(float value) { smooth = value; }

	public void setVertArea2D_Max(int value) { vertArea2D_Max = value; }
	public void setHoriArea2D(int value) { horiArea2D = value; }
	public void setDragSpeed2D(int value) { dragSpeed2D = value; }
	public void setTouchDragSpeed2D(int value) { touchDragSpeed2D = value; }
	public void setTouchZoomSpeed2D(float value) { touchZoomSpeed2D = value; }
	public void setZoomSpeed2D(int value) { zoomSpeed2D = value; }
	public void setZoomMin2D(float value) { zoomMin2D = value; }
	public void setZoomMax2D(float value) { zoomMax2D = value; }
	public void setPanSpeed2D(int value) { panSpeed2D = value; }
	public void setPanAngleMin2D(int value) { panAngleMin2D = value; }
	public void setPanAngleMax2D(int value) { panAngleMax2D = value; }
	public void setSmooth2D(float value) { smooth2D = value; }
}
