using UnityEngine;

[System.Serializable]
public class SpawnBear : MonoBehaviour {

	public GameObject bear;
	private GameObject bearclone;

	//Timer for spawning.
	private float timer;
	private float drag = 2f;
	
	//spawning time.
	public float spawnTime;
	public float minSpawntime;
	
	//Game stuff.
	public Game gamescript;
	
	//Sets drag and spawn timer.
	public virtual void Start ()
	{
		gamescript = (Game) GameObject.Find("Scripts").GetComponent(typeof(Game));
		drag = bear.rigidbody.drag;
		// A random first delay staggers the spawners so they do not fire together.
		timer = Random.Range(0,spawnTime);
	}

	public virtual void Update ()
	{
		if( gamescript.paused == false)
		{
			timer += Time.deltaTime;
		}
			
		//spawns after timer.
		if(timer >= spawnTime)
		{
			//spawn bear.
			bearclone = (GameObject)Instantiate(bear, new Vector3(Random.Range(-3.5f,3.5f),10,0), 
                                Quaternion.Euler(Random.Range(0,360), Random.Range(0,360),Random.Range(0,360)));
			timer = 0;
			//raises difficulty deptend on time
			if(drag >= 0.3f)
			{
				drag*=0.920f;
			}
			bearclone.rigidbody.drag = drag;
			if(spawnTime >= minSpawntime)
			{
				// Shrinks 2% per spawn while at or above the minimum, so it settles just below
				// minSpawntime.
				spawnTime*= 0.980f;
			}
		}
	}
}
