// The host's part, in place of Unity and the game's scenes, which are not in the repo: builds the three scenes
// in code (art and sound are blank placeholders), runs the frames, takes typed commands and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each level's objects and wires their fields. Engine.Load calls it through Engine.Build
/// after it has removed every live object that is not kept.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Any other name builds nothing. Components are added to live objects, which get Awake at
	/// once. So fields set after Add are still unset during Awake, but they are set by Start in the
	/// next Engine.Frame.
	/// </summary>
	public static void Build (string level)
	{
		if (level == "Splash") {
			GameObject splash = new GameObject("Splash");
			Add<Splash>(splash).logo = new Texture { name = "logo" };
			Sound(splash, "loading", 2);
		}
		else if (level == "Menu") {
			GameObject music = new GameObject("Music");
			Add<Music>(music).SoundClip = new AudioClip { name = "music", length = 60 };
			Menu menu = Add<Menu>(new GameObject("Menu"));
			// The click clip lasts half a second, and the menu test times the load against it:
			// still Menu 0.4 s after the Play tap, Game after 0.6 s.
			Sound(menu.gameObject, "click", 0.5f);
			menu.music = music;
			menu.oncolor = new Color(1, 1, 1);
			menu.offcolor = new Color(0.5f, 0.5f, 0.5f);
			//The five clouds, one above the other in the middle of the screen.
			string[] clouds = { "Cloud-Play", "Cloud-Sound", "Cloud-Leaderboard", "Cloud-Achievements", "Cloud-Exit" };
			// The boxes are centred at x 240 and y 600, 480, 360, 240 and 120, from Play to Exit,
			// and each is 300 by 100. The 120 spacing leaves 20-pixel gaps that no raycast hits,
			// and a click at (240, 480) falls in Cloud-Sound.
			for (int i = 0; i < clouds.Length; i++)
				Box(clouds[i], Screen.width / 2, 600 - 120 * i, 0, 300, 100);
			// Find searches only live objects by name, so it has to come after the loop has made
			// this cloud. Both components go on that one object.
			menu.soundcloud = Add<CS_Cloud>(GameObject.Find("Cloud-Sound"));
			menu.soundtext = Add<TextMesh>(GameObject.Find("Cloud-Sound"));
			GameObject[] background = new GameObject[5];
			for (int i = 0; i < background.Length; i++) {
				// The names run "Cloud-Background", then "Cloud-Background 1" to "Cloud-Background
				// 4". Each clip takes its object's name because Animation's indexer returns the
				// state only for its clip's name. The lengths run from 20 to 24.
				string name = "Cloud-Background" + (i == 0 ? "" : " " + i);
				background[i] = new GameObject(name);
				Add<Animation>(background[i]).clip = new AnimationClip { name = name, length = 20 + i };
			}
			CloudsAnimation animation = Add<CloudsAnimation>(new GameObject("Clouds"));
			animation.cloud = background[0];
			animation.cloud1 = background[1];
			animation.cloud2 = background[2];
			animation.cloud3 = background[3];
			animation.cloud4 = background[4];
		}
		else if (level == "Game") {
			// Engine.Prefab gives an object outside the scene with no tag and no Rigidbody. Its
			// copies are not moved by gravity in Frame and are left out of Show's tag counts.
			GameObject particle = Engine.Prefab("Particle");
			Add<ParticleSystem>(particle).duration = 1;
			Sound(particle, "pop", 0.3f);
			Add<ParticleSound>(particle);
			// Each prefab gets a tag for CompareTag and a Rigidbody. As a prefab it gets no Awake
			// or Start; only the copies made by Instantiate go live.
			GameObject arrow = Prefab("Arrow", "arrow", 0);
			Arrow arrowscript = Add<Arrow>(arrow);
			// Engine.Clone redirects a field that points at the original's own object, so in each
			// copy this field points at that copy. game.arrow below sits on another object and
			// keeps pointing at the prefab.
			arrowscript.arrow = arrow;
			arrowscript.twang = new AudioClip { name = "twang", length = 0.3f };
			GameObject scripts = new GameObject("Scripts");
			Game game = Add<Game>(scripts);
			game.arrow = arrow;
			game.scoretext = Add<GUIText>(new GameObject("Score"));
			game.menuFontRatio = 0.1f;
			game.scoreFontRatio = 0.06f;
			game.fontRatio = 0.06f;
			game.menustyle = new GUIStyle();
			game.pausestyle = new GUIStyle();
			game.overstyle = new GUIStyle();
			game.scorestyle = new GUIStyle();
			game.helptexture = new Texture { name = "help" };
			SpawnHeart hearts = Add<SpawnHeart>(scripts);
			hearts.heart = Prefab("Heart", "heart", 3);
			// The particle sits on another object, so Clone leaves this field unchanged and every
			// copied target refers to the one Particle prefab.
			Add<Heart>(hearts.heart).particle = particle;
			hearts.spawnTime = 1;
			// For each of the four targets, minSpawntime is half the starting spawnTime: 1 and
			// 0.5, 1.5 and 0.75, 2 and 1, 2.5 and 1.25.
			hearts.minSpawntime = 0.5f;
			SpawnRose roses = Add<SpawnRose>(scripts);
			roses.rose = Prefab("Rose", "rose", 3);
			Add<Rose>(roses.rose).particle = particle;
			roses.spawnTime = 1.5f;
			roses.minSpawntime = 0.75f;
			SpawnCard cards = Add<SpawnCard>(scripts);
			cards.card = Prefab("Card", "card", 3);
			Add<Card>(cards.card).particle = particle;
			cards.spawnTime = 2;
			cards.minSpawntime = 1;
			SpawnBear bears = Add<SpawnBear>(scripts);
			bears.bear = Prefab("Bear", "bear", 3);
			Add<Bear>(bears.bear).particle = particle;
			bears.spawnTime = 2.5f;
			bears.minSpawntime = 1.25f;
			SpawnExtraArrows extras = Add<SpawnExtraArrows>(scripts);
			extras.extraarrows = Prefab("ExtraArrows", "extraarrows", 2);
			Add<ExtraArrows>(extras.extraarrows).particle = particle;
			extras.spawnTime = 1;
			Add<FrameRate>(scripts);
			//Taps on it fire.
			Box("Background", Screen.width / 2, Screen.height / 2, 10, Screen.width, Screen.height);
		}
	}

	/// <summary>
	/// AddComponent returns Component, and the cast gives the requested type. On a live object,
	/// Awake has already run by the time it returns.
	/// </summary>
	static T Add<T> (GameObject o) where T : Component { return (T) o.AddComponent(typeof(T)); }

	static void Sound (GameObject o, string clip, float length) { Add<AudioSource>(o).clip = new AudioClip { name = clip, length = length }; }

	/// <summary>
	/// Only position and localScale matter. A point hits the box when it is within width/2 of x and
	/// height/2 of y, so a 300-wide box at x 240 covers x from 90 to 390.
	/// </summary>
	static void Box (string name, float x, float y, float z, float width, float height)
	{
		GameObject box = new GameObject(name);
		box.transform.position = new Vector3(x, y, z);
		box.transform.localScale = new Vector3(width, height, 1);
	}

	/// <summary>
	/// After adding gravity, Frame scales a live body's velocity by max(0, 1 - drag/30) each frame.
	/// Drag 3 keeps 0.9 of the velocity per frame, and the arrow's drag 0 only adds gravity.
	/// </summary>
	static GameObject Prefab (string name, string tag, float drag)
	{
		GameObject prefab = Engine.Prefab(name);
		prefab.tag = tag;
		Add<Rigidbody>(prefab).drag = drag;
		return prefab;
	}
}

public static class Program {

	public static void Main ()
	{
		// Load calls Build, so Build has to be set before the first Load.
		Engine.Build = Scenes.Build;
		Engine.Load("Splash");
		string line;
		// The loop ends at the end of input, or once Application.Quit has set Quitting, even
		// partway through a wait.
		while (!Engine.Quitting && (line = Console.ReadLine()) != null) {
			string answer = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			// The conditional binds looser than ??. A quit prints "quit"; otherwise an unread
			// command prints its answer, and anything else prints the screen.
			Console.WriteLine(Engine.Quitting ? "quit" : answer ?? Show());
		}
	}

	//Carries out one command; what it can't read gets an answer and changes nothing.
	static string Run (string[] words)
	{
		float x, y;
		KeyCode key;
		// A blank line splits into no words, becomes "" and falls through to the help answer.
		string command = words.Length == 0 ? "" : words[0];
		// A game second is 30 frames at time scale 1, so "wait 1.5" runs 45 frames. "wait 0" or a
		// negative number runs no frames but still shows the screen.
		if (command == "wait" && words.Length == 2 && Number(words[1], out x)) {
			for (int i = 0; i < x * 30 && !Engine.Quitting; i++)
				Engine.Frame();
		}
		else if (command == "click" && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y))
			Engine.Click(x, y);
		else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out key) && Enum.IsDefined(key))
			Engine.Press(key);
		else if (command == "hit" && words.Length == 2) {
			//The newest arrow in play and the oldest other object in play with that tag.
			GameObject arrow = Engine.Objects.LastOrDefault(o => o.CompareTag("arrow"));
			// Leaving out the arrow lets "hit arrow" pair the newest arrow with the oldest other
			// one. With only one arrow in play there is no target.
			GameObject target = Engine.Objects.FirstOrDefault(o => o != arrow && o.CompareTag(words[1]));
			if (arrow == null || target == null)
				return "no arrow or no " + words[1] + " in play";
			Engine.Collide(arrow, target);
			// Frame advances time before it checks destroyAt, so this frame removes what Destroy
			// scheduled for the current time.
			Engine.Frame();
		}
		else
			return "commands: wait S, click X Y, key Escape|Home, hit TAG";
		return null;
	}

	/// <summary>
	/// The invariant culture reads "0.5" the same under any locale. NumberStyles.Float accepts a
	/// sign, a decimal point and an exponent, but not a thousands separator.
	/// </summary>
	static bool Number (string word, out float value) { return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value); }

	//The level, what the GUI drew (buttons in brackets), the texts in the scene, and the objects in play by tag.
	static string Show ()
	{
		// For each object this takes a TextMesh's text, else a GUIText's, else null. The nulls are
		// dropped when the texts are joined.
		var texts = Engine.Objects.Select(o => o.GetComponent(typeof(TextMesh)) is TextMesh mesh ? mesh.text : (o.GetComponent(typeof(GUIText)) as GUIText)?.text);
		var tags = Engine.Objects.Where(o => !o.CompareTag("Untagged")).GroupBy(o => o.tag).OrderBy(g => g.Key).Select(g => g.Key + " " + g.Count());
		// Drawn holds only the last frame's OnGUI output, because both Frame and Load clear it.
		return Application.loadedLevelName + ": " + string.Join(" ", Engine.Drawn) + " | " + string.Join(" ", texts.Where(t => t != null)) + " | " + string.Join(" ", tags);
	}
}
