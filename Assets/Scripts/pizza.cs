/*
 * Tracks the pizza's six lives and runs the game-over flow. Zombie collisions lower pizza_life and
 * swap the sprite. When lose is set, here at zero lives or by Zombie, Update disables the spawner,
 * destroys tagged zombies every frame and starts Wait once. Wait records a new best score and
 * shows the game-over screen with a trophy for the score band. A touch on retry resets the lives,
 * score and labels. The static score and lose fields are shared with Zombie and main_menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class pizza : MonoBehaviour {
	public SpawnScript script;
	public SpriteRenderer pizzaSprite;
	public int pizza_life = 6;
	public Sprite pizza_6;
	public Sprite pizza_5;
	public Sprite pizza_4;
	public Sprite pizza_3;
	public Sprite pizza_2;
	public Sprite pizza_1;
	public GameObject trophy_1;
	public GameObject trophy_2;
	public GameObject trophy_3;
	public GameObject trophy_4;
	static public GUIText score1GUI;
	static public GUIText score2GUI;
	static public int score;
	public GameObject game_over_menu;
	static public bool lose;
	public GameObject game_over_retry;
	public GUIText game_over_score;
	public GUIText game_over_score_shadow;
	public GUIText game_over_best;
	public GUIText game_over_best_shadow;
	public GameObject game_over;
	public GameObject[] zombies;
	public GameObject newhigh;
	public loading cscript;
	public bool OTWait = true;
	
	// Use this for initialization
	public virtual void Start()
	{
		((GameObject.Find("music_1").GetComponent(typeof(AudioSource))) as AudioSource).volume = PlayerPrefs.GetFloat("music", 1f);
		score1GUI = GameObject.Find("score_1").guiText;
		score2GUI = GameObject.Find("score_2").guiText;
		OTWait = true;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		// The game-over branch needs cscript.hideEnd to be false, and while it is true the score
		// labels keep updating even though lose is set.
		if(lose && cscript.hideEnd == false)
		{
			// OTWait lets Wait start only once per loss: Wait clears it, and retry sets it again.
			if(OTWait)
			{
				StartCoroutine(Wait(1.5f));
			}
			script.enabled = false;
			zombies = GameObject.FindGameObjectsWithTag("Zombie");
			for (int i = 0; i < zombies.Length; i++) 
			{
				Destroy(zombies[i]);
			}
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit = new RaycastHit();
					if(Physics.Raycast(ray, out hit))
					{
						if(hit.collider.gameObject.name == "retry")
						{
							script.enabled = true;
							newhigh.SetActive(false);
							trophy_1.SetActive(false);
							trophy_2.SetActive(false);
							trophy_3.SetActive(false);
							trophy_4.SetActive(false);
							score = 0;
							score1GUI.enabled = true;
							score2GUI.enabled = true;
							score1GUI.text = "0";
							score2GUI.text = "0";
							game_over.SetActive(false);
							pizza_life = 6;
							pizzaSprite.sprite = pizza_6;
							OTWait = true;
							lose = false;
						}
					}
				}
			}
		}
		else
		{
			score1GUI.text = score.ToString();
			score2GUI.text = score.ToString();
		}
	}

	public virtual IEnumerator Wait (   float time  ) 
	{
		OTWait = false;
		yield return new WaitForSeconds(time);
		// GetInt returns 0 when no best score is saved, so any positive first score counts as a
		// new high.
		if(score > PlayerPrefs.GetInt("bestScore"))
		{
			newhigh.SetActive(true);
			PlayerPrefs.SetInt("bestScore", score);
		}
		game_over.SetActive(true);
		// The bands do not overlap, so at most one trophy shows. For example, a score of 35 shows
		// trophy_2 and a score of 9 shows none.
		if(score >= 10 && score <= 19)
		{
			trophy_1.SetActive(true);
		}
		if(score >= 20 && score <= 49)
		{
			trophy_2.SetActive(true);
		}
		if(score >= 50 && score <= 99)
		{
			trophy_3.SetActive(true);
		}
		if(score >= 100)
		{
			trophy_4.SetActive(true);
		}
		game_over_score.text = score.ToString();
		game_over_score_shadow.text = score.ToString();
		game_over_best.text = PlayerPrefs.GetInt("bestScore").ToString();
		game_over_best_shadow.text = PlayerPrefs.GetInt("bestScore").ToString();
		score1GUI.enabled = false;
		score2GUI.enabled = false;
	}
	
	public virtual void OnCollisionEnter2D()
	{
		pizza_life = pizza_life - 1;
		// Each collision removes one life and picks the matching sprite, and at 0 the sprite is
		// cleared. Values below 0 match no case and leave the sprite as it is.
		switch(pizza_life)
		{
		case 5: 
			pizzaSprite.sprite = pizza_5;
			break;
		case 4: 
			pizzaSprite.sprite = pizza_4;
			break;
		case 3: 
			pizzaSprite.sprite = pizza_3;
			break;
		case 2: 
			pizzaSprite.sprite = pizza_2;
			break;
		case 1: 
			pizzaSprite.sprite = pizza_1;
			break;
		case 0: 
			pizzaSprite.sprite = null;
			break;
		}
		if(pizza_life == 0)
		{
			lose = true;
		}
	}
	
}
