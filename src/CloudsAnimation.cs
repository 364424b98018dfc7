/*
 * Starts each of the five background cloud animations at a random point, so the clouds do not
 * drift in step with each other.
 */
using UnityEngine;

[System.Serializable]
public class CloudsAnimation : MonoBehaviour {

	//Backgrounds clouds gameobjects.
	public GameObject cloud;
	public GameObject cloud1;
	public GameObject cloud2;
	public GameObject cloud3;
	public GameObject cloud4;

	//Randomize the start.
	public virtual void Start ()
	{
		// The float Random.Range picks a start between 0 and twice the clip length; for example, a
		// 10 s clip starts anywhere from 0 to 20 s.
		cloud.animation["Cloud-Background"].time = Random.Range(0,cloud.animation.clip.length*2);
		cloud1.animation["Cloud-Background 1"].time = Random.Range(0,cloud1.animation.clip.length*2);
		cloud2.animation["Cloud-Background 2"].time = Random.Range(0,cloud2.animation.clip.length*2);
		cloud3.animation["Cloud-Background 3"].time = Random.Range(0,cloud3.animation.clip.length*2);
		cloud4.animation["Cloud-Background 4"].time = Random.Range(0,cloud4.animation.clip.length*2);
	}


}
