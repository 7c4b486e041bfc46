/*
 * Runs the game's scenes as a text console. Each input line is a command (tap, music, sound, shoot
 * or wait) that drives the simulated engine, and the active objects are printed after every
 * command. Load points Application.build at Menu for level 0 and at Game for any other level, so
 * every level load, whether direct or through a loading button, rebuilds the scene from these
 * builders. Menu and Game attach the game's components to objects made by the small helpers at the
 * bottom. They place those objects at fixed coordinates, which Run later finds by name and taps by
 * position.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main()
	{
		// Application.quitting fires only through Application.Quit, so a confirmed quit in the
		// menu ends the process and the read loop with it.
		Application.quitting += () => Environment.Exit(0);
		Load(0);
		Show();
		// ReadLine returns null at end of input, which ends the loop; Show is the loop's iterator,
		// so it runs after every command.
		for (string line; (line = Console.ReadLine()) != null; Show())
		{
			Run(line);
		}
	}

	public static void Load(int level)
	{
		// LoadLevel calls build both from here and when a LoadLevelAsync completes inside Frame,
		// so a loading button set to level 1 ends up in Game.
		Application.build = index => (index == 0 ? (Action)Menu : Game)();
		Application.LoadLevel(level);
		// One frame lets the new scene's behaviours get Awake, Start and Update before anything is
		// shown or tapped.
		Application.Frame();
	}

	public static void Run(string line)
	{
		var word = line.Split(' ');
		// For tap, the target is the object named by the second word; otherwise it is word[0] +
		// "_slider", so "music 0.3" looks up music_slider. Find sees only active objects, so a
		// slider is found only while the options panel is shown.
		var target = word.Length > 1 ? GameObject.Find(word[0] == "tap" ? word[1] : word[0] + "_slider") : null;
		switch (word[0])
		{
		// Input.Tap already runs two frames (press and release), so a tap command advances three
		// frames in all.
		case "tap" when target != null:
			Input.Tap(target.transform.position);
			Application.Frame();
			break;
		// The when guard covers both words, so a slider that is hidden or missing falls through to
		// default.
		case "music" or "sound" when target != null:
			// Setting normalizedValue raises onValueChanged, which Menu wires to the music and
			// sound components.
			target.GetComponent<Slider>().normalizedValue = float.Parse(word[1]);
			break;
		case "shoot" when word.Length == 3:
			// The shot is a 10×10 trigger at (x, y) tagged Shot; the frame lets the overlap check
			// in Frame see it.
			Box(Make("Shot", float.Parse(word[1]), float.Parse(word[2])), 10, 10, true).gameObject.tag = "Shot";
			Application.Frame();
			break;
		case "wait" when word.Length == 2:
			// Frames equal seconds / deltaTime, rounded. With deltaTime 0.05, "wait 1" runs 20
			// frames, "wait 0.05" runs one and "wait 0.01" runs none.
			for (int i = (int)Math.Round(float.Parse(word[1]) / Time.deltaTime); i > 0; i--)
			{
				Application.Frame();
			}
			break;
		// Also reached for a wrong word count and for tap or slider names that are not found.
		default:
			Console.WriteLine("unknown command or name: " + line);
			break;
		}
	}

	public static void Show()
	{
		// Objects print in creation order. GUIText and GUITexture appear only when enabled, and
		// rotation appears only when its z angle is not zero.
		foreach (var g in Application.objects.Where(g => g.activeInHierarchy))
		{
			var p = g.transform.position;
			var turn = g.transform.rotation.eulerAngles.z;
			Console.WriteLine($"{g.name} ({p.x:0.##}, {p.y:0.##})"
				+ (g.GetComponent<GUIText>() is GUIText { enabled: true } text ? $" text \"{text.text}\" size {text.fontSize}" : "")
				+ (g.GetComponent<GUITexture>() is { enabled: true } ? " texture" : "")
				+ (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite ? " sprite " + (sprite.sprite?.name ?? "none") : "")
				+ (g.GetComponent<Animator>() is Animator anim ? " state " + anim.GetInteger("state") : "")
				+ (g.GetComponent<AudioSource>() is AudioSource audio ? $" volume {audio.volume:0.##}" + (audio.isPlaying ? " playing" : "") : "")
				+ (g.GetComponent<Slider>() is Slider slider ? $" slider {slider.normalizedValue:0.##}" : "")
				+ (turn != 0 ? $" rotation {turn:0.#}" : ""));
		}
		Console.WriteLine();
	}

	static void Menu()
	{
		var menu = Make("main_menu").AddComponent<main_menu>();
		menu.menu_main = Make("menu_main", 240, 400);
		// Four buttons 60 apart, at y 500, 440, 380 and 320, all parented to menu_main so that
		// hiding that panel hides them.
		var buttons = new[] { "play", "help", "options", "quit" }.Select((name, i) => Button(name, 240, 500 - 60 * i, menu.menu_main)).ToArray();
		foreach (var b in buttons)
		{
			// Shadows are plain text offset by (+2, −2) with no collider, so taps land only on the
			// button itself.
			Text(b.gameObject.name + "_shadow", b.gameObject.name, 242, b.transform.position.y - 2, menu.menu_main);
		}
		menu.play = buttons[0];
		menu.help = buttons[1];
		menu.options = buttons[2];
		menu.quit = buttons[3];
		// The quit dialog parts are not parented to menu_main, so hiding that panel leaves their
		// visibility unchanged.
		menu.quit_confirm = Make("quit_confirm", 240, 400).AddComponent<GUITexture>();
		menu.quit_confirm_question = Text("quit_confirm_question", "Quit?", 240, 450);
		menu.quit_confirm_yes_collider = Button("Yes", 180, 380);
		menu.quit_confirm_yes = menu.quit_confirm_yes_collider.GetComponent<GUIText>();
		menu.quit_confirm_no_collider = Button("No", 300, 380);
		menu.quit_confirm_no = menu.quit_confirm_no_collider.GetComponent<GUIText>();
		menu.help_0 = Picture("help_0", 240, 400);
		// The collider lets taps reach the help page; Picture leaves the page inactive until
		// shown.
		menu.help_0.AddComponent<BoxCollider>();
		menu.help_0_sprite = Art("help_0_sprite");
		menu.help_1_sprite = Art("help_1_sprite");
		menu.help_2_sprite = Art("help_2_sprite");
		menu.menu_options = Make("menu_options", 240, 400);
		// Hiding the panel makes its back button and both sliders inactive in hierarchy until the
		// panel is shown.
		menu.menu_options.SetActive(false);
		Button("options_back", 240, 200, menu.menu_options);
		menu.sliderMusic = Make("music_slider", 240, 500, menu.menu_options);
		menu.sliderSound = Make("sound_slider", 240, 440, menu.menu_options);
		menu.musicSlider = menu.sliderMusic.AddComponent<Slider>();
		menu.soundSlider = menu.sliderSound.AddComponent<Slider>();
		var music_1 = Make("music_1");
		music_1.AddComponent<AudioSource>();
		// Music slider changes go to the music component on music_1; sound slider changes go to a
		// separate sound object.
		menu.musicSlider.onValueChanged += music_1.AddComponent<music>().MusicVolume;
		menu.soundSlider.onValueChanged += Make("sound").AddComponent<sound>().SoundVolume;
		// The play button gets a loading component that targets level 1.
		Loading(menu.play.gameObject, 1).menu = menu.menu_main;
	}

	static void Game()
	{
		var p = Make("pizza", 240, 150).AddComponent<pizza>();
		p.pizzaSprite = p.gameObject.AddComponent<SpriteRenderer>();
		// The pizza starts whole on pizza_6; pizza_5 down to pizza_1 are the smaller slices it can
		// switch to.
		p.pizzaSprite.sprite = p.pizza_6 = Art("pizza_6");
		p.pizza_5 = Art("pizza_5");
		p.pizza_4 = Art("pizza_4");
		p.pizza_3 = Art("pizza_3");
		p.pizza_2 = Art("pizza_2");
		p.pizza_1 = Art("pizza_1");
		// The collider is not a trigger, so a zombie touching it produces OnCollisionEnter2D
		// rather than a trigger message.
		Box(p.gameObject, 120, 100, false);
		p.script = Make("spawner", 240, 700).AddComponent<SpawnScript>();
		p.script.spawnMin = 4;
		p.script.spawnMax = 6;
		// Both zombie templates carry their own health, 1 and 2.
		p.script.obj = new[] { Prefab("zombie_1", 1), Prefab("zombie_2", 2) };
		Make("zombieDeath").AddComponent<AudioSource>();
		Make("zombieWin").AddComponent<AudioSource>();
		// The second score label sits at (+2, −2) as a shadow; both get UIScale.
		Text("score_1", "0", 240, 760).gameObject.AddComponent<UIScale>();
		Text("score_2", "0", 242, 758).gameObject.AddComponent<UIScale>();
		p.game_over = Make("game_over", 240, 400);
		p.game_over_score = Text("game_over_score", "", 240, 450, p.game_over);
		p.game_over_score_shadow = Text("game_over_score_shadow", "", 242, 448, p.game_over);
		p.game_over_best = Text("game_over_best", "", 240, 400, p.game_over);
		p.game_over_best_shadow = Text("game_over_best_shadow", "", 242, 398, p.game_over);
		p.game_over_retry = Button("retry", 180, 300, p.game_over).gameObject;
		p.game_over_menu = Button("menu", 300, 300, p.game_over).gameObject;
		// The game over menu button loads level 0 through a loading component, which is also told
		// about the panel.
		p.cscript = Loading(p.game_over_menu, 0);
		p.cscript.endGame = p.game_over;
		p.newhigh = Text("newhigh", "new best", 240, 350, p.game_over).gameObject;
		// newhigh is hidden on its own, so it stays hidden even when the panel is shown until it
		// is set active itself.
		p.newhigh.SetActive(false);
		p.trophy_1 = Picture("trophy_1", 240, 520, p.game_over);
		p.trophy_2 = Picture("trophy_2", 240, 520, p.game_over);
		p.trophy_3 = Picture("trophy_3", 240, 520, p.game_over);
		p.trophy_4 = Picture("trophy_4", 240, 520, p.game_over);
		// The panel is hidden last, after all its children exist, so they all read as inactive
		// through it.
		p.game_over.SetActive(false);
		// The boundary is a 480×40 trigger centred at (240, 20), covering x 0–480 and y 0–40; a
		// shot at y 20 enters it.
		Box(Make("destroy", 240, 20), 480, 40, true).gameObject.AddComponent<destroy>();
		Make("music_1").AddComponent<AudioSource>();
		var ambience = Make("ambience");
		ambience.AddComponent<AudioSource>();
		ambience.AddComponent<ambience>();
	}

	static GameObject Prefab(string name, int health)
	{
		// The template is tagged Zombie and left inactive, so it neither updates nor collides.
		// Instantiate copies its tag and every component except Transform into an active clone.
		var zombie = Make(name);
		zombie.tag = "Zombie";
		var script = zombie.AddComponent<Zombie>();
		script.health = health;
		script.speed = 500;
		zombie.AddComponent<Animator>();
		// A 60×20 box that is not a trigger: it collides with the pizza and triggers against
		// shots.
		Box(zombie, 60, 20, false);
		zombie.SetActive(false);
		return zombie;
	}

	static loading Loading(GameObject button, int level)
	{
		// Each call adds its own inactive loading_screen and loading_head pictures at the screen
		// centre.
		var l = button.AddComponent<loading>();
		l.levelToLoad = level;
		l.loadingScreen = Picture("loading_screen", 240, 400);
		l.loadingHead = Picture("loading_head", 240, 400);
		return l;
	}

	/// <summary>
	/// The GameObject constructor registers the object in Application.objects. Positions are
	/// absolute; the parent only decides whether the object is active in hierarchy.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.parent = parent?.transform;
		return g;
	}

	static GUIText Text(string name, string text, float x, float y, GameObject parent = null)
	{
		var t = Make(name, x, y, parent).AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Returns the collider, so callers reach the caption through gameObject or
	/// GetComponent&lt;GUIText&gt;.
	/// </summary>
	static BoxCollider Button(string name, float x, float y, GameObject parent = null) => Text(name, name, x, y, parent).gameObject.AddComponent<BoxCollider>();

	static GameObject Picture(string name, float x, float y, GameObject parent = null)
	{
		var g = Make(name, x, y, parent);
		g.AddComponent<SpriteRenderer>().sprite = Art(name);
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// The sprite carries only a name, which Show and the tests use to tell images apart.
	/// </summary>
	static Sprite Art(string name) => new Sprite { name = name };

	static Collider2D Box(GameObject g, float width, float height, bool trigger)
	{
		// The box is centred on the object's position; isTrigger selects OnTriggerEnter2D or
		// OnCollisionEnter2D in Frame.
		var c = g.AddComponent<Collider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = trigger;
		return c;
	}
}
