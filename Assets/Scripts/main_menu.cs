/*
 * Drives the main menu by raycasting from the mouse position and matching the hit object's name.
 * On a new touch, options and options_back swap the main and options panels, quit opens a confirm
 * dialog, Yes quits the app and No closes the dialog. Help pages are shown through help_0, whose
 * sprite is stepped by coroutines. Start resets the shared pizza score and lose flag and hides the
 * dialog, and Awake loads the saved volumes into the sliders.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class main_menu : MonoBehaviour {

	public GUITexture quit_confirm;
	public GUIText quit_confirm_yes;
	public GUIText quit_confirm_no;
	public BoxCollider quit_confirm_yes_collider;
	public BoxCollider quit_confirm_no_collider;
	public GUIText quit_confirm_question;
	public GameObject sliderMusic;
	public GameObject sliderSound;
	public GameObject help_0;
	public Sprite help_0_sprite;
	public Sprite help_1_sprite;
	public Sprite help_2_sprite;
	public bool help_0_bool;
	public bool help_1_bool;
	public bool help_2_bool;
	public BoxCollider play;
	public BoxCollider help;
	public BoxCollider options;
	public BoxCollider quit;
	public GameObject menu_main;
	public GameObject menu_options;
	public Slider musicSlider;
	public Slider soundSlider;

	// Use this for initialization
	public virtual void Awake () {
		// A stored value defaults to 1 when no setting is saved, and normalizedValue maps it onto
		// the slider's own min–max range.
		musicSlider.normalizedValue = PlayerPrefs.GetFloat("music", 1f);
		soundSlider.normalizedValue = PlayerPrefs.GetFloat("sound", 1f);
	}

	public virtual void Start () 
	{
		// The static pizza.score and pizza.lose fields keep their values across scene loads, so a
		// previous round's state is cleared here.
		pizza.lose = false;
		pizza.score = 0;
		quit_confirm.enabled = false;
		quit_confirm_yes.enabled = false;
		quit_confirm_no.enabled = false;
		quit_confirm_yes_collider.enabled = false;
		quit_confirm_no_collider.enabled = false;
		quit_confirm_question.enabled = false;
		((GameObject.Find("play").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
		((GameObject.Find("help").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
		((GameObject.Find("options").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
		((GameObject.Find("quit").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
		((GameObject.Find("play_shadow").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
		((GameObject.Find("help_shadow").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
		((GameObject.Find("options_shadow").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
		((GameObject.Find("quit_shadow").GetComponent(typeof(GUIText))) as GUIText).enabled=true;
	}

	public virtual void Update () 
	{
		// The value is cast to int before it reaches the Wait coroutines, so 0.01 becomes 0 and
		// each of them waits zero seconds.
		float Wait_Time = 0.01f;
		// The ray comes from Input.mousePosition rather than each touch's own position, so every
		// pass of the loop tests the same ray.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		for (int i = 0; i < Input.touchCount; i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Began)
			{
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name == "options")
					{
						menu_main.SetActive(false);
						menu_options.SetActive(true);
					}
				}

				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name == "options_back")
					{
						menu_main.SetActive(true);
						menu_options.SetActive(false);
					}
				}
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name == "quit")
					{
						// Shows the confirm dialog and disables the four menu colliders so the
						// menu buttons stop catching the ray until No re-enables them.
						quit_confirm.enabled = true;
						quit_confirm_yes.enabled = true;
						quit_confirm_no.enabled = true;
						quit_confirm_yes_collider.enabled = true;
						quit_confirm_no_collider.enabled = true;
						quit_confirm_question.enabled = true;
						play.enabled = false;
						help.enabled = false;
						options.enabled = false;
						quit.enabled = false;
					}
				}
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name == "Yes")
					{
						Application.Quit();
					}
				}
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name == "No")
					{
						quit_confirm.enabled = false;
						quit_confirm_yes.enabled = false;
						quit_confirm_no.enabled = false;
						quit_confirm_yes_collider.enabled = false;
						quit_confirm_no_collider.enabled = false;
						quit_confirm_question.enabled = false;
						play.enabled = true;
						help.enabled = true;
						options.enabled = true;
						quit.enabled = true;
					}
				}
			}
			//HELP
			if(Physics.Raycast(ray, out hit))
			{
				// This block runs for every touch phase, so the help actions wait for
				// TouchPhase.Ended while the blocks above act on Began.
				if(hit.collider.gameObject.name == "help")
				{
					if(Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						menu_main.SetActive(false);
						// Hides the main menu, and Wait1 then shows help_0 on its first page.
						StartCoroutine(Wait1((int) Wait_Time));
					}
				}
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name == "help_0")
					{
						// The pages advance from sprite 0 to 1 to 2. Wait2 and Wait3 swap the
						// sprite only after their yield, so the checks that follow in this frame
						// still see the old sprite and one tap moves just one page.
						if((help_0.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite == help_0_sprite)
						{
							if(Input.GetTouch(i).phase == TouchPhase.Ended)
							{
								StartCoroutine(Wait2((int) Wait_Time));
							}
						}
						if((help_0.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite == help_1_sprite)
						{
							if(Input.GetTouch(i).phase == TouchPhase.Ended)
							{
								StartCoroutine(Wait3((int) Wait_Time));
							}
						}
						// The last page closes on any touch phase over help_0, not only on Ended,
						// and restores the main menu.
						if((help_0.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite == help_2_sprite)
						{
							help_0.SetActive(false);
							menu_main.SetActive(true);
							help_0_bool = false;
							help_1_bool = false;
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Waits the given number of seconds, then shows help_0 on the first page; Wait2 and Wait3 set
	/// the second and third pages the same way.
	/// </summary>
	public virtual IEnumerator Wait1 (   int time  ) 
	{
		yield return new WaitForSeconds(time);
		help_0.SetActive(true);
		(help_0.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = help_0_sprite;
	}
	
	public virtual IEnumerator Wait2 (   int time  ) 
	{
		yield return new WaitForSeconds(time);
		(help_0.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = help_1_sprite;
	}
	
	public virtual IEnumerator Wait3 (   int time  ) 
	{
		yield return new WaitForSeconds(time);
		(help_0.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = help_2_sprite;
	}
}
