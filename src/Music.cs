/*
 * Keeps a looping music source alive across scene loads and starts it only when the sound
 * preference is "on".
 */
using UnityEngine;

[System.Serializable]
public class Music : MonoBehaviour {

	public AudioClip SoundClip;
	AudioSource SoundSource;
	
	public virtual void Awake ()
	{
		DontDestroyOnLoad (this.gameObject);

		// Created in Awake, so the source exists before Start assigns its clip.
		SoundSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		SoundSource.loop = true;
	}

	public virtual void Start ()
	{
		SoundSource.clip = SoundClip;
		SoundSource.volume = 1;
		if(PlayerPrefs.GetString("sound") == "on")
		{
			SoundSource.Play ();
		}
	}
}
