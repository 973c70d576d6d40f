using UnityEngine;

/// <summary>
/// Sound and music settings; StartMenuControl saves them under "sound" and "music".
/// </summary>
public class Config {

	public static float __SOUND__ = 1;

	public static float __MUSIC__ = 1;

	public static void Init(){
		__SOUND__ = PlayerPrefs.GetFloat("sound", 1);
		__MUSIC__ = PlayerPrefs.GetFloat("music", 1);
	}
}
