/*
 * On its first arrow collision, the pickup adds five arrows to the shared Game count, spawns a
 * particle effect and destroys itself. Unlike the scoring targets it never calls updatescore, so
 * score and totalKills are untouched.
 */
using UnityEngine;

[System.Serializable]
public class ExtraArrows : MonoBehaviour {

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
		//Deletes itself when offscreen.
		if(this.transform.position.y <= -12)
		{ 
			Destroy(this.gameObject);
		}
	}	
	
	//Collision stuff.
	public virtual void OnCollisionEnter (Collision collision)
	{
		//Gives 5 more arrows.
		if( alreadyhit == false && 
		    collision.gameObject.CompareTag("arrow") == true)
		{
			alreadyhit = true;
			gamescript.arrows += 5;
			particleclone = (GameObject) Instantiate(particle, collision.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}
}
