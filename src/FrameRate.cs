using UnityEngine;

[System.Serializable]
public class FrameRate : MonoBehaviour {

	//The max amount of FPS the game should reach.
	public int frameRate = 30;
	
	private float oldTime;
	private float deltaTime;
	private float curTime;
	
	public virtual void Start()
	{
		//Delta time
		deltaTime = 1f/frameRate;	
		oldTime = Time.realtimeSinceStartup;
	}	
	
	public virtual void Update ()
	{
		//Limit framerate using a time delay.
		curTime = Time.realtimeSinceStartup;
		// Busy-wait on real time, so the limit holds even while timeScale is 0.
		while( curTime - oldTime < deltaTime )
		{
			curTime = Time.realtimeSinceStartup;
		}
		oldTime = Time.realtimeSinceStartup;	
	}
	
}
