/*
 * Builds a small platformer scene in code and checks MovePlayer in it: turning and footstep clips,
 * jumps with smoke puffs, the landing burst, wrapping past the right edge, and climbing a ladder
 * up through a platform. Scene creates the world and the player, with its checkers, feet, burst
 * and clips. It leaves the MovePlayer in the static player field, which the test reads after
 * Engine.Boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MovePlayerTests
{
	static MovePlayer player;

	/// <summary>
	/// Position is local to any parent, and a width of 0 adds no collider, as for the checkers and
	/// feet.
	/// </summary>
	static GameObject Make(string name, float x, float y, float width = 0, float height = 0, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		if (width > 0) g.AddComponent<Collider2D>().size = new Vector2(width, height);
		return g;
	}

	// No scene of the game holds MovePlayer: this builds its object as a scene would.
	static void Scene()
	{
		Make("Ground", 0, -0.5f, 40, 1);
		Make("Platform", 4, 4, 4, 0.2f);
		Make("Ladder", 3, 3, 1, 6).GetComponent<Collider2D>().isTrigger = true;
		GameObject pixel = Make("Pixel", 0, 0);
		pixel.isPrefab = true;
		pixel.AddComponent<SpriteRenderer>();
		pixel.AddComponent<ParticlePixel>();
		GameObject smoke = Make("Smoke", 0, 0);
		smoke.isPrefab = true;
		GameObject body = Make("Player", 0, 0.75f);
		// Mask value 1 holds only layer 0, not the player's own layer 8.
		body.layer = 8;
		body.AddComponent<Rigidbody2D>().mass = 10;
		body.AddComponent<PolygonCollider2D>().size = new Vector2(1, 1.5f);
		body.AddComponent<AudioSource>();
		player = body.AddComponent<MovePlayer>();
		player.anim = body.AddComponent<Animator>();
		player.speed = 5;
		player.jumpForce = 70;
		player.layer = new LayerMask { value = 1 };
		player.groundCheckers.Add(Make("CheckLeft", -0.4f, -0.7f, 0, 0, body.transform).transform);
		player.groundCheckers.Add(Make("CheckRight", 0.4f, -0.7f, 0, 0, body.transform).transform);
		player.feet = Make("Feet", 0, -0.75f, 0, 0, body.transform).transform;
		player.smokePluff = smoke;
		player.groundHitEffect = player.feet.gameObject.AddComponent<ParticleExplosion>();
		player.groundHitEffect.pixPref = pixel;
		player.groundHitEffect.partNum = 4;
		player.groundHitEffect.spriteList.Add(new Sprite());
		player.groundHitEffect.colorList.Add(Color.white);
		// The clips are set by reflection, and GetField finds public fields only, so each clip
		// name must be a public field of MovePlayer.
		foreach (string clip in new[] { "walk1", "walk2", "jump1", "touchGround" })
			typeof(MovePlayer).GetField(clip).SetValue(player, new AudioClip { name = clip });
	}

	static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

	[Fact]
	public void WalksJumpsWrapsAndClimbs()
	{
		Engine.Boot(("Platformer", Scene));
		Transform t = player.transform;
		var sound = player.GetComponent<AudioSource>();
		Play.Run("wait 0.5", "key LeftArrow 0.3");
		Assert.Equal(-1, t.localScale.x);
		Play.Run("key RightArrow 0.5");
		Assert.Equal(1, t.localScale.x);
		Assert.Equal(1, t.position.x, 0.3f);
		// Footsteps alternate between walk1 and walk2.
		Assert.Equal(new[] { "walk1", "walk2", "walk1" }, sound.played.Select(c => c.name));
		Play.Run("wait 1");
		Play.Run("key Space 0.8");
		Assert.Equal(1, Count("Smoke(Clone)"));
		Assert.Single(sound.played, c => c.name == "jump1");
		Play.Run("wait 1", "key Space 0.1");
		Assert.Equal(2, Count("Smoke(Clone)"));
		// The groundHit message plays touchGround, and one frame later the four pixels of partNum
		// are out.
		player.gameObject.SendMessage("groundHit");
		Assert.Equal("touchGround", sound.played.Last().name);
		Play.Run("wait 0.02");
		Assert.Equal(4, Object.FindObjectsOfType<ParticlePixel>().Length);
		// The ground spans -20 to 20, and from 18.4 a short run to the right wraps the player to
		// the far left.
		t.position = new Vector3(18.4f, 0.75f, 0);
		Play.Run("key RightArrow 0.1");
		Assert.InRange(t.position.x, -18.5f, -18f);
		t.position = new Vector3(3, 0.75f, 0);
		Play.Run("wait 0.5");
		Assert.True(player.isLadder);
		var collider = player.GetComponent<PolygonCollider2D>();
		// On the ladder Jump lifts it through the platform, its collider a trigger; leaving the
		// ladder makes it solid again with an upward speed, and it lands on the platform.
		Input.keys.Add(KeyCode.Space);
		Play.Run("wait 0.2");
		Assert.True(collider.isTrigger);
		Assert.InRange(t.position.y, 2, 3.5f);
		// 6.75 is the ladder top, 6, plus the player's half height of 0.75. The loop stops there
		// or after 50 frames.
		for (int i = 0; i < 50 && t.position.y < 6.75f; i++) Engine.Frame();
		Input.keys.Clear();
		Assert.False(collider.isTrigger);
		Assert.Equal(5, player.rigidbody2D.velocity.y);
		Play.Run("wait 2");
		// 4.85 is the platform top, 4 + 0.1, plus the half height of 0.75.
		Assert.Equal(4.85f, t.position.y, 0.02f);
	}
}
