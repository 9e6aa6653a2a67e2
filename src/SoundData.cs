/*
 * Applies the saved music and sound-effect switches to MasterAudio: a stored 0 mutes, while any
 * other value, including an absent setting, unmutes.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using System;

public class SoundData
{
	public SoundData() {
	}
	
	public static void LoadSoundData() {
		try
		{
            if(GarnoviaPrefs.GetInt("isBGMEnable", 1)==0)
			{
                MasterAudio.MutePlaylist();
			}
			else
			{	
                MasterAudio.UnmutePlaylist();
			}

			// The three SFX buses share one switch; errors are logged and swallowed.
			if(GarnoviaPrefs.GetInt("isSFXEnable", 1)==0)
			{
				MasterAudio.MuteBus("SFX");
				MasterAudio.MuteBus("BulletSFX");
				MasterAudio.MuteBus("CloudSFX");
			}
			else
			{
				MasterAudio.UnmuteBus("SFX");
				MasterAudio.UnmuteBus("BulletSFX");
				MasterAudio.UnmuteBus("CloudSFX");
			}
		}
		catch(Exception exc)
        {
            CrittercismAndroid.LogHandledException(exc);
        }
    }
}
