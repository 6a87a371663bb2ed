/*
 * Keeps the audio, mute and sensitivity settings in static fields. They are read from PlayerPrefs
 * when the class is first used, and SaveSettings writes them back and flushes.
 */
using UnityEngine;

public class GlobalOptions{
	public static float soundVolume = PlayerPrefs.GetFloat("SoundVolume", 1f);
	public static float musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
	public static bool muted = PlayerPrefs.GetInt("Mute") == 1;
	public static float sensitivity = PlayerPrefs.GetFloat("Sensitivity", 1f);
	
	public static void SaveSettings()
	{
		PlayerPrefs.SetFloat("SoundVolume", soundVolume);
		PlayerPrefs.SetFloat("MusicVolume", musicVolume);
		PlayerPrefs.SetFloat("Sensitivity", sensitivity);
		PlayerPrefs.SetInt("Mute", muted ? 1 : 0);
		PlayerPrefs.Save();
	}
}
