using UnityEngine;

/// <summary>
/// Handles the spawning of roses to avoid
/// </summary>
[System.Serializable]
public class SpawnRose : MonoBehaviour
{
		
		public GameObject rose;
		GameObject roseclone;
		float timer;
		float drag;
		public float spawnTime;
		public float minSpawntime;
		public Game gamescript;
		
		/// <summary>
		/// The random first timer staggers the first rose instead of spawning it at start.
		/// </summary>
		public void Start ()
		{
				//gets the game script
				gamescript = (Game)GameObject.Find ("Scripts").GetComponent (typeof(Game));
				//get the drag
				drag = rose.rigidbody.drag;
				//random start time
				timer = Random.Range (0.0f, spawnTime);
		}
		
		public void Update ()
		{
				//updates the timer if the game is not paused
				if (!gamescript.paused)
						timer += Time.deltaTime;
				// Roses keep more drag than sweets and stop shrinking it once below 0.6. Spawn
				// time drops 2% per rose, e.g. 2.0 to 1.96, and may finish just under
				// minSpawntime.
				if (timer >= spawnTime) {
						//spawns new rose
						roseclone = (GameObject)Instantiate (rose, new Vector3 (Random.Range (-3.5f, 3.5f), 10, 0), Quaternion.Euler (Random.Range (0, 360), Random.Range (0, 360), Random.Range (0, 360)));
						//resets the timer
						timer = 0;
						//decreases the drag if it isnt at the minimum amount
						if (drag >= 0.6f)
								drag *= 0.92f;
						//sets the drag of the new rose
						roseclone.rigidbody.drag = drag;
						//decreases the spawntime if it isnt at the minimum
						if (spawnTime >= minSpawntime)
								spawnTime *= 0.98f;
				}
		}
}
