/*
 * xUnit tests that build a level with Program.Load, drive it with the same text commands the
 * console accepts through Program.Run, and read the scene back by name. The scene list,
 * PlayerPrefs, game clock and pizza's static score and lose flag are all static and outlive a
 * test. Each test starts with Load, which destroys every object, and the constructor, which xUnit
 * runs before each test, resets the pizza statics. PlayerPrefs is never cleared, so tests that
 * depend on a best score set it themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {

	public GameTests()
	{
		pizza.lose = false;
		pizza.score = 0;
	}

	/// <summary>
	/// Throws when the object is absent or inactive, so each Get also asserts that the object is
	/// shown.
	/// </summary>
	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	/// <summary>
	/// Find skips inactive objects, so this means active in hierarchy.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;
	static GameObject[] Zombies() => GameObject.FindGameObjectsWithTag("Zombie");

	static void Run(params string[] lines)
	{
		foreach (var line in lines)
		{
			Program.Run(line);
		}
	}

	[Fact]
	public void Options_open_and_close_and_a_tap_on_no_collider_changes_nothing()
	{
		Program.Load(0);
		// No active BoxCollider sits at menu_main's point (240, 400), because help_0 is still
		// hidden, so the first tap hits nothing but still runs three frames.
		Run("tap menu_main", "tap options");
		Assert.False(Shown("menu_main") || Shown("help_0"));
		Run("tap options_back");
		Assert.True(Shown("menu_main") && !Shown("menu_options"));
	}

	[Fact]
	public void Volumes_go_to_the_prefs_back_onto_the_sliders_and_into_the_game()
	{
		Program.Load(0);
		Assert.Equal(1f, Get<AudioSource>("music_1").volume);
		// Options is tapped first because Run finds the sliders only while their panel is shown.
		Run("tap options", "music 0.3", "sound 0.6");
		Assert.Equal(0.3f, Get<AudioSource>("music_1").volume);
		// The reload builds a fresh slider, so the 0.6 read below has to come from the stored
		// prefs.
		Program.Load(0);
		Run("tap options");
		Assert.Equal(0.6f, Get<Slider>("sound_slider").normalizedValue);
		// "wait 1" is 20 frames, enough for the async load (+0.25 progress a frame, done on the
		// fourth) and the game's first updates.
		Run("tap options_back", "tap play", "wait 1");
		Assert.Equal(0.3f, Get<AudioSource>("music_1").volume);
		Assert.Equal(0.6f, Get<AudioSource>("ambience").volume);
	}

	[Fact]
	public void Quit_asks_first_blocks_the_menu_and_only_yes_quits()
	{
		Program.Load(0);
		var quits = 0;
		Application.quitting += () => quits++;
		var menu = Get<main_menu>("main_menu");
		// The play and options taps come while the dialog is up; menu_main and music_1 still being
		// shown proves neither tap took effect.
		Run("tap quit", "tap play", "tap options");
		Assert.True(menu.quit_confirm.enabled && menu.quit_confirm_question.enabled && menu.quit_confirm_yes.enabled && menu.quit_confirm_no.enabled);
		Assert.True(Shown("menu_main") && Shown("music_1") && !menu.quit.enabled);
		Run("tap No", "tap options");
		Assert.False(menu.quit_confirm.enabled || menu.quit_confirm_yes_collider.enabled || Shown("menu_main"));
		Assert.Equal(0, quits);
		Run("tap options_back", "tap quit", "tap Yes");
		Assert.Equal(1, quits);
	}

	[Fact]
	public void Help_turns_three_pages_and_returns_to_the_menu()
	{
		Program.Load(0);
		Run("tap help");
		Assert.False(Shown("menu_main"));
		foreach (var page in new[] { "help_0_sprite", "help_1_sprite", "help_2_sprite" })
		{
			Assert.Equal(page, Get<SpriteRenderer>("help_0").sprite.name);
			// Each tap on help_0 turns the page; the tap on the third page returns to the menu.
			Run("tap help_0");
		}
		Assert.True(Shown("menu_main") && !Shown("help_0"));
	}

	[Fact]
	public void Play_turns_the_loading_head_then_loads_the_game()
	{
		Program.Load(0);
		Run("tap play");
		Assert.False(Shown("music_1") || Shown("menu_main"));
		Assert.True(Shown("loading_screen"));
		Assert.NotEqual(0, GameObject.Find("loading_head").transform.rotation.eulerAngles.z);
		Run("wait 1");
		Assert.True(Shown("pizza"));
	}

	[Fact]
	public void The_spawner_makes_zombies_from_its_prefabs_at_its_place()
	{
		Program.Load(1);
		// Load(1) runs one frame, in which a single zombie already appears at the spawner's
		// position.
		Assert.Equal(GameObject.Find("spawner").transform.position, Assert.Single(Zombies()).transform.position);
		Run("wait 6");
		Assert.Equal(2, Zombies().Length);
		// Contains on a string is a substring test, so each name must be one of the two clone
		// names.
		Assert.All(Zombies(), z => Assert.Contains(z.name, "zombie_1(Clone) zombie_2(Clone)"));
	}

	[Fact]
	public void Zombies_walk_down_a_tenth_of_their_speed_a_second()
	{
		Program.Load(1);
		var zombie = Zombies()[0];
		Run("wait 2");
		// Two seconds is 40 frames, so the expected y is 700 − 500 / 10 × 2 = 600, compared to 2
		// decimal places.
		Assert.Equal(700 - zombie.GetComponent<Zombie>().speed / 10 * 2, zombie.transform.position.y, 2);
	}

	[Fact]
	public void Shots_kill_a_zombie_and_score_once_and_other_colliders_do_nothing()
	{
		Program.Load(1);
		var zombie = Zombies()[0];
		var script = zombie.GetComponent<Zombie>();
		var health = script.health;
		// The rock is a trigger but is not tagged Shot; placed on the zombie, it must leave both
		// its own object and the zombie's health unchanged after one frame.
		new GameObject("rock").AddComponent<Collider2D>().isTrigger = true;
		GameObject.Find("rock").transform.position = zombie.transform.position;
		Run("wait 0.05");
		Assert.True(health == script.health && Shown("rock"));
		// One or two shots are needed, depending on which template (health 1 or 2) the zombie came
		// from.
		while (!script.dead)
		{
			Run("shoot 240 " + zombie.transform.position.y);
		}
		// A shot after death must not score a second time.
		Run("shoot 240 " + zombie.transform.position.y);
		Assert.Equal(2, zombie.GetComponent<Animator>().GetInteger("state"));
		Assert.Equal("Revivable", zombie.tag);
		Assert.False(Shown("Shot"));
		Assert.Equal(1, pizza.score);
		Assert.Equal("1", Get<GUIText>("score_1").text);
		Assert.Equal("1", Get<GUIText>("score_2").text);
		Run("wait 3");
		// The engine's == treats a destroyed object as null.
		Assert.True(zombie == null);
	}

	[Fact]
	public void The_boundary_removes_what_enters_it()
	{
		Program.Load(1);
		// y 20 lies inside the boundary's box, which spans y 0–40.
		Run("shoot 240 20");
		Assert.False(Shown("Shot"));
	}

	[Fact]
	public void A_bite_loses_and_the_game_over_panel_shows_score_best_and_trophy()
	{
		Program.Load(1);
		pizza.score = 12;
		PlayerPrefs.SetInt("bestScore", 11);
		var zombie = Zombies()[0];
		// The cap of 300 frames (15 s) makes a stuck game fail rather than hang.
		for (int i = 0; i < 300 && !pizza.lose; i++)
		{
			Application.Frame();
		}
		Assert.Equal(1, zombie.GetComponent<Animator>().GetInteger("state"));
		Assert.True(Get<AudioSource>("zombieWin").isPlaying);
		Assert.Equal("pizza_5", Get<SpriteRenderer>("pizza").sprite.name);
		Run("wait 2");
		Assert.Empty(Zombies());
		Assert.False(Get<SpawnScript>("spawner").enabled || Get<GUIText>("score_1").enabled || Get<GUIText>("score_2").enabled);
		Assert.Equal("12", Get<GUIText>("game_over_score").text);
		Assert.Equal("12", Get<GUIText>("game_over_best").text);
		// Score 12 beats the stored 11, so it becomes the new best, and it falls in the 10–19
		// band, so trophy_1 shows.
		Assert.True(Shown("newhigh") && Shown("trophy_1"));
	}

	[Fact]
	public void Trophies_follow_the_score_bands_and_an_unbeaten_best_stays()
	{
		Program.Load(1);
		PlayerPrefs.SetInt("bestScore", 200);
		// Bands traced by these pairs: below 10 no trophy, 10–19 trophy 1, 20–49 trophy 2, 50–99
		// trophy 3, 100 and up trophy 4. A best of 200 is never beaten.
		foreach (var (score, trophy) in new[] { (9, 0), (10, 1), (19, 1), (20, 2), (49, 2), (50, 3), (99, 3), (100, 4) })
		{
			pizza.score = score;
			pizza.lose = true;
			Run("wait 2");
			for (int i = 1; i <= 4; i++)
			{
				Assert.Equal(i == trophy, Shown("trophy_" + i));
			}
			Assert.False(Shown("newhigh"));
			Assert.Equal("200", Get<GUIText>("game_over_best").text);
			// Retry resets the round so the next pair starts from a fresh game.
			Run("tap retry");
		}
	}

	[Fact]
	public void Retry_starts_a_new_game()
	{
		Program.Load(1);
		pizza.score = 30;
		PlayerPrefs.SetInt("bestScore", 0);
		Run("wait 12", "tap retry");
		Assert.False(Shown("game_over") || Shown("trophy_2") || Shown("newhigh") || pizza.score != 0);
		Assert.True(Get<GUIText>("score_1").enabled && Get<SpawnScript>("spawner").enabled);
		Assert.Equal("pizza_6", Get<SpriteRenderer>("pizza").sprite.name);
		Run("wait 6");
		Assert.NotEmpty(Zombies());
	}

	[Fact]
	public void The_game_over_menu_button_goes_back_to_the_menu()
	{
		Program.Load(1);
		pizza.lose = true;
		Run("wait 2", "tap menu");
		Assert.True(Shown("loading_screen") && !Shown("game_over"));
		Run("wait 1");
		Assert.True(Shown("main_menu"));
	}

	[Fact]
	public void Score_labels_scale_with_the_screen()
	{
		Program.Load(1);
		// Screen.width is 480, and 480 / 20 = 24.
		Assert.Equal(480 / 20, Get<GUIText>("score_1").fontSize);
	}

	[Fact]
	public void The_pizza_loses_a_slice_a_bite_down_to_none()
	{
		Program.Load(1);
		var p = Get<pizza>("pizza");
		foreach (var slice in new[] { "pizza_5", "pizza_4", "pizza_3", "pizza_2", "pizza_1" })
		{
			// Called directly with no collider. Each of the first five bites swaps in the next
			// smaller slice; the sixth clears the sprite and sets lose.
			p.OnCollisionEnter2D();
			Assert.Equal(slice, p.pizzaSprite.sprite.name);
		}
		Assert.False(pizza.lose);
		p.OnCollisionEnter2D();
		Assert.True(p.pizzaSprite.sprite == null && pizza.lose);
	}
}
