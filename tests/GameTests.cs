/*
 * Plays the scene TheGame through the Play helper against timed scripts of waits, key presses,
 * touches and clicks. It checks the tutorial and the box schedule, the alert that ends a round,
 * the losing sequence, camera follow and zoom, hero moves, touch buttons and pixel bursts. Each
 * test restarts the scene with Play.Start, then alternates Play.Run scripts with assertions on
 * objects found by name. Some tests set fields, Input or the random seed directly to reach a state
 * faster.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	static Vector3 At(string name) => GameObject.Find(name).transform.position;

	[Fact]
	public void TutorialThenBoxesFallAtRandomEverFaster()
	{
		Play.Start("TheGame");
		var avoid = Play.Get<AvoidManager>("Manager");
		var maker = Play.Get<ObstacleMaker>("Manager");
		// After 2 s idle and 2.3 s of RightArrow, the tutorial has scored once and left only its
		// big box, and the in-game UI is still absent.
		Play.Run("wait 2", "key RightArrow 2.3");
		Assert.Equal(1, avoid.score);
		Assert.Equal("tutorial big box(Clone)", Play.Boxes.Single().name);
		Assert.Null(GameObject.Find("InGameUI"));
		// LeftArrow then X opens the second tutorial stage. One more X ends the tutorial,
		// resetting the score and its text to 0 and clearing the boxes.
		Play.Run("wait 2", "key LeftArrow 1.2", "key X 0.9");
		Assert.True(avoid.isSecTuto);
		Play.Run("key X 0.2");
		Assert.False(avoid.isSecTuto);
		Assert.Equal(0, avoid.score);
		Assert.Equal("Score: 0", Play.Get<Text>("ScoreText").text);
		Assert.Empty(Play.Boxes);
		// The seed makes the next 10 s repeatable: five boxes of both sizes, each on a
		// whole-number column from -5 to 4, with timeBetween down to 1.8.
		Random.InitState(3);
		Play.Run("wait 10");
		Assert.Equal(1.8f, maker.timeBetween, 1e-4f);
		Assert.Equal(5, Play.Boxes.Length);
		Assert.All(Play.Boxes, b => Assert.Contains(b.transform.position.x, new float[] { -5, -4, -3, -2, -1, 0, 1, 2, 3, 4 }));
		Assert.Contains(Play.Boxes, b => b.isBig);
		Assert.Contains(Play.Boxes, b => !b.isBig);
		// At 0.6 s the line phase begins: boxes every second, the limit lowered every 15 s of its clock.
		maker.timeBetween = 0.6f;
		Play.Run("wait 0.02");
		Assert.Equal(1f, maker.timeBetween);
		// 16 s spans one 15 s step, so the target drops to 7.5 and LimitLine follows within 0.05.
		// From 6.4, the next step gives 6.
		Play.Run("wait 16");
		Assert.Equal(7.5f, maker.limitTarget);
		Assert.Equal(7.5f, At("LimitLine").y, 0.05f);
		maker.limitTarget = 6.4f;
		Play.Run("wait 15");
		Assert.Equal(6f, maker.limitTarget);
		Assert.Equal(6f, At("LimitLine").y, 0.05f);
	}

	[Fact]
	public void BoxesLandAlertAboveTheLineAndEndTheGame()
	{
		Play.Start("TheGame");
		var avoid = Play.Get<AvoidManager>("Manager");
		BoxScript small = Play.Drop(false, -5, 3), big = Play.Drop(true, -5, 9);
		Play.Run("wait 1");
		Assert.True(small.didHit);
		Assert.Contains(avoid.audio.played, c => c.name == "thud" || c.name == "bump");
		Play.Run("wait 1");
		// The big box fell on the landed one: that one explodes, the big one lands on the ground.
		Assert.False(small);
		Assert.True(big.didHit);
		Assert.Equal(0.95f, big.transform.position.y, 0.02f);
		Transform line = GameObject.Find("LimitLine").transform;
		line.position = new Vector3(0, 0.5f, 0);
		var sprite = big.GetComponent<SpriteRenderer>();
		var alarm = big.GetComponent<AudioSource>();
		bool blinked = false;
		// 35 frames of 0.02 s, 0.7 s in all, are sampled one by one because the red blink may show
		// in only some frames. The alarm starts within the next 0.1 s.
		for (int i = 0; i < 35; i++) { Play.Run("wait 0.02"); blinked |= sprite.color == Color.red; }
		Assert.True(blinked);
		Assert.False(alarm.isPlaying);
		Play.Run("wait 0.1");
		Assert.True(alarm.isPlaying);
		// Dropping below the line resets the alert; the full alertTime is needed again.
		line.position = new Vector3(0, 2, 0);
		Play.Run("wait 0.02");
		Assert.False(alarm.isPlaying);
		Assert.Equal(Color.white, sprite.color);
		// After the reset the full alert takes about 3 s: at 2.9 s the game still runs, and at 3.1
		// s it is over with the box frozen as kinematic.
		line.position = new Vector3(0, 0.5f, 0);
		Play.Run("wait 2.9");
		Assert.True(avoid.isGame);
		Play.Run("wait 0.2");
		Assert.False(avoid.isGame);
		Assert.True(big.GetComponent<Rigidbody2D>().isKinematic);
	}

	[Fact]
	public void LosingGreysZoomsCriesAndShowsTheOverUI()
	{
		Play.Start("TheGame");
		Play.Run("wait 1");
		var avoid = Play.Get<AvoidManager>("Manager");
		BoxScript falling = Play.Drop(false, 3, 9);
		Play.Run("wait 0.5");
		// As a box does when its alert runs out.
		avoid.isGame = false;
		// The output must begin with a Unity Ads notice. By the argument order of Contains, the
		// ending text must be a part of endingQuote.
		Assert.Matches("^Unity Ads: showed", Play.Run("click Manager doLose"));
		Assert.Contains(avoid.endingText.text, avoid.endingQuote);
		Assert.Equal(new[] { "Grey", "Grey", "Grey" }, new[] { "Background", "Hills", "Clouds" }.Select(n => Play.Get<SpriteRenderer>(n).sprite.name));
		Assert.All(avoid.circles.Cast<Transform>(), c => Assert.Equal(0, c.GetComponent<Circulate>().speed));
		Assert.Null(GameObject.Find("TouchControl"));
		Assert.Null(GameObject.Find("InGameUI"));
		// OverUI appears between 1.4 and 1.5 s after the loss. By then the hero cries, the camera
		// is centred on it with a size of 2 to 4, and the pitch is 0.5 to 0.7.
		Play.Run("wait 1.4");
		Assert.Null(GameObject.Find("OverUI"));
		Play.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("OverUI"));
		Assert.True(Play.Get<Animator>("Hero").GetBool("isCry"));
		Assert.Equal(At("Hero").x, At("Main Camera").x, 0.1f);
		Assert.InRange(Play.Get<Camera>("Main Camera").orthographicSize, 2, 4);
		Assert.InRange(avoid.audio.pitch, 0.5f, 0.7f);
		float y = falling.transform.position.y;
		Play.Run("wait 1");
		Assert.Equal(y, falling.transform.position.y);
		Assert.Equal(falling.overColor, falling.GetComponent<SpriteRenderer>().color);
		// Touch controls off: a second box running out does nothing more.
		Assert.Equal("", Play.Run("click Manager doLose", "wait 0.02"));
	}

	[Fact]
	public void CameraFollowsItsTargetAndZoomsOnlyWhenTheSizeIsLowered()
	{
		Play.Start("TheGame");
		var smooth = Play.Get<SmoothCamera2D>("Main Camera");
		var camera = Play.Get<Camera>("Main Camera");
		Play.Run("wait 1");
		Assert.Equal(new Vector3(0, 5, -10), At("Main Camera"));
		smooth.target = GameObject.Find("Hero").transform;
		Play.Run("wait 1");
		// Following the hero, the camera reaches its x and y within a second but keeps z at -10.
		// Size stays 7.5 and pitch 1 while targetSize is unchanged.
		Assert.Equal(-3, At("Main Camera").x, 0.05f);
		Assert.Equal(0.75f, At("Main Camera").y, 0.05f);
		Assert.Equal(-10, At("Main Camera").z, 0.01f);
		Assert.Equal(7.5f, camera.orthographicSize);
		Assert.Equal(1, smooth.audio.pitch);
		smooth.targetSize = 3;
		Play.Run("wait 1");
		Assert.InRange(camera.orthographicSize, 3.5f, 7);
		Assert.InRange(smooth.audio.pitch, 0.55f, 0.95f);
	}

	[Fact]
	public void HeroRunsTurnsJumpsKicksAndIsKnockedBackAtTheEdge()
	{
		Play.Start("TheGame");
		Play.Run("wait 2");
		Transform hero = GameObject.Find("Hero").transform;
		var player = hero.GetComponent<PlayerMovement>();
		var sound = hero.GetComponent<AudioSource>();
		Play.Run("key LeftArrow 0.5");
		Assert.Equal(-5, hero.position.x, 0.05f);
		Assert.Equal(-1, hero.localScale.x);
		Input.keys.Add(KeyCode.Space);
		float top = 0;
		// Space is held directly for 40 frames, 0.8 s, while the peak height is tracked.
		for (int i = 0; i < 40; i++) { Play.Run("wait 0.02"); top = System.Math.Max(top, hero.position.y); }
		Input.keys.Clear();
		// Force only while the ground check passes: one jump, not a climb while Space is held.
		Assert.InRange(top, 2.5f, 4.5f);
		Play.Run("wait 1");
		Assert.Equal(0.75f, hero.position.y, 0.02f);
		Play.Run("key RightArrow 1.2");
		Assert.Equal(1, hero.localScale.x);
		// Holding X for 1.1 s gives three kicks, not one per frame. After a frame with X up, a new
		// press adds a fourth.
		Play.Run("key X 1.1");
		Assert.Equal(3, sound.played.Count(c => c.name == "kick"));
		Play.Run("wait 0.02", "key X 0.02");
		Assert.Equal(4, sound.played.Count(c => c.name == "kick"));
		// Facing left, the kick reaches a box a little way off on the left.
		hero.position = Play.Boxes.Single().transform.position + new Vector3(1.35f, 0.3f, 0);
		Play.Run("key LeftArrow 0.02", "key X 0.02");
		Assert.Equal(5, sound.played.Count(c => c.name == "kick"));
		// At x 6.3 a run to the right hits the edge: control is lost, the hurt animation and clip
		// play, and the body is thrown left. 0.8 s later control returns, with the hero between
		// 4.5 and 6.4.
		hero.position = new Vector3(6.3f, 0.75f, 0);
		Play.Run("key RightArrow 0.1");
		Assert.False(player.canMove);
		Assert.True(Play.Get<Animator>("Hero").GetBool("isHurt"));
		Assert.Contains(sound.played, c => c.name == "hurt");
		Assert.True(hero.GetComponent<Rigidbody2D>().velocity.x < 0);
		Play.Run("wait 0.8");
		Assert.True(player.canMove);
		Assert.InRange(hero.position.x, 4.5f, 6.4f);
	}

	[Fact]
	public void TouchButtonsPressReleaseAndSlideOff()
	{
		Play.Start("TheGame");
		Play.Run("wait 0.5", "touch RightButton 0.5");
		var right = Play.Get<ButtonOLD>("RightButton");
		Assert.Equal(-1, At("Hero").x, 0.1f);
		Assert.True(right.isUp);
		Assert.False(right.isDown);
		Assert.Equal("RightButton", Play.Get<SpriteRenderer>("RightButton").sprite.name);
		Assert.Equal(">", Play.Get<TextMesh>("RightButtonLabel").text);
		var jump = Play.Get<ButtonOLD>("JumpButton");
		var label = Play.Get<TextMesh>("JumpButtonLabel");
		Vector2 on = Camera.main.WorldToScreenPoint(At("JumpButton"));
		// A touch can end off the button in two ways: sliding to the corner (0, 0), or being
		// cancelled over it. Each must clear isDown without setting isUp and restore the idle
		// sprite, text and colour.
		foreach (var off in new[] { new Touch { position = Vector2.zero, phase = TouchPhase.Moved }, new Touch { position = on, phase = TouchPhase.Canceled } })
		{
			Input.touches = new() { new Touch { position = on, phase = TouchPhase.Began } };
			Engine.Frame();
			Assert.True(jump.isDown);
			Assert.Equal("JumpButton pressed", Play.Get<SpriteRenderer>("JumpButton").sprite.name);
			Assert.Equal(("JUMP!", Color.red), (label.text, label.color));
			Input.touches = new() { off };
			Engine.Frame();
			Assert.False(jump.isDown);
			Assert.False(jump.isUp);
			Assert.Equal("JumpButton", Play.Get<SpriteRenderer>("JumpButton").sprite.name);
			Assert.Equal(("JUMP", Color.white), (label.text, label.color));
		}
		Input.touches.Clear();
	}

	[Fact]
	public void BurstsOfPixelsDriftFadeAndGo()
	{
		Play.Start("TheGame");
		Play.Run("wait 2", "key RightArrow 0.6", "key X 0.02");
		var pixels = Object.FindObjectsOfType<ParticlePixel>();
		Assert.Equal(6, pixels.Length);
		Play.Run("wait 0.02");
		Vector3 start = pixels[0].transform.position;
		Play.Run("wait 0.2");
		Assert.NotEqual(start, pixels[0].transform.position);
		Assert.InRange(pixels[0].GetComponent<SpriteRenderer>().color.a, 0.5f, 0.85f);
		Play.Run("wait 1");
		Assert.Empty(Object.FindObjectsOfType<ParticlePixel>());
		var burst = Play.Get<ParticleExplosion>("Hero");
		// Forcing the hero's burst with a timer of 0.3 gives one burst within 0.5 s and a second
		// within 0.2 s more, with the first six pixels still alive: 6, then 12.
		burst.isEffect = true;
		burst.exploTimer = 0.3f;
		Play.Run("wait 0.5");
		Assert.Equal(6, Object.FindObjectsOfType<ParticlePixel>().Length);
		Play.Run("wait 0.2");
		Assert.Equal(12, Object.FindObjectsOfType<ParticlePixel>().Length);
	}
}
