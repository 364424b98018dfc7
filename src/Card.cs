/*
 * On its first arrow collision, the card adds 40 to the Game score, calls updatescore to refresh
 * the text and count the hit, spawns the particle prefab at the arrow's position and destroys
 * itself. It also removes itself below y -12.
 */
using UnityEngine;

[System.Serializable]
public class Card : MonoBehaviour {

	public Game gamescript;
	private bool alreadyhit;

	public GameObject particle;
	private GameObject particleclone;

	//Access gamescript.
	public virtual void Start ()
	{
		gamescript = (Game) GameObject.Find("Scripts").GetComponent(typeof(Game));
	}

	public virtual void Update ()
	{
		//Delete when offscreen.
		if(this.transform.position.y <= -12)
		{ 
			Destroy(this.gameObject);
		}
	}	
	
	//When collision happens.
	public virtual void OnCollisionEnter (Collision collision)
	{
		//Gets points when hit.
		if( alreadyhit == false && 
		    collision.gameObject.CompareTag("arrow") == true)
		{
			// Guards against a second arrow contact in the same frame, since Destroy only takes
			// effect later.
			alreadyhit = true;
			gamescript.score += 40;
			gamescript.updatescore();
			particleclone = (GameObject) Instantiate(particle, collision.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}
}
