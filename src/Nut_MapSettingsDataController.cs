/*
 * Registers a single instance, loads saved map player data in Awake, and writes swipe and player
 * data back when the app pauses or quits.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Nut_MapSettingsDataController : MonoBehaviour
{
    public static Nut_MapSettingsDataController instance;
    
    public bool wipeLocalData = false;

    void Awake()
    {
        instance = this;
        Nut_MapSettingsData.instance.LoadPlayerDataLocal();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Resuming passes false, so only entering pause saves.
        if (pauseStatus)
        {
            Nut_MapSwipe.instance.SavingDataToPref();
            Nut_MapSettingsData.instance.SavePlayerDataLocal();
        }
    }

    void OnApplicationQuit()
    {
        Nut_MapSwipe.instance.SavingDataToPref();
        Nut_MapSettingsData.instance.SavePlayerDataLocal();
    }

}
