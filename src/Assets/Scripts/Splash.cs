using UnityEngine;
using System.Collections;

[System.Serializable]
//keeps track of the splash screen and waits for 3 seconds before loading the menu screen
public class Splash : MonoBehaviour {

	public Texture logo;

	public void Start () {
		//sets the time scale to default in case of coming from a paused game
		Time.timeScale = 1;
		//set the default value of sound if it has not been set already
		if(PlayerPrefs.GetString("sound") == string.Empty)
			PlayerPrefs.SetString("sound", "on");
		//start coroutine to wait several seconds before loading the menu screen
		StartCoroutine(next());
	}
	
	public void Update () {
		//in case the back button is pressed while in the splash screen exit the application
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
	//draw the logo
	public void OnGUI(){
		// Stretches the logo over the whole screen, ignoring its aspect ratio.
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), logo);
	}
	
	/// <summary>
	/// WaitForSeconds follows Time.timeScale, which is why Start resets it to 1; a scale of 0 would
	/// stall the wait and the menu would never load.
	/// </summary>
	public IEnumerator next(){
		//if the game is not muted play the loading sound
		if(PlayerPrefs.GetString("sound") == "on")
			audio.Play();
		//wait 3 seconds
		yield return new WaitForSeconds(3);
		//start the game services authentication in case it is accesed through the splash screen
		PlayGameServices.authenticate();
		//load the main menu scene 

		Application.LoadLevel("Menu");
	}
}
