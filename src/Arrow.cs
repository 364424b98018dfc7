using UnityEngine;

/// <summary>
/// Holds the miss state for one fired arrow; each arrow costs at most one point from the arrow
/// count.
/// </summary>
[System.Serializable]
public class Arrow : MonoBehaviour {

	public GameObject arrow;
	public AudioClip twang;
	public Game gamescript;
	public bool missed;

	//Access gamescript.
	public virtual void Start ()
	{
		gamescript = (Game) GameObject.Find("Scripts").GetComponent(typeof(Game));
	}

	public virtual void Update ()
	{
		//Delete arrow if off scene.
		if(this.gameObject.transform.position.y <= -12)
		{ 
			// Destroy takes effect at the end of the frame, so the miss check below still runs
			// this frame.
			Destroy(this.gameObject);
		}
		
		//Lose point if miss.
		if(missed == false)
		{
			//Off screen.
			if(this.gameObject.transform.position.z >= 5)
			{
				// The missed flag makes sure crossing z 5 costs only one arrow, however many
				// frames the arrow stays past it.
				gamescript.arrows--;
				missed = true;
			}
		}
	}

	//When arrow hits stuff.
	public virtual void OnCollisionEnter (Collision collision)
	{
		//Destroys arrow when hitting roses, hearts, bears, cards.
		if( collision.gameObject.CompareTag("rose") == true || 
			collision.gameObject.CompareTag("heart") == true )
		{
            Destroy(arrow);
		}
		else if( collision.gameObject.CompareTag("bear") == true || 
				 collision.gameObject.CompareTag("card") == true )
		{
            Destroy(arrow);
		}
		//Destroys arrow when hitting extra arrows.
		else if(collision.gameObject.CompareTag("extraarrows") == true)
		{
            Destroy(arrow);
		}
		//When self hit, lose point.
		else if(collision.gameObject.CompareTag("arrow") == true)
		{
            // The guard keeps an arrow that already passed z 5 from costing a second point.
            if (missed == false)
			{
                gamescript.arrows--;
                missed = true;
			}
            Destroy(arrow);
		}
	}
}
