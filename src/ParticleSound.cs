/*
 * Plays the effect's sound if sound is on, then destroys the effect after its particle duration.
 */
using UnityEngine;

[System.Serializable]
public class ParticleSound : MonoBehaviour {

	public virtual void Start ()
	{
		if(PlayerPrefs.GetString("sound") == "on")
		{
			audio.Play ();
		}
		Destroy(this.gameObject, this.particleSystem.duration);
	}
}
