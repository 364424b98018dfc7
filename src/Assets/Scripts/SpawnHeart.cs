using UnityEngine;

/// <summary>
/// Handles the spawning of the sweets that make up the points in the game
/// </summary>
[System.Serializable]
public class SpawnHeart : MonoBehaviour
{

		public GameObject heart;
		GameObject heartclone;
		float timer;
		float drag;
		public float spawnTime;
		public float minSpawntime;
		public Game gamescript;

		/// <summary>
		/// Needs an object named "Scripts" holding a Game component, and the heart prefab's drag
		/// becomes the starting drag.
		/// </summary>
		public void Start ()
		{
				//gets the game script
				gamescript = (Game)GameObject.Find ("Scripts").GetComponent (typeof(Game));
				//get the drag
				drag = heart.rigidbody.drag;
				//start random time
				timer = Random.Range (0.0f, spawnTime);
		}

		public void Update ()
		{
				//updates the timer if the game is not paused
				if (!gamescript.paused)
						timer += Time.deltaTime;
				// Each spawn makes sweets fall faster and come more often. Either value can end
				// just under its floor, e.g. drag 0.42 becomes about 0.386 and then stops
				// shrinking.
				if (timer >= spawnTime) {
						//generates a new sweet
						heartclone = (GameObject)Instantiate (heart, new Vector3 (Random.Range (-3.5f, 3.5f), 10, 0), Quaternion.Euler (Random.Range (0, 360), Random.Range (0, 360), Random.Range (0, 360)));
						//resets the timer
						timer = 0;
						//if the drag is not at minimum amount decrease it
						if (drag >= 0.4f)
								drag *= 0.92f;
						//set the new drag
						heartclone.rigidbody.drag = drag;
						//if the spawntime is not at its minimum amount decrease it
						if (spawnTime >= minSpawntime)
								spawnTime *= 0.98f;
				}
		}
}
