/*
 * Runs the main menu: each click is raycast into the scene and routed by the hit object's name to
 * play, toggle sound, show the leaderboard or achievements, or quit. The saved "sound" preference,
 * "on" or "off", gates the music and the button clicks, and soundcl keeps the sound cloud's tint,
 * its label and the music in line with it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Menu : MonoBehaviour {
	
	private Ray ray;
	private RaycastHit rayCastHit;
	
	//Cloud sound button.
	public CS_Cloud soundcloud;
	public TextMesh soundtext;
	public Color oncolor,offcolor;
	
	public GameObject music;

	public virtual void Start ()
	{
		// The time scale may still be 0 from the game scene, and the WaitForSeconds in loadgame
		// uses scaled time, so it is reset here.
		Time.timeScale = 1;
		soundcl();
	}
	
	public virtual void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray, out rayCastHit))
			{
				if(rayCastHit.transform.name == "Cloud-Play")
				{
					//Wait for button sound before loading scene.
					StartCoroutine(loadgame());
				}
				else if(rayCastHit.transform.name == "Cloud-Sound")
				{
					// A preference that is neither "on" nor "off", such as an unset one, matches
					// no branch, so the click changes nothing.
					if(PlayerPrefs.GetString("sound") == "on")
					{
						PlayerPrefs.SetString("sound","off");
						soundcl();
					}
					else if(PlayerPrefs.GetString("sound") == "off")
					{
						PlayerPrefs.SetString("sound","on");
						audio.Play();
						soundcl();
					}
				}
				else if(rayCastHit.transform.name == "Cloud-Leaderboard")
				{
					if(PlayerPrefs.GetString("sound") == "on")
					{
						audio.Play();
					}
		            PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID");
				}
				else if(rayCastHit.transform.name == "Cloud-Achievements")
				{
					if(PlayerPrefs.GetString("sound") == "on")
					{
						audio.Play();
					}
					PlayGameServices.showAchievements();
				}
				else if(rayCastHit.transform.name == "Cloud-Exit")
				{
					Application.Quit();
				}
			}
		}
		//"Exit" game on back button or Home key.
		if( Input.GetKeyDown(KeyCode.Escape) || 
		    Input.GetKeyDown(KeyCode.Home))
		{
			Application.Quit();
		}
	}
	
	//Sound on/off text.
	public virtual void soundcl()
	{
		if(PlayerPrefs.GetString("sound") == "on")
		{
			soundcloud.Tint = oncolor;
			music.audio.Play();
			soundtext.text = "Sound: On";
		}
		else if(PlayerPrefs.GetString("sound") == "off")
		{
			soundcloud.Tint = offcolor;
			music.audio.Pause();
			soundtext.text = "Sound: Off";
		}
	}
	
	//Plays button sound first before scene change.
	public virtual IEnumerator loadgame()
	{
		if(PlayerPrefs.GetString("sound") == "on")
		{
			audio.Play();
		}
		// The wait lasts the clip's full length even when sound is off, so the delay before the
		// game loads is the same either way.
		yield return new WaitForSeconds(audio.clip.length);
		Application.LoadLevel("Game");
	}
}
