/*
 * Runs the game scene: clicks fire arrows, and OnGUI draws the menu, pause and game-over screens.
 * Pausing sets Time.timeScale to 0, and the paused, begin and end flags together choose the
 * screen. Other scripts find this component on the object named Scripts and change score and
 * arrows directly; scoring targets then call updatescore. Once arrows reach zero, Update calls
 * endgame a single time, which freezes play and submits the score.
 */
using UnityEngine;

[System.Serializable]
public class Game : MonoBehaviour {

	private Ray ray;
	private RaycastHit rayCastHit;
	
	//Spawning arrows.
	public GameObject arrow;
	private GameObject arrowclone;
	
	//For arrow.
	private Vector3 pos;
	private float rotz;
	private float roty;

	public GUIText scoretext;

	//Game variables.
	public int score;
	public int arrows = 10;

	//GUI Fonts.
	public float menuFontRatio;
	public float scoreFontRatio;
	public float fontRatio;
	public GUIStyle menustyle;
	public GUIStyle pausestyle;
	public GUIStyle overstyle;
	public GUIStyle scorestyle;

	//Game states.
	public bool paused;
	public bool begin;
	public bool end;

	//Sound button text, texture.
	private string soundbut;
	private bool help;
	public Texture helptexture;

	//Animations for backgrounds.
	public Animation backcloud1;

	//Music.
	private GameObject music;

	//For the achievement.
	public int totalKills;
    
	public virtual void Start ()
	{
		//Soundtext.
		if(PlayerPrefs.GetString("sound") == "on")
		{
			soundbut = "Sound: On";
		}
		else if(PlayerPrefs.GetString("sound") == "off")
		{
			soundbut = "Sound: Off";
		}
		//Get music.
		music = GameObject.Find("Music");
		//Pause the game.
		pause();
		// Start calls pause while paused is still false, so the scene opens frozen. The begin flag
		// marks the pre-game menu, and the Play button clears it after pause turns time back on.
		begin = true;
		end = false;
		updatescore();
		// Reset after updatescore, so the call above does not count as a kill.
		totalKills = 0;
		score = 0;
		// Font sizes scale with screen width; for example, a ratio of 0.05 on a 1080-pixel-wide
		// screen gives size 54.
		menustyle.fontSize = (int) (Screen.width * menuFontRatio);
		pausestyle.fontSize = (int) (Screen.width * fontRatio);
		overstyle.fontSize = (int) (Screen.width * menuFontRatio);
		scorestyle.fontSize = (int) (Screen.width * scoreFontRatio);
	}
	
	public virtual void Update ()
	{
		//If screen is clicked.
		if (Input.GetMouseButtonDown (0))
		{
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// An arrow fires only if the ray hits a collider and the game is not paused.
			if(Physics.Raycast(ray, out rayCastHit) && paused == false)
			{
				// The screen coordinates are taken at depth 500, so ScreenToWorldPoint gives a
				// point 500 units along the view, and that point is used directly as the impulse.
				pos.z = 500;
				pos.x = Input.mousePosition.x;
				pos.y = Input.mousePosition.y;

				//Input 5 different angles.
				if(Input.mousePosition.y/Screen.height >= 0.8f)
				{
					// Height is split into five bands that step by 10 degrees, from -20 in the top
					// fifth to 20 in the bottom fifth.
					rotz = -20;
				}
				else if(Input.mousePosition.y/Screen.height >= 0.6f)
				{
					rotz = -10;
				}
				else if(Input.mousePosition.y/Screen.height >= 0.4f)
				{
					rotz = 0;
				}
				else if(Input.mousePosition.y/Screen.height >= 0.2f)
				{
					rotz = 10;
				}
				else if(Input.mousePosition.y/Screen.height >= 0)
				{
					rotz = 20;
				}
				// Width is split into thirds for yaw; for example, a click at 70% height and 10%
				// width gives rotz -10 and roty 80.
				if(Input.mousePosition.x/Screen.width >= 0.66f)
				{
					roty = 100;
				}
				else if(Input.mousePosition.x/Screen.width >= 0.33f)
				{
					roty = 90;
				}
				else if(Input.mousePosition.x/Screen.width >= 0)
				{
					roty = 80;
				}
				//Spawn arrow!
				arrowclone = (GameObject) Instantiate(arrow, new Vector3(0,0,-12.5f), Quaternion.Euler(0, roty, rotz));
				// arrowclone holds only the latest arrow, so pause can destroy that one arrow at
				// most.
				arrowclone.rigidbody.AddForce(Camera.main.ScreenToWorldPoint(pos), ForceMode.Impulse);
			}
		}
		
		// Setting the end flag stops endgame from running again on later frames.
		if(arrows <= 0 && end == false)
		{
			endgame();
		}
		//Pause game or return to menu on back button.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Back pressed while paused leaves for the menu from the start or game-over screens
			// and otherwise resumes. Back pressed during play goes straight to the menu.
			if(paused == true)
			{
				if(begin == true)
				{
					Time.timeScale = 1;
					Destroy(music);
					Application.LoadLevel("Menu");
				}
				else if(end == true)
				{
					Time.timeScale = 1;
					Destroy(music);
					Application.LoadLevel("Menu");
				}
				else
				{
					pause();
				}
			}
			else if(paused == false)
			{
				Destroy(music);
				Application.LoadLevel("Menu");
			}
		}
		//Exits game on Home key.
		if(Input.GetKeyDown(KeyCode.Home))
		{
			Application.Quit();
		}
			
	}
	public virtual void updatescore()
	{
		// totalKills rises on every call, and each call requests only the highest tier reached;
		// for example, the 100th to 199th calls request the 100-kill achievement.
		scoretext.text = "Score: " + score;
		totalKills++;
		print(totalKills);
		if(totalKills >= 200)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_200_KILLS", true);
		}
		else if(totalKills >= 100)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_100_KILLS", true);
		}
		else if(totalKills >= 50)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_50_KILLS", true);
		}
		else if(totalKills >= 25)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_25_KILLS", true);
		}
	}
	//Pause method.
	public virtual void pause()
	{
		// Each call flips paused and the time scale and destroys the latest arrow, so an arrow in
		// flight is removed whether the game is pausing or resuming.
		if(paused == false)
		{
			Destroy(arrowclone);
			Time.timeScale = 0;
			paused = true;
		}
		else if(paused == true)
		{
			Destroy(arrowclone);
			Time.timeScale = 1;
			paused = false;
		}
	}
	
	public virtual void endgame()
	{
		// Setting paused hides the Pause button and, together with end, makes OnGUI draw the
		// game-over buttons.
		end = true;
		paused = true;
		Time.timeScale = 0;
		//Records highscore to GPGS leaderboard.
		PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",score,score.ToString());
		//Gives achievement for first playthrough.
		if( PlayerPrefs.GetString("FirstGame") == string.Empty)
		{
			// An empty stored value means no game has finished yet; once it is set, later games
			// skip this achievement request.
			PlayerPrefs.SetString("FirstGame", "true");
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_FIRST_GAME", true);
		}
	}
	
	//GUI Stuff.
	public virtual void OnGUI ()
	{
		// While help is true, only the full-screen help texture button is drawn, and a click
		// anywhere on it returns to the previous screen.
		if(help == false)
		{
			//Before game begins.
			if(begin == true)
			{
				//Play button.
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)-(Screen.height*.3f),
					Screen.width*.4f,Screen.height*.1f), "Play",menustyle))
					{
						// Undoes the pause from Start and starts play.
						pause();
						begin = false;
					}

				//How To button.
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)-(Screen.height*.1f),
					Screen.width*.4f,Screen.height*.1f), "How-To",menustyle))
					{

						help = true;
					}
				//Sound on/off button.
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)+(Screen.height*.1f),
					Screen.width*.4f,Screen.height*.1f),soundbut,menustyle))
					{
						// The label and the saved preference flip together. The music object found
						// at Start is paused rather than stopped, so playback resumes where it
						// left off.
						if(PlayerPrefs.GetString("sound") == "on")
						{
							soundbut = "Sound: Off";
							if(music.audio != null)
							{
								music.audio.Pause();
							}
							PlayerPrefs.SetString("sound","off");
						}
						else if(PlayerPrefs.GetString("sound") == "off")
						{
							soundbut = "Sound: On";
							music.audio.Play();
							PlayerPrefs.SetString("sound","on");
						}
					}
				//Menu button.
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)+(Screen.height*.3f),
					Screen.width*.4f,Screen.height*.1f), "Menu",menustyle))
					{
						Time.timeScale = 1;
						Destroy(music);
						Application.LoadLevel("Menu");
					}
			}
			//Pause button.
			if(paused == false)
			{
				if (GUI.Button (new Rect (
					Screen.width-(Screen.width*.3f)-5,
					5,
					Screen.width*.3f,Screen.height*.05f), "Pause",pausestyle))
					{
						pause();
					}
			}
			//Game over buttons.
			if(paused == true && end == true)
			{
				// Both this block and the resume menu need paused; end decides which one shows,
				// and begin keeps the resume menu off the pre-game menu.
				GUI.Label (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)-(Screen.height*.4f),
					Screen.width*.4f,Screen.height*.1f), "Game Over",overstyle);

				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)-(Screen.height*.25f),
					Screen.width*.4f,Screen.height*.1f), "Play Again",menustyle))
					{
						// Play Again reloads the game scene and keeps the music object, while the
						// Menu buttons destroy it before loading.
						Time.timeScale = 1;
						Application.LoadLevel("Game");
					}
				
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)-(Screen.height*.05f),
					Screen.width*.4f,Screen.height*.1f), "Leaderboards",menustyle))
					{
						PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID");
					}
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)+(Screen.height*.15f),
					Screen.width*.4f,Screen.height*.1f), "Menu",menustyle))
					{
						Time.timeScale = 1;
						Destroy(music);
						Application.LoadLevel("Menu");
					}
			}
			else if(paused == true && begin == false)
			{
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)-(Screen.height*.3f),
					Screen.width*.4f,Screen.height*.1f), "Resume",menustyle))
					{
						pause();
					}
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)-(Screen.height*.1f),
					Screen.width*.4f,Screen.height*.1f), "How-To",menustyle))
					{
						help = true;
					}
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)+(Screen.height*.1f),
					Screen.width*.4f,Screen.height*.1f),soundbut,menustyle))
					{
						if(PlayerPrefs.GetString("sound") == "on")
						{
							soundbut = "Sound: Off";
							if(music.audio != null)
							{
								music.audio.Pause();
							}
							PlayerPrefs.SetString("sound","off");
						}
						else if(PlayerPrefs.GetString("sound") == "off")
						{
							soundbut = "Sound: On";
							music.audio.Play();
							PlayerPrefs.SetString("sound","on");
						}
					}
				if (GUI.Button (new Rect (
					(Screen.width/2)-(Screen.width*.2f),
					(Screen.height/2)+(Screen.height*.3f),
					Screen.width*.4f,Screen.height*.1f), "Menu",menustyle))
					{
						Time.timeScale = 1;
						Destroy(music);
						Application.LoadLevel("Menu");
					}
			}

			//Display score and arrows.
			GUI.Label (new Rect (
				(Screen.width/2)-(Screen.width*.1f),
				5,
				Screen.width*.2f,Screen.height*.05f), "Score:"+score.ToString(),scorestyle);

			GUI.Label (new Rect (
				5,
				5,
				Screen.width*.3f,Screen.height*.05f), arrows.ToString(),pausestyle);
		}
		if(help == true)
		{
			if (GUI.Button (new Rect (
					0,
					0,
					Screen.width,Screen.height), helptexture))
					{
						help = false;
					}
		}
	}
	
}
