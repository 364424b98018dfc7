/*
 * Drops a card every spawnTime seconds of unpaused play, from a random x between -3.5 and 3.5 at
 * height 10 and with a random rotation. The first drop comes after a random delay.
 */
using UnityEngine;

[System.Serializable]
public class SpawnCard : MonoBehaviour {

	public GameObject card;
	private GameObject cardclone;
	private float timer;
	private float drag;
	public float spawnTime;
	public float minSpawntime;
	public Game gamescript;

	public virtual void Start ()
	{
		gamescript = (Game) GameObject.Find("Scripts").GetComponent(typeof(Game));
		drag = card.rigidbody.drag;
		timer = Random.Range(0,spawnTime);
	}

	public virtual void Update ()
	{
		if(gamescript.paused == false)
		{
			timer += Time.deltaTime;
		}
		if(timer >= spawnTime)
		{
			cardclone = (GameObject)Instantiate(card, new Vector3(Random.Range(-3.5f,3.5f),10,0), 
                                Quaternion.Euler(Random.Range(0,360), Random.Range(0,360),Random.Range(0,360)));
			timer = 0;
			// Each spawn cuts drag by 8% while it is at least 0.5 (1.0, 0.92, 0.846...), so cards
			// fall faster, and cuts spawnTime by 2% while it is at least minSpawntime.
			if(drag >= 0.5f)
			{
				drag*=0.920f;
			}
			cardclone.rigidbody.drag = drag;
			if(spawnTime >= minSpawntime)
			{
				spawnTime*= 0.980f;
			}
		}
	}
}
