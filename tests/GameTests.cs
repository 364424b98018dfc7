// Each test builds the example's scenes, feeds input, runs frames and reads what the scripts did.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

//The stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a fresh instance for each test, so the constructor resets the shared static engine
/// before every test.
/// </summary>
public class GameTests {

	/// <summary>
	/// Collects what the stubs print, such as sounds played and paused and each service call, for
	/// the asserts to read back.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests ()
	{
		Console.SetOut(output);
		// Reset clears the prefs and objects and reseeds Random with 1, so spawn times and places
		// repeat from run to run.
		Engine.Reset();
		Engine.Build = Scenes.Build;
	}

	/// <summary>
	/// This counts frames, not game time: Wait(1) runs 30 frames. A Time.timeScale other than 1
	/// changes how much game time those frames cover.
	/// </summary>
	static void Wait (float seconds)
	{
		for (int i = 0; i < seconds * 30; i++)
			Engine.Frame();
	}

	//Frames until the condition holds, ten seconds at most.
	static void Until (Func<bool> condition)
	{
		// The condition is checked before each frame, and the loop returns quietly after 300
		// frames. A condition that never holds shows up in the caller's asserts.
		for (int i = 0; i < 300 && !condition(); i++)
			Engine.Frame();
	}

	/// <summary>
	/// Throws NullReferenceException when no live object has that name.
	/// </summary>
	static T Get<T> (string name) where T : Component { return (T) GameObject.Find(name).GetComponent(typeof(T)); }

	/// <summary>
	/// Objects keeps the order in which objects went live, so the first match is the earliest one
	/// still in play.
	/// </summary>
	static GameObject Oldest (string tag) { return Engine.Objects.Find(o => o.CompareTag(tag)); }

	/// <summary>
	/// n occurrences split the text into n + 1 pieces, so the count is pieces minus one.
	/// </summary>
	static int Count (string text, string part) { return text.Split(part).Length - 1; }

	//From the splash to the menu, started.
	static void ToMenu ()
	{
		Engine.Load("Splash");
		Until(() => Application.loadedLevelName == "Menu");
		// The menu loads at the end of a frame, so this extra frame gives its components their
		// Start.
		Engine.Frame();
	}

	//Through the menu's Play cloud: the game's scene, built and not yet started.
	static Game ToGame ()
	{
		ToMenu();
		// (240, 600) is the centre of the Play cloud's box, which spans y 550 to 650.
		Engine.Click(240, 600);
		Until(() => Application.loadedLevelName == "Game");
		return Get<Game>("Scripts");
	}

	//Past the game's opening menu.
	static Game Play ()
	{
		Game game = ToGame();
		// This frame starts the game scene's components. The click then goes through the opening
		// menu, whose first button drawn is [Play].
		Engine.Frame();
		Engine.Click(240, 600);
		return game;
	}

	//A tap that fires an arrow, and the arrow hitting the target.
	static void Hit (GameObject target)
	{
		Engine.Click(240, 700);
		// Collide stands in for physical contact, and the frame after it applies what the scripts
		// did.
		Engine.Collide(Engine.Objects.Last(o => o.CompareTag("arrow")), target);
		Engine.Frame();
	}

	[Fact]
	public void SplashLoadsTheMenuAfterThreeSecondsAndSignsIn ()
	{
		Engine.Load("Splash");
		Wait(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Wait(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		// Carriage returns are removed so the expected lines match either line ending.
		Assert.StartsWith("play loading\nPlayGameServices.authenticate()\n", output.ToString().Replace("\r", ""));
		Assert.Equal("on", PlayerPrefs.GetString("sound"));
	}

	[Fact]
	public void AStoredSoundOffStaysAndNothingPlays ()
	{
		// The pref is set after the constructor's Reset, which clears every pref, and before any
		// scene is built.
		PlayerPrefs.SetString("sound", "off");
		ToGame();
		Engine.Frame();
		Assert.Equal("off", PlayerPrefs.GetString("sound"));
		// "play " with its space matches only the lines AudioSource.Play prints.
		Assert.DoesNotContain("play ", output.ToString());
	}

	[Fact]
	public void MenuCloudsToggleTheSoundCallTheServiceAndStartTheGame ()
	{
		ToMenu();
		Menu menu = Get<Menu>("Menu");
		// This is the Sound cloud's centre; 360 and 240 below are the Leaderboard and Achievements
		// clouds.
		Engine.Click(240, 480);
		Assert.Equal("off", PlayerPrefs.GetString("sound"));
		Assert.Equal("Sound: Off", menu.soundtext.text);
		Assert.Equal(menu.offcolor, menu.soundcloud.Tint);
		Assert.EndsWith("pause music", output.ToString().Trim());
		Engine.Click(240, 480);
		Assert.Equal("on", PlayerPrefs.GetString("sound"));
		Assert.Equal("Sound: On", menu.soundtext.text);
		Assert.Equal(menu.oncolor, menu.soundcloud.Tint);
		Assert.EndsWith("play music", output.ToString().Trim());
		Engine.Click(240, 360);
		Assert.Contains("PlayGameServices.showLeaderboard(YOUR_LEADERBOARD_ID)", output.ToString());
		Engine.Click(240, 240);
		Assert.EndsWith("PlayGameServices.showAchievements()", output.ToString().Trim());
		//A tap on no cloud.
		string before = output.ToString();
		// x 20 lies left of every cloud, which span 90 to 390, and the menu has no background box,
		// so the raycast hits nothing.
		Engine.Click(20, 780);
		Assert.Equal(before, output.ToString());
		//The game loads once the click clip has played.
		Engine.Click(240, 600);
		Wait(0.4f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Wait(0.2f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.False(Engine.Quitting);
	}

	[Theory]
	[InlineData("Splash", "Escape")]
	[InlineData("Menu", "Escape")]
	[InlineData("Menu", "Home")]
	[InlineData("Menu", "Cloud-Exit")]
	[InlineData("Game", "Home")]
	public void BackHomeAndTheExitCloudQuit (string level, string input)
	{
		if (level == "Splash")
			Engine.Load("Splash");
		else if (level == "Menu")
			ToMenu();
		else
			Play();
		// The Exit cloud is centred at y 120.
		if (input == "Cloud-Exit")
			Engine.Click(240, 120);
		else
			Engine.Press(Enum.Parse<KeyCode>(input));
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void OneMusicGoesIntoTheGameAndOneIsThereBackInTheMenu ()
	{
		ToGame();
		Engine.Frame();
		Assert.Single(Engine.Objects, o => o.name == "Music");
		// Click y counts up from the bottom and Engine.Button flips it, so y 120 is 680 pixels
		// down the game's GUI.
		Engine.Click(240, 120);
		Engine.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Single(Engine.Objects, o => o.name == "Music");
	}

	[Fact]
	public void GameMenusStartPauseResumeShowHelpAndSwitchTheSound ()
	{
		Game game = ToGame();
		Engine.Frame();
		Assert.True(game.paused);
		// Drawn keeps draw order, so the first four entries are the opening menu's buttons.
		Assert.Equal(new[] { "[Play]", "[How-To]", "[Sound: On]", "[Menu]" }, Engine.Drawn.Take(4));
		// 520 pixels down: the click that the next asserts tie to the sound switch.
		Engine.Click(240, 280);
		Assert.EndsWith("pause music", output.ToString().Trim());
		Assert.Equal("off", PlayerPrefs.GetString("sound"));
		Engine.Click(240, 600);
		Assert.False(game.paused);
		// (400, 780) is 20 pixels from the top near the right edge, the tap that pauses.
		Engine.Click(400, 780);
		Assert.True(game.paused);
		Assert.Contains("[Resume]", Engine.Drawn);
		Engine.Click(240, 440);
		Engine.Frame();
		// Once help is shown, only the help image is drawn.
		Assert.Equal(new[] { "[help]" }, Engine.Drawn);
		Engine.Click(240, 700);
		Engine.Frame();
		Assert.Contains("[Sound: Off]", Engine.Drawn);
		Engine.Click(240, 280);
		Assert.EndsWith("play music", output.ToString().Trim());
		Assert.Equal("on", PlayerPrefs.GetString("sound"));
		Engine.Click(240, 600);
		Assert.False(game.paused);
	}

	[Fact]
	public void ATapFiresOneArrowAngledByItsRegionButNotWhilePaused ()
	{
		Play();
		// Each tuple is a tap point and the arrow's expected y and z euler angles; x always stays
		// 0.
		foreach (var (x, y, roty, rotz) in new[] { (240, 700, 90, -20), (50, 550, 80, -10), (400, 400, 100, 0), (240, 250, 90, 10), (240, 100, 90, 20) }) {
			Engine.Click(x, y);
			Vector3 angles = Engine.Objects.Last(o => o.CompareTag("arrow")).transform.rotation.eulerAngles;
			Assert.Equal((0f, roty, rotz), (angles.x, angles.y, angles.z));
		}
		Assert.Equal(5, Engine.Objects.Count(o => o.CompareTag("arrow")));
		//The tap on Pause fires one, and the pause takes it away.
		Engine.Click(400, 780);
		Engine.Click(240, 700);
		Assert.Equal(5, Engine.Objects.Count(o => o.CompareTag("arrow")));
	}

	[Fact]
	public void AMissAndAnArrowHitByAnArrowCostOneArrowOnce ()
	{
		Game game = Play();
		Engine.Click(240, 700);
		// Thirty frames pass before the count is read, and the test expects 9 after this one
		// missed arrow.
		Wait(1);
		Assert.Equal(9, game.arrows);
		Engine.Click(240, 700);
		Engine.Click(240, 700);
		GameObject[] arrows = Engine.Objects.Where(o => o.CompareTag("arrow")).TakeLast(2).ToArray();
		// The newer arrow hits the older one. The two taps take the count from 9 to 7, and neither
		// arrow stays in play.
		Engine.Collide(arrows[1], arrows[0]);
		Wait(1);
		Assert.Equal(7, game.arrows);
		Assert.DoesNotContain(arrows[0], Engine.Objects);
		Assert.DoesNotContain(arrows[1], Engine.Objects);
	}

	[Fact]
	public void EachTargetScoresOnceDestroysTheArrowAndLeavesAParticle ()
	{
		Game game = Play();
		// Points per tag. Collide is called twice to check that a target scores only once.
		foreach (var (tag, points) in new[] { ("heart", 20), ("rose", 30), ("card", 40), ("bear", 50) }) {
			Until(() => Oldest(tag) != null);
			GameObject target = Oldest(tag);
			int score = game.score;
			Engine.Click(240, 700);
			GameObject arrow = Engine.Objects.Last(o => o.CompareTag("arrow"));
			Engine.Collide(arrow, target);
			Engine.Collide(arrow, target);
			Engine.Frame();
			Assert.Equal(score + points, game.score);
			Assert.Equal("Score: " + game.score, game.scoretext.text);
			Assert.DoesNotContain(target, Engine.Objects);
			Assert.DoesNotContain(arrow, Engine.Objects);
			Assert.Contains(Engine.Objects, o => o.name == "Particle(Clone)");
		}
		// After four hits in a row the count is 10.
		Assert.Equal(10, game.arrows);
	}

	[Fact]
	public void KillAchievementsUnlockAt25_50_100And200Hits ()
	{
		Game game = ToGame();
		Engine.Frame();
		foreach (int kills in new[] { 25, 50, 100, 200 }) {
			// updatescore is called directly, without arrows or collisions, up to one short of
			// each threshold. So the unlock is checked at exactly that count.
			while (game.totalKills < kills - 1)
				game.updatescore();
			Assert.DoesNotContain("_" + kills + "_KILLS", output.ToString());
			game.updatescore();
			Assert.Contains("unlockAchievement(YOUR_ACHIEVEMENT_ID_" + kills + "_KILLS, True)", output.ToString());
		}
	}

	[Fact]
	public void ExtraArrowsDropWhenArrowsRunLowGiveFiveAndWhatFallsOffGoes ()
	{
		Game game = Play();
		// Few arrows left and an interval far under a frame's 1/30 s bring extra arrows quickly;
		// the count is only checked to lie between 10 and 60.
		game.arrows = 7;
		Get<SpawnExtraArrows>("Scripts").spawnTime = 0.01f;
		Wait(2);
		Assert.InRange(Engine.Objects.Count(o => o.CompareTag("extraarrows")), 10, 60);
		Hit(Oldest("extraarrows"));
		// One pickup takes the count from 7 to 12.
		Assert.Equal(12, game.arrows);
		Engine.Click(240, 700);
		foreach (GameObject o in Engine.Objects.Where(o => o.CompareTag("arrow") || o.CompareTag("extraarrows")))
			o.transform.position = new Vector3(0, -12, 0);
		Engine.Frame();
		Assert.DoesNotContain(Engine.Objects, o => o.CompareTag("arrow") || o.CompareTag("extraarrows"));
	}

	[Theory, InlineData(false), InlineData(true)]
	public void SpawnersDropFasterAndLighterTargetsUntilTheirFloors (bool atFloor)
	{
		ToGame();
		// dynamic reads spawnTime and minSpawntime by name across the four spawner types, and
		// reflection reads each prefab field named after its tag.
		var spawners = new[] { (typeof(SpawnHeart), "heart", 0.4f), (typeof(SpawnRose), "rose", 0.6f), (typeof(SpawnCard), "card", 0.5f), (typeof(SpawnBear), "bear", 0.3f) }
			.Select(s => {
				Component spawner = GameObject.Find("Scripts").GetComponent(s.Item1);
				return (spawner: (dynamic) spawner, prefab: (GameObject) s.Item1.GetField(s.Item2).GetValue(spawner), tag: s.Item2, floor: s.Item3);
			}).ToArray();
		if (atFloor)
			foreach (var s in spawners) {
				// Just under each floor, the drag and the interval have to stay as they are
				// instead of shrinking.
				s.prefab.rigidbody.drag = s.floor - 0.01f;
				s.spawner.spawnTime = s.spawner.minSpawntime - 0.01f;
			}
		float[] times = spawners.Select(s => (float) s.spawner.spawnTime).ToArray();
		//The timers stand while the opening menu pauses the game.
		Wait(2.6f);
		Assert.DoesNotContain(Engine.Objects, o => !o.CompareTag("Untagged"));
		Engine.Click(240, 600);
		Wait(2.6f);
		for (int i = 0; i < spawners.Length; i++) {
			GameObject first = Oldest(spawners[i].tag);
			float drag = spawners[i].prefab.rigidbody.drag;
			// The first copy's drag is compared with the prefab's drag as read now: equal at the
			// floor, otherwise 0.92 of it.
			Assert.Equal(atFloor ? drag : drag * 0.92f, first.rigidbody.drag);
			Assert.True(atFloor ? spawners[i].spawner.spawnTime == times[i] : spawners[i].spawner.spawnTime < times[i]);
			first.transform.position = new Vector3(0, -12, 0);
			Engine.Frame();
			Assert.DoesNotContain(first, Engine.Objects);
		}
	}

	[Fact]
	public void OutOfArrowsTheGameEndsAndItsButtonsWork ()
	{
		Game game = Play();
		// With one arrow left, the next tap uses the last one.
		game.arrows = 1;
		Engine.Click(240, 700);
		Wait(0.2f);
		Assert.True(game.paused && game.end);
		Assert.Contains("Game Over", Engine.Drawn);
		Assert.Contains("PlayGameServices.submitScore(YOUR_LEADERBOARD_ID, 0, 0)", output.ToString());
		Engine.Click(240, 400);
		Assert.EndsWith("PlayGameServices.showLeaderboard(YOUR_LEADERBOARD_ID)", output.ToString().Trim());
		Engine.Click(240, 560);
		// Scripts is looked up again after the click, so the asserts read the Game that is in the
		// scene now.
		game = Get<Game>("Scripts");
		Engine.Frame();
		game.arrows = 0;
		Wait(0.2f);
		// Two games submit two scores, but FIRST_GAME appears only once.
		Assert.Equal(2, Count(output.ToString(), "submitScore"));
		Assert.Equal(1, Count(output.ToString(), "FIRST_GAME"));
		Engine.Click(240, 240);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Theory, InlineData("opening"), InlineData("playing"), InlineData("paused"), InlineData("over")]
	public void EscapeInTheGameLeavesForTheMenuOrResumesAPause (string state)
	{
		// "opening" stops at the opening menu; the other states start play first.
		Game game = state == "opening" ? ToGame() : Play();
		Engine.Frame();
		if (state == "paused")
			Engine.Click(400, 780);
		if (state == "over")
			game.arrows = 0;
		Engine.Frame();
		Engine.Press(KeyCode.Escape);
		Assert.Equal(state == "paused" ? "Game" : "Menu", Application.loadedLevelName);
		Assert.Single(Engine.Objects, o => o.name == "Music");
		// This fails only if a paused game is still paused after Escape.
		Assert.False(game.paused && state == "paused");
	}

	[Theory, InlineData("on"), InlineData("off")]
	public void HitParticlesSoundOnlyWithTheSoundOnAndLastTheirDuration (string sound)
	{
		PlayerPrefs.SetString("sound", sound);
		Play();
		Until(() => Oldest("heart") != null);
		Hit(Oldest("heart"));
		Assert.Equal(sound == "on", output.ToString().Contains("play pop"));
		// The particle's duration is 1 in Scenes.Build: it is still there 0.9 s after the hit and
		// gone 0.2 s later.
		Wait(0.9f);
		Assert.Contains(Engine.Objects, o => o.name == "Particle(Clone)");
		Wait(0.2f);
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Particle(Clone)");
	}

	[Fact]
	public void BackgroundCloudsStartSomewhereWithinTwiceTheirClip ()
	{
		ToMenu();
		Animation[] clouds = Engine.Objects.Select(o => o.animation).Where(a => a != null).ToArray();
		Assert.Equal(5, clouds.Length);
		foreach (Animation a in clouds)
			Assert.InRange(a[a.clip.name].time, 0.0001f, a.clip.length * 2);
	}

	[Fact]
	public void WithFrameRateAFrameTakesAtLeastAThirtiethOfASecond ()
	{
		ToGame();
		Engine.Frame();
		Stopwatch clock = Stopwatch.StartNew();
		// Thirty frames are one game second. The 0.95 bound leaves a little room under one second
		// of wall time.
		Wait(1);
		Assert.True(clock.Elapsed.TotalSeconds >= 0.95);
	}
}
