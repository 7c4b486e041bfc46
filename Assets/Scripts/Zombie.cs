/*
 * Moves a zombie down the screen each frame until it dies. Shots lower its health, and the first
 * kill adds one to the shared pizza.score, plays the death animation and destroys the zombie three
 * seconds later. A collision while the zombie is not tagged Revivable stops it, plays the win
 * sound and sets pizza.lose.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Zombie : MonoBehaviour {
	public object other;
	public int health;
	public float speed;
	public Animator anim;
	public bool dead;
	public AudioSource soundDeath;
	public AudioSource soundWin;

	public virtual void Start () 
	{
		anim = GetComponent(typeof(Animator)) as Animator;
		soundDeath = GameObject.Find("zombieDeath").GetComponent(typeof(AudioSource)) as AudioSource;
		soundWin = GameObject.Find("zombieWin").GetComponent(typeof(AudioSource)) as AudioSource;

	}

	public virtual void Update () 
	{
		if (!dead)
		{
			// Speed is divided by 10, so a speed of 5 moves 0.5 units per second.
			transform.position = transform.position + (Vector3)new Vector2(0, (-speed/10) * Time.deltaTime);
		}
	}

	public virtual IEnumerator OnTriggerEnter2D ( Collider2D other  ) 
	{
		if(other.tag == "Shot")
		{
			health = health - 1;
			Destroy(other.gameObject);
			if(health <= 0)
			{
				// The dead check stops extra hits during the three-second wait from scoring again.
				if(!dead)
				{
					pizza.score = pizza.score + 1;
				}
				dead = true;
				// This tag makes OnCollisionEnter2D skip the lose path and destroy the body after
				// one second.
				gameObject.tag = "Revivable";
				anim.SetInteger("state", 2);
				if(speed > 0)
				{
					speed = speed / 4;
				}
				yield return new WaitForSeconds(3f);
				if(gameObject != null)
				{
					Destroy(gameObject);
				}
			}
		}
	}

	public virtual IEnumerator OnCollisionEnter2D () 
	{
		if(tag != "Revivable")
		{
			if (speed > 0) {
				soundWin.Play ();
			}
			pizza.lose = true;
			speed = 0;
			anim.SetInteger ("state", 1);
		}

		yield return new WaitForSeconds(1);
		if(tag == "Revivable")
		{
			Destroy(gameObject);
		}
	}

}
