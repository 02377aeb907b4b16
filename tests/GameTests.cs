// Tests of the scripts, run through the stand-in's frame loop in the example's Game level
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests {
	
	static GameObject find(string name)
	{
		// Gives null once the object is destroyed; prefabs are never found, being out of the
		// scene.
		return Engine.scene.Find(g => g.name == name);
	}
	
	static void run(int frames, params string[] keys)
	{
		// The keys stay held for every frame, and no keys releases them all.
		Game.Keys(keys);
		for(int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
	}
	
	static string shown(string name)
	{
		return find(name).GetComponent<SpriteRenderer>().sprite.name;
	}
	
	static float relativeSpeed(GameObject g)
	{
		return g.GetComponent<Rigidbody2D>().velocity.x - find("GM").GetComponent<GameManager>().getPlatformSpeed();
	}
	
	// A bro from the blocks' prefab
	static GameObject bro(float x, float y)
	{
		// The constructor adds the copy to the scene, and its scripts, never started in the
		// prefab, get Start next frame.
		return (GameObject)UnityEngine.Object.Instantiate(find("block0").GetComponent<GroundScript>().bro, new Vector3(x, y, 0), Quaternion.identity);
	}
	
	// What would be heard from now on
	static StringWriter listen()
	{
		// AudioSource prints each sound, so this captures every sound from here on.
		StringWriter heard = new StringWriter();
		System.Console.SetOut(heard);
		return heard;
	}
	
	[Fact]
	public void MusicPlaysIntroOnceThenLoopsMain()
	{
		Game.Load();
		run(1);
		AudioSource music = find("GM").GetComponent<AudioSource>();
		Assert.Equal("intro", music.clip.name);
		Assert.False(music.loop);
		// The intro's length is 2 and each frame adds 0.02 of unscaled time, so these 100 frames
		// span about the whole intro.
		run(100);
		Assert.Equal("main", music.clip.name);
		Assert.True(music.loop);
		
		// No IntroMusic: MainMusic loops at once
		Game.Load();
		// Game.Load's frame builds the level only at its end, so no Start has run yet and the
		// first Start sees this null.
		find("GM").GetComponent<GameManager>().IntroMusic = null;
		run(1);
		Assert.Equal("main", find("GM").GetComponent<AudioSource>().clip.name);
	}
	
	[Fact]
	public void PlatformSpeedChangesByAccelerationAndTheGroundFollows()
	{
		Game.Load();
		run(50);
		// From startSpeed -2, falling 0.1 a second: 50 frames of 0.02 s give -2.1.
		Assert.Equal(-2 - 0.1f * 50 * 0.02f, find("GM").GetComponent<GameManager>().getPlatformSpeed(), 3);
		// block0 starts at -10 and moves each frame by that frame's speed times 0.02; the speeds
		// -2 - 0.002k for k = 1 to 50 sum to -100 - 0.002 × 1275, which times 0.02 is -2.00051.
		Assert.Equal(-10 - 2 - 0.1f * 0.02f * 0.02f * 1275, find("block0").transform.position.x, 3);
	}
	
	[Fact]
	public void RestartReloadsTheLevel()
	{
		Game.Load();
		GameObject gm = find("GM");
		run(1, "restart");
		Assert.False(gm);
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(find("GM"));
	}
	
	[Fact]
	public void EscapeQuitsAndGoesToTitle()
	{
		Game.Load();
		run(1, "escape");
		Assert.True(Application.hasQuit);
		// Title is index 1 of the levels Game.Load sets, and the build action makes nothing for
		// it.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Engine.scene);
	}
	
	[Fact]
	public void GameOverShowsTheBannerAndFreezesTime()
	{
		Game.Load();
		run(1);
		Assert.False(find("GM").GetComponent<SpriteRenderer>().enabled);
		find("GM").GetComponent<GameManager>().death();
		run(10);
		Assert.True(find("GM").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(0, Time.timeScale);
		// block0 moved one frame, about -2 × 0.02, before death; with timeScale 0, frames skip
		// FixedUpdate and physics, so it stays.
		Assert.Equal(-10.04f, find("block0").transform.position.x, 3);
	}
	
	[Fact]
	public void GameOverBannerAnimatesWhileTimeIsFrozen()
	{
		Game.Load();
		run(1);
		find("GM").GetComponent<GameManager>().death();
		string first = shown("GM");
		run(10);
		Assert.NotEqual(first, shown("GM"));
	}
	
	[Fact]
	public void PlayerRunsRelativeToTheGround()
	{
		Game.Load();
		run(50);
		run(10, "right");
		// The player falls onto block2 in the first 50 frames; block2 is at x 0 and the player at
		// 1, and 10 frames of right at 10 a second add 2.
		Assert.Equal(1 + 10 * 10 * 0.02f, find("player").transform.position.x - find("block2").transform.position.x, 1);
	}
	
	[Fact]
	public void JumpFromTheGroundOncePerPress()
	{
		StringWriter heard = listen();
		Game.Load();
		Rigidbody2D body = find("player").GetComponent<Rigidbody2D>();
		run(1, "jump");
		Assert.True(body.velocity.y < 0);
		run(200, "jump");
		// Split gives one part more than there are matches, so this means exactly one jump sound
		// in 200 held frames.
		Assert.Equal(2, heard.ToString().Split("audio: jump").Length);
		run(1);
		run(1, "jump");
		// A new press gives 10, less one step of gravity, 9.81 × 0.02.
		Assert.Equal(10 - 9.81f * 0.02f, body.velocity.y, 3);
		Assert.Equal(3, heard.ToString().Split("audio: jump").Length);
	}
	
	[Fact]
	public void WallJumpPushesAwayFromTheWall()
	{
		StringWriter heard = listen();
		Game.Load();
		// With its pivot at the bottom left, block3 spans x 1.5 to 4.5 and y -4 to 6, a wall at
		// the player's right.
		find("block3").transform.position = new Vector3(1.5f, -4, 0);
		find("block3").transform.localScale = new Vector3(3, 10, 1);
		run(2, "right");
		run(1, "jump");
		Assert.Contains("audio: walljump", heard.ToString());
		Assert.Equal(-10, relativeSpeed(find("player")), 1);
		run(1);
		Assert.Equal(-9, relativeSpeed(find("player")), 1);
	}
	
	[Fact]
	public void StompKillsTheEnemyAndBouncesWithoutDeathFromTheSide()
	{
		Game.Load();
		// The player's box spans y -1.9 to -0.9, and the bro's, resting on block2's top at -3,
		// spans -3 to -2, so the player drops 0.1 onto it.
		find("player").transform.position = new Vector3(1, -1.4f, 0);
		GameObject under = bro(1, -2.5f);
		run(10);
		Assert.False(under.GetComponent<SpriteRenderer>().enabled);
		Assert.True(find("player").GetComponent<Rigidbody2D>().velocity.y > 9);
		
		// Met from the side while the bounce lasts
		Vector3 p = find("player").transform.position;
		bro(p.x + 0.95f, p.y + 0.5f);
		run(3);
		Assert.NotNull(find("player"));
	}
	
	[Fact]
	public void EnemyFromTheSideOrFallingOffEndsTheGame()
	{
		Game.Load();
		run(40);
		Vector3 p = find("player").transform.position;
		bro(p.x + 1.1f, p.y);
		run(10);
		Assert.Null(find("player"));
		Assert.Equal(p.y, find("death").transform.position.y, 3);
		Assert.True(find("GM").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(0, Time.timeScale);
		
		Game.Load();
		find("player").transform.position = new Vector3(1, -21, 0);
		run(2);
		Assert.Null(find("player"));
		Assert.NotNull(find("death"));
	}
	
	[Fact]
	public void PlayerFramesFollowItsMovement()
	{
		Game.Load();
		run(1);
		// A name is "player" and a frame index from 0 to 15; still in the air, the player shows
		// frame 12.
		Assert.Equal("player12", shown("player"));
		run(60);
		Assert.InRange(int.Parse(shown("player").Substring(6)), 0, 3);
		run(5, "left");
		Assert.InRange(int.Parse(shown("player").Substring(6)), 5, 10);
		Assert.Equal(-1, find("player").transform.localScale.x);
		run(1, "right");
		Assert.Equal(1, find("player").transform.localScale.x);
	}
	
	[Fact]
	public void BroFramesLoopAndFaceItsWay()
	{
		Game.Load();
		GameObject walker = bro(2, -2.5f);
		run(1);
		// find("bro") gets the walker, the only bro in the scene, and its two frames swap every 5
		// frames.
		Assert.Equal("bro0", shown("bro"));
		run(5);
		Assert.Equal("bro1", shown("bro"));
		run(5);
		Assert.Equal("bro0", shown("bro"));
		Assert.Equal(1, walker.transform.localScale.x);
		walker.SendMessage("changeFacing");
		run(1);
		Assert.Equal(-1, walker.transform.localScale.x);
	}
	
	[Fact]
	public void DeathObjectLoopsItsFramesAndDriftsWithTheGround()
	{
		Game.Load();
		// deathObject is a Transform, so Instantiate copies its GameObject and returns the copy's
		// Transform.
		UnityEngine.Object.Instantiate(find("player").GetComponent<PlatformerScript>().deathObject, new Vector3(0, 0, 0), Quaternion.identity);
		run(1);
		Assert.Equal("death0", shown("death"));
		run(9);
		Assert.Equal("death1", shown("death"));
		// Spawned at x 0 with block0 at -10, it keeps that gap of 10 by drifting as the ground
		// does.
		Assert.Equal(find("block0").transform.position.x + 10, find("death").transform.position.x, 3);
	}
	
	[Fact]
	public void GoombaWalksAgainstTheScrollAndDies()
	{
		StringWriter heard = listen();
		Game.Load();
		GameObject walker = bro(2, -2.5f);
		GameObject far = bro(0, -31);
		run(2);
		Assert.False(far);
		Assert.Equal(-2, relativeSpeed(walker), 3);
		walker.SendMessage("death");
		Assert.Contains("audio: stomp", heard.ToString());
		Assert.False(walker.GetComponent<SpriteRenderer>().enabled);
		Assert.False(walker.GetComponent<Collider2D>().enabled);
		// Counted from its spawn, the body should remain after 47 frames and be gone after 57.
		run(45);
		Assert.True(walker);
		run(10);
		Assert.False(walker);
	}
	
	[Fact]
	public void GoombaTurnsAtAWallAndAtAnotherEnemy()
	{
		Game.Load();
		// block1 now spans x -5 to 0.5 and y -4 to -1, a wall at the left of atWall's box, which
		// spans 0.5 to 1.5.
		find("block1").transform.localScale = new Vector3(5.5f, 3, 1);
		GameObject atWall = bro(1, -2.5f);
		GameObject a = bro(3, -2.5f);
		GameObject b = bro(3.9f, -2.5f);
		run(2);
		Assert.False(atWall.GetComponent<GoombaRoutine>().isFacingLeft());
		Assert.False(a.GetComponent<GoombaRoutine>().isFacingLeft());
		Assert.False(b.GetComponent<GoombaRoutine>().isFacingLeft());
	}
	
	[Fact]
	public void BlockLeavingComesBackAfterTheRightmost()
	{
		Game.Load();
		Transform block = find("block0").transform;
		// Its right edge is at -10.5, and it is expected back at 10, which is block3's right edge
		// at 10.5 less 0.5, with a random height and size, and a bro only when wider than 2.
		block.position = new Vector3(-16, -4, 0);
		run(1);
		Assert.Equal(10.5f - 0.5f, block.position.x, 1);
		Assert.InRange(block.position.y, -4.5f, 3.5f);
		Assert.InRange(block.localScale.x, 1, 10);
		Assert.InRange(block.localScale.y, 1, 2);
		Assert.Equal(block.localScale.x > 2, find("bro") != null);
	}
	
	[Fact]
	public void PillarFillsOnlyAStepUp()
	{
		Game.Load();
		find("block3").transform.position = new Vector3(-1, -10, 0);
		find("block0").transform.position = new Vector3(-16, -4, 0);
		run(1);
		Assert.Equal(10, find("block0").transform.position.x, 1);
		// The pillar stands on block3's top, -9, and reaches block0's bottom, so its height is
		// block0's y + 9.
		Assert.Equal(-9, find("pillar").transform.position.y, 3);
		Assert.Equal(find("block0").transform.position.y + 9, find("pillar").transform.localScale.y, 3);
		
		Game.Load();
		// block3's top is now 5, above the 3.5 that block0's y is expected to stay under, so the
		// step is down and no pillar appears.
		find("block3").transform.position = new Vector3(5, 4, 0);
		find("block0").transform.position = new Vector3(-16, -4, 0);
		run(1);
		Assert.Null(find("pillar"));
	}
	
	[Fact]
	public void PillarScrollsAndLeavesPastTheLeft()
	{
		Game.Load();
		GameObject pillar = (GameObject)UnityEngine.Object.Instantiate(find("block0").GetComponent<GroundScript>().pillar, new Vector3(-14.9f, 5, 0), Quaternion.identity);
		run(1);
		Assert.Equal(-14.94f, pillar.transform.position.x, 2);
		run(2);
		Assert.False(pillar);
	}
	
	[Fact]
	public void MoveWithGroundKeepsItsPlaceOnItsBlock()
	{
		Game.Load();
		run(100);
		Assert.Equal(2, find("crate").transform.position.x - find("block3").transform.position.x, 3);
	}
	
	[Fact]
	public void PlayerLandsOnTheBlockUnderItAndStays()
	{
		Game.Load();
		run(100);
		Transform player = find("player").transform;
		// Resting on block2's top at -3, the player's box of height 1 puts its centre at -2.5.
		Assert.Equal(-2.5f, player.position.y, 3);
		Assert.Equal(1, player.position.x - find("block2").transform.position.x, 1);
	}
}
