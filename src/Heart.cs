/*
 * On its first arrow collision, the heart adds 20 to the Game score, calls updatescore, spawns its
 * particle prefab at the arrow's position and destroys itself. It also removes itself when it
 * falls to y -12.
 */
using UnityEngine;

[System.Serializable]
public class Heart : MonoBehaviour {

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
		//Delete if it goes offscreen.
		if(this.transform.position.y <= -12)
		{ 
			Destroy(this.gameObject);
		}
	}	
	
	//Do stuff on collision.
	public virtual void OnCollisionEnter (Collision collision)
	{
		//Adds score.
		if( alreadyhit == false && 
		    collision.gameObject.CompareTag("arrow") == true)
		{
			// Set before scoring so that a repeat contact before the deferred Destroy cannot score
			// twice.
			alreadyhit = true;
			gamescript.score += 20;
			gamescript.updatescore();
			particleclone = (GameObject) Instantiate(particle, collision.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}
}
