/*
 * On its first arrow collision, the bear adds 50 to the Game score, calls updatescore, spawns the
 * particle prefab where the arrow is and destroys itself. Falling to y -12 or below also destroys
 * it.
 */
using UnityEngine;

[System.Serializable]
public class Bear : MonoBehaviour {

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
		//Delete bear if off scene.
		if(this.transform.position.y <= -12)
		{ 
			Destroy(this.gameObject);
		}
	}	
	
	//When collision happens.
	public virtual void OnCollisionEnter (Collision collision)
	{
        //Get points if hit by arrow.
		if( alreadyhit == false && 
		    collision.gameObject.CompareTag("arrow") == true)
		{
			// Set first so that a second arrow contact before the deferred Destroy runs awards
			// nothing.
			alreadyhit = true;
			gamescript.score += 50;
			gamescript.updatescore();
			particleclone = (GameObject) Instantiate(particle, collision.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}
}
