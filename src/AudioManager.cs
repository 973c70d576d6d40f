using UnityEngine;

/// <summary>
/// Plays the clips in Resources/Sound while the matching setting is on.
/// </summary>
public class AudioManager : CreateIntance<AudioManager> {

	private AudioSource source;

	public void PlayEffectMusic(string name, bool loop, bool isMusic, float volume)
	{
		if((isMusic ? Config.__MUSIC__ : Config.__SOUND__) > 0)
		{
			// The source's object goes with each scene load, so it is made again when missing.
			if(source == null)
				source = new GameObject("AudioManager").AddComponent<AudioSource>();
			source.clip = ResourceManager.Instance.LoadObject(name, "Sound") as AudioClip;
			source.loop = loop;
			source.volume = volume;
			source.Play();
		}
	}
}
