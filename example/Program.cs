// The host: what the engine's player does for the game. It builds each scene in code from the
// game's classes, with the fields the editor would have set, runs the frames and hands on keys,
// touches and button clicks read from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Boots into the first scene before any input is read, then runs one command per line until
	/// input ends or the game sets Engine.quit. An exception from a bad command, or from a game
	/// script the command drives, is printed with its line, and the loop carries on.
	/// </summary>
	public static void Main()
	{
		Boot();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("'" + line + "': " + e.Message); }
		}
	}

	/// <summary>
	/// The order of the pairs fixes the scene indices, 0 to 2. Engine.Boot loads index 0, so every
	/// run opens on Intro, and LoadLevel by name looks these names up. Calling Boot again starts
	/// over from Intro.
	/// </summary>
	public static void Boot() => Engine.Boot(("Intro", Intro), ("TheMenu", TheMenu), ("TheGame", TheGame));

	// wait S | key K[+K] S | touch NAME[+NAME] S | click NAME METHOD [ARG] | show
	public static void Run(string line)
	{
		// Empty entries are dropped, so extra spaces do no harm. A blank line gives no words,
		// FirstOrDefault yields null, and the usage message is printed. A missing word throws on
		// w[1] or w[2], and Main reports it.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
			case "wait":
				Wait(float.Parse(w[1]));
				break;
			case "key":
				// Names go through Enum.Parse, which is case sensitive, so they must be spelled as
				// KeyCode spells them. "key LeftArrow+Space 1" holds both keys for 50 frames.
				Press(w[1].Split('+').Select(Enum.Parse<KeyCode>).ToList(), float.Parse(w[2]));
				break;
			case "touch":
				Touch(w[1].Split('+'), float.Parse(w[2]));
				break;
			case "click":
				// Find throws for a hidden object, so a button on an inactive panel cannot be
				// clicked. The fourth word, or null, reaches the method only if it takes one
				// parameter. A method name that no component has logs a missing receiver instead
				// of throwing.
				Find(w[1]).SendMessage(w[2], w.ElementAtOrDefault(3));
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command '" + line + "': wait S, key K[+K] S, touch NAME[+NAME] S, click NAME METHOD [ARG], show");
				break;
		}
	}

	static void Wait(float seconds)
	{
		// Runs round(seconds / 0.02) frames, so "wait 1" runs 50 and "wait 0.005" (a quarter of a
		// frame) runs none. It stops early once the game quits.
		for (int i = 0; i < Math.Round(seconds / Engine.frameTime) && !Engine.quit; i++) Engine.Frame();
	}

	static void Press(System.Collections.Generic.List<KeyCode> keys, float seconds)
	{
		// UnionWith adds these keys to any already held. The Clear afterwards lets go of every
		// key, not just these.
		Input.keys.UnionWith(keys);
		Wait(seconds);
		Input.keys.Clear();
	}

	// Holds a touch on each named object: it begins, rests, then ends on the frame after.
	static void Touch(string[] names, float seconds)
	{
		// Screen points are taken once, before the first frame, so an object or camera that moves
		// during the touch leaves the touch where it began. In TheGame the camera is at y 5 with
		// size 7.5 and half width 7.5 * 800 / 480 = 12.5. JumpButton at (7.5, -1.5) therefore maps
		// to x = (7.5 / 25 + 0.5) * 800 = 640 and y = (-6.5 / 15 + 0.5) * 480 = 32.
		var at = names.Select(n => (Vector2)UnityEngine.Camera.main.WorldToScreenPoint(Find(n).transform.position)).ToList();
		int frames = (int)Math.Round(seconds / Engine.frameTime);
		// The loop runs frames + 1 times. For "touch X 0.1", frames is 5, so the touch is Began on
		// frame 0, Stationary on frames 1 to 4 and Ended on frame 5. When seconds rounds to 0
		// frames, only the Began frame runs, because i == 0 is tested first, and no Ended is sent.
		for (int i = 0; i <= frames && !Engine.quit; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Stationary;
			// All touches share one phase, so a multi-touch begins and ends on the same frames.
			Input.touches = at.Select(p => new UnityEngine.Touch { position = p, phase = phase }).ToList();
			Engine.Frame();
		}
		// Emptied so the dispatcher sees no touch on the next frame.
		Input.touches.Clear();
	}

	/// <summary>
	/// GameObject.Find only sees live objects, so a name under an inactive parent, or a prefab's
	/// name, fails here.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

	static void Show()
	{
		// Lists each live object once, through its Transform, in creation order. What is added to
		// the line depends on the components the object has.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			GameObject g = t.gameObject;
			// UI rects print their anchors, while any other Transform prints its world position.
			string line = g.name + " " + (t is RectTransform r ? "anchors " + r.anchorMin + "-" + r.anchorMax : t.position.ToString());
			if (g.GetComponent<SpriteRenderer>()?.sprite is Sprite s) line += " sprite=" + s.name;
			// Text is read before TextMesh, which counts only when there is no Text. An empty text
			// still prints as text="", because only null is skipped.
			if ((g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text) is string text) line += " text=\"" + text + "\"";
			if (g.GetComponent<Button>()?.interactable == false) line += " locked";
			// Only parameters whose value is boolean true are listed: set bools and fired
			// triggers. Floats and false bools are left out.
			if (g.GetComponent<Animator>() is Animator a) line += " " + string.Join(" ", a.parameters.Where(p => p.Value is true).Select(p => p.Key));
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// Each call makes a new placeholder, so two sprites with one name are still distinct objects.
	/// Show prints only the name.
	/// </summary>
	static Sprite Art(string name) => new Sprite { name = name };

	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>
	/// The parent is set before the position so that x and y are local to it. Set the other way
	/// round, SetParent would keep the world point, and x and y would end up as world coordinates.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static GameObject Picture(string name, float x, float y, Transform parent = null)
	{
		GameObject g = Make(name, x, y, parent);
		g.AddComponent<SpriteRenderer>().sprite = Art(name);
		return g;
	}

	/// <summary>
	/// The RectTransform replaces the Transform made with the object. With anchorMin left at zero
	/// and anchorMax at one, the panel spans its parent's whole rect. The active flag is set last;
	/// an inactive panel and everything under it stay out of Find, Show and the frame loop.
	/// </summary>
	static GameObject Panel(string name, Transform parent, bool active = true)
	{
		GameObject g = new GameObject(name);
		var rt = g.AddComponent<RectTransform>();
		rt.parent = parent;
		rt.anchorMax = Vector2.one;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Named so that Camera.main, which looks the object up by that name, finds it. Placed at y 5,
	/// so the view is centred there. Size 5 shows 10 units tall and about 16.7 wide on the 800 by
	/// 480 screen that Camera assumes.
	/// </summary>
	static GameObject MakeCamera(float size)
	{
		GameObject g = Make("Main Camera");
		g.transform.localPosition = new Vector3(0, 5, -10);
		g.AddComponent<Camera>().orthographicSize = size;
		return g;
	}

	static void Intro()
	{
		var global = new GameObject("GlobalAdsObject");
		var ads = global.AddComponent<MainAdsObject>();
		ads.current = MainAdsObject.State.google;
		ads.myUnityAdsID_Google = "google-game-id";
		ads.myUnityAdsID_ios = "ios-game-id";
		ads.rateGoogle = "market://details?id=com.example.boxes";
		ads.rateAmazon = "amzn://apps/android?p=com.example.boxes";
		ads.rateIos = "itms-apps://itunes.apple.com/app/id000000000";
		global.AddComponent<DontDestroy>();
		MakeCamera(5);
		var logo = Picture("Logo", 0, 1).AddComponent<IntroAnimation>();
		logo.isLogo = true;
		logo.sprite = Art("Logo full");
		var title = Picture("Title", 0, -6).AddComponent<IntroAnimation>();
		title.targetLocation = new Vector3(0, -2, 0);
		var loader = Make("Loader").AddComponent<LoadIntro>();
		// "TheMenu" is the name registered for index 1 in Boot.
		loader.sceneName = "TheMenu";
		loader.timer = 2.5f;
	}

	static void TheMenu()
	{
		MakeCamera(5);
		// The root canvas has no UI parent, so its rect is its sizeDelta alone, 800 by 480.
		// anchorMax is put back to zero, so its anchors print as zero.
		GameObject canvas = Panel("Canvas", null);
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 480);
		canvas.GetComponent<RectTransform>().anchorMax = Vector2.zero;
		GameObject menu = Panel("MenuPanel", canvas.transform);
		GameObject rate = Panel("RatePanel", canvas.transform, false);
		GameObject manager = Make("Manager");
		manager.AddComponent<AudioSource>();
		var avoid = manager.AddComponent<AvoidManager>();
		avoid.isMenu = true;
		avoid.menuPanel = menu;
		avoid.ratePanel = rate;
		manager.AddComponent<AdsCaller>();
		manager.AddComponent<GameManager>().isMenu = true;
		var buttons = manager.AddComponent<GenericButtons>();
		buttons.menuPanel = menu;
		buttons.ratePanel = rate;
		GameObject levels = Panel("LevelPanel", menu.transform);
		// Anchors 0.1 to 0.9 across and 0.1 to 0.7 up make this panel 0.8 * 800 = 640 by 0.6 * 480
		// = 288 inside the full-size MenuPanel.
		levels.GetComponent<RectTransform>().anchorMin = new Vector2(0.1f, 0.1f);
		levels.GetComponent<RectTransform>().anchorMax = new Vector2(0.9f, 0.7f);
		var lvlMgr = levels.AddComponent<MainLevelManager>();
		lvlMgr.lastLevel = 6;
		lvlMgr.gameLevelManager = manager;
		// The template is built inactive, so it never runs or shows itself. Its anchors sit at the
		// parent's top-left corner, so the offset (60, -60) goes right and down.
		GameObject template = Panel("LevelButton", levels.transform, false);
		var rt = template.GetComponent<RectTransform>();
		rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
		rt.anchoredPosition = new Vector2(60, -60);
		rt.sizeDelta = new Vector2(80, 80);
		template.AddComponent<Button>();
		template.AddComponent<LevelButton>().lvlMgr = lvlMgr;
		Panel("Text", template.transform).AddComponent<Text>();
		var grid = levels.AddComponent<GenerateButton>();
		grid.butPref = template;
		grid.lvlMgr = lvlMgr;
		grid.xNum = 5;
		grid.yNum = 2;
		grid.xSpacing = 120;
		grid.ySpacing = 110;
		var title = Picture("Title", 0, 3).AddComponent<ComeAndGo>();
		title.speed = 1;
		title.direction = Vector3.up;
		title.targetDistance = 0.5f;
	}

	static void TheGame()
	{
		// Size 7.5 shows 15 units tall and 25 wide around y 5: from -2.5 to 12.5 up and from -12.5
		// to 12.5 across.
		GameObject cam = MakeCamera(7.5f);
		var smooth = cam.AddComponent<SmoothCamera2D>();
		smooth.speed = 1;
		cam.AddComponent<TouchDispatcher>();
		GameObject manager = Make("Manager");
		smooth.audio = manager.AddComponent<AudioSource>();
		var avoid = manager.AddComponent<AvoidManager>();
		avoid.isGame = avoid.isTuto = avoid.isSecTuto = true;
		var maker = manager.AddComponent<ObstacleMaker>();
		manager.AddComponent<AdsCaller>();
		var buttons = manager.AddComponent<GenericButtons>();

		// A centre of -0.5 and a height of 1 put the ground's top at y 0. The hero's collider is
		// 1.5 high and centred at 0.75, so it reaches down to exactly 0.
		Make("Ground", 0, -0.5f).AddComponent<Collider2D>().size = new Vector2(20, 1);
		GameObject limit = Picture("LimitLine", 0, 8);
		GameObject background = Picture("Background", 0, 5);
		Picture("Hills", 0, -3, background.transform);
		Picture("Clouds", 0, 4, background.transform);
		GameObject circles = Make("Circles", 0, 5);
		for (int i = 0; i < 2; i++)
		{
			var circle = Picture("Circle" + i, i * 4 - 2, 0, circles.transform).AddComponent<Circulate>();
			circle.speed = 20;
			circle.targetRotation = 45;
			circle.willFilp = i == 0;
		}

		// The pixel is a prefab, so it stays out of the scene. Only the copies Instantiate makes
		// of it live, since a copy does not carry isPrefab over.
		GameObject pixel = Make("Pixel");
		pixel.isPrefab = true;
		pixel.AddComponent<SpriteRenderer>();
		pixel.AddComponent<ParticlePixel>();

		GameObject hero = Picture("Hero", -3, 0.75f);
		hero.layer = 8;
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<Collider2D>().size = new Vector2(1, 1.5f);
		var anim = hero.AddComponent<Animator>();
		hero.AddComponent<AudioSource>();
		Burst(hero, pixel).parent = cam;
		var player = hero.AddComponent<PlayerMovement>();
		player.speed = 4;
		player.jumpForce = 200;
		player.canMove = true;
		player.manager = avoid;
		// Both points are children of the hero, so they move with it: CheckGround sits 0.7 below
		// its centre and AttackObject 0.6 ahead.
		player.checkGround = Make("CheckGround", 0, -0.7f, hero.transform).transform;
		player.attackObject = Make("AttackObject", 0.6f, 0, hero.transform).transform;
		// Value 1 sets only bit 0, so the mask takes in layer 0, where Ground stays. It leaves out
		// the hero on layer 8 and the touch buttons on layer 9.
		player.layer = new LayerMask { value = 1 };
		player.groundDistance = 0.2f;
		player.attackDistance = 0.6f;
		player.hurtAudio = Clip("hurt");
		player.kickAudio = Clip("kick");
		GameObject controls = Make("TouchControl");
		player.leftArrow = TouchButton("LeftButton", -9, "<", controls.transform);
		player.rightArrow = TouchButton("RightButton", -7.5f, ">", controls.transform);
		player.jumpButton = TouchButton("JumpButton", 7.5f, "JUMP", controls.transform);
		player.attackButton = TouchButton("KickButton", 9, "KICK", controls.transform);

		GameObject inGame = Make("InGameUI");
		avoid.scoreText = Make("ScoreText", 0, 0, inGame.transform).AddComponent<Text>();
		// The UI roots are hidden after their texts are made. avoid's fields still point at those
		// texts while they are out of the scene.
		inGame.SetActive(false);
		GameObject over = Make("OverUI");
		avoid.endingText = Make("EndingText", 0, 0, over.transform).AddComponent<Text>();
		over.SetActive(false);
		buttons.pauseUI = Make("PauseUI");
		buttons.pauseUI.SetActive(false);

		avoid.blackAndWhite = Art("Grey");
		avoid.background = background.GetComponent<SpriteRenderer>();
		avoid.heroAnim = anim;
		avoid.smoothCam = smooth;
		avoid.inGameUI = inGame;
		avoid.overUI = over;
		avoid.touchControl = controls;
		avoid.hero = player;
		avoid.endingQuote.AddRange(new[] { "The boxes won this time.", "Even heroes cry.", "Push harder next time." });
		avoid.limitLine = limit;
		avoid.circles = circles.transform;
		maker.timeBetween = 2;
		maker.diffTime = 10;
		maker.limitLine = limit.transform;
		maker.smallTuto = Box("tutorial small box", false, pixel);
		maker.bigTuto = Box("tutorial big box", true, pixel);
		maker.smallBox = Box("small box", false, pixel);
		maker.bigBox = Box("big box", true, pixel);
	}

	/// <summary>
	/// Builds a button at height -1.5 on layer 9 with a 1.2 square trigger collider, which the
	/// touch dispatcher can hit. Its up sprite is the one Picture gave it, named after the button.
	/// The down sprite adds " pressed" to the name, and the down text adds "!", so "&lt;" becomes
	/// "&lt;!".
	/// </summary>
	static ButtonOLD TouchButton(string name, float x, string label, Transform parent)
	{
		GameObject g = Picture(name, x, -1.5f, parent);
		g.layer = 9;
		var c = g.AddComponent<Collider2D>();
		c.size = new Vector2(1.2f, 1.2f);
		c.isTrigger = true;
		var b = g.AddComponent<ButtonOLD>();
		b.upSprite = g.GetComponent<SpriteRenderer>().sprite;
		b.downSprite = Art(name + " pressed");
		b.haveText = true;
		b.text = Make(name + "Label", 0, 0, g.transform).AddComponent<TextMesh>();
		b.text.text = b.upText = label;
		b.downText = label + "!";
		b.upTextColor = Color.white;
		b.downTextColor = Color.red;
		return b;
	}

	static ParticleExplosion Burst(GameObject g, GameObject pixel)
	{
		var e = g.AddComponent<ParticleExplosion>();
		e.pixPref = pixel;
		e.partNum = 6;
		e.spriteList.Add(Art("Pixel"));
		e.colorList.AddRange(new[] { Color.white, new Color(1, 0.8f, 0.2f) });
		e.rotation = new Vector2(0, 360);
		e.speedAmounts = new Vector2(1, 3);
		e.scaleAmounts = new Vector2(0.1f, 0.3f);
		e.colorAmounts = new Vector2(1, 2);
		e.scaleFactor = 1;
		return e;
	}

	/// <summary>
	/// Boxes are prefabs: big ones are 1.9 square with 3 health, small ones 0.9 with 1. The prefab
	/// sits at y 11, above the limit line at 8 and below the top of the view at 12.5.
	/// </summary>
	static GameObject Box(string name, bool big, GameObject pixel)
	{
		GameObject g = Picture(name, 0, 11);
		g.isPrefab = true;
		g.AddComponent<Rigidbody2D>();
		float side = big ? 1.9f : 0.9f;
		g.AddComponent<Collider2D>().size = new Vector2(side, side);
		var box = g.AddComponent<BoxScript>();
		box.isBig = big;
		box.health = big ? 3 : 1;
		box.explosion = Clip("explosion");
		box.hitGround1 = Clip("thud");
		box.hitGround2 = Clip("bump");
		box.alertSound = Clip("alarm");
		box.alertTime = 3;
		box.dangerColor = Color.red;
		box.colorTimer = 0.2f;
		box.overColor = new Color(0.5f, 0.5f, 0.5f);
		g.AddComponent<AudioSource>();
		var burst = Burst(g, pixel);
		// Instantiate repoints fields that lead inside the copied object. Each box copy's burst
		// therefore follows its own transform, while pixPref, which lies outside the box, stays
		// the shared prefab.
		burst.secTrans = g.transform;
		burst.destroyWhenDone = true;
		return g;
	}
}
