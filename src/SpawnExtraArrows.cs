/*
 * Every spawnTime seconds of unpaused play, this may drop an extra-arrows pickup at a random x at
 * height 10.
 */
using UnityEngine;

[System.Serializable]
public class SpawnExtraArrows : MonoBehaviour {

	public GameObject extraarrows;
	private GameObject extraarrowsclone;
	private float timer;
	public float spawnTime;
	private int rand;
	private int rand2;
	public Game gamescript;

	public virtual void Start ()
	{
		gamescript = (Game) GameObject.Find("Scripts").GetComponent(typeof(Game));
		timer = 0;
	}

	public virtual void Update ()
	{
		if(gamescript.paused == false)
		{
			timer += Time.deltaTime;
		}
		if( timer >= spawnTime)
		{
			// The integer Random.Range excludes its maximum, so rand is 0 to 5 and rand2 is 0 to
			// 2. With seven or fewer arrows a pickup appears with chance 1/3, otherwise with
			// chance 1/6 × 1/3 = 1/18.
			rand = Random.Range(0,6);
			rand2 = Random.Range(0,3);
			//When out of arrows or 1/6 probability.
			if(gamescript.arrows <= 7 || rand == 5)
			{
				//1/3 probability to spawn.
				if(rand2 == 1)
				{
					extraarrowsclone = (GameObject)Instantiate(extraarrows, new Vector3(Random.Range(-3.5f,3.5f),10,0), 
	                        Quaternion.Euler(-90,-180,0));
				}
			}
			timer = 0;
		}
	}
}
