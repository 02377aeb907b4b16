// The host's part, as a Unity scene would do it: builds the Game level in code,
// then plays one frame a line of standard input, holding the keys the line names
// (left, right, jump, restart, escape), and prints what would be drawn.
using System;
using System.Linq;
using UnityEngine;

// LoadLevel only queues the level. At the end of the frame Load runs, the scene is emptied and
// Game is built, so calling Load again rebuilds the level.
Game.Load();
string line;
// Stops at the end of input or after Application.Quit. Each printed line starts with its frame
// number, counted from 1.
for(int frame = 1; !Application.hasQuit && (line = Console.ReadLine()) != null; frame++)
{
	// Keys are set before the frame so that its scripts read them. A blank line releases every
	// key.
	Game.Keys(line.Split(' '));
	Engine.Frame();
	Console.WriteLine(frame + Game.Show());
}

public static class Game {
	
	// Gives the stand-in the levels, "Title" holding nothing, and loads the Game level
	public static void Load()
	{
		Application.levels = new string[] { "Game", "Title" };
		// Only level 0 is built, so loading "Title" clears the scene and leaves it empty.
		Application.build = level => { if(level == 0) build(); };
		Application.LoadLevel(0);
		Engine.Frame();
	}
	
	public static void Keys(params string[] keys)
	{
		Input.axes["Horizontal"] = keys.Contains("left") ? -1 : keys.Contains("right") ? 1 : 0;
		foreach(string axis in new string[] { "Jump", "Restart", "Escape" })
		{
			Input.axes[axis] = keys.Contains(axis.ToLower()) ? 1 : 0;
		}
	}
	
	// Each object drawn: its name, position and sprite
	public static string Show()
	{
		string shown = "";
		foreach(GameObject g in Engine.scene.Where(g => g.GetComponent<SpriteRenderer>() && g.GetComponent<SpriteRenderer>().enabled))
		{
			Vector3 p = g.transform.position;
			shown += string.Format(" | {0} {1:0.00},{2:0.00} {3}", g.name, p.x, p.y, g.GetComponent<SpriteRenderer>().sprite.name);
		}
		return shown;
	}
	
	private static void build()
	{
		GameObject gm = make("GM", 0, 0);
		gm.tag = "GM";
		gm.AddComponent<AudioSource>();
		GameManager manager = gm.AddComponent<GameManager>();
		manager.startSpeed = -2;
		manager.IntroMusic = clip("intro", 2);
		manager.MainMusic = clip("main", 30);
		gm.AddComponent<GameOverAnimator>().Frames = frames("gameover", 2);
		
		// Prefabs: out of the scene until they are instantiated
		GameObject death = make("death", 0, 0);
		death.AddComponent<PlayerDeath>().Frames = frames("death", 2);
		GameObject bro = make("bro", 0, 0);
		bro.tag = "Enemy";
		bro.AddComponent<Rigidbody2D>();
		bro.AddComponent<BoxCollider2D>();
		bro.AddComponent<AudioSource>();
		bro.AddComponent<GoombaRoutine>().deathSound = clip("stomp", 1);
		bro.AddComponent<BroAnimatorScript>().Frames = frames("bro", 2);
		GameObject pillar = ground("pillar", 0, 0);
		pillar.AddComponent<PillarScript>();
		// Engine.Frame and Physics2D read only Engine.scene, so these objects neither run, collide
		// nor show.
		Engine.scene.RemoveAll(g => g == death || g == bro || g == pillar);
		
		GroundScript[] blocks = new GroundScript[4];
		for(int i = 0; i < 4; i++)
		{
			// Blocks start at x -10, -5, 0 and 5 and are 5.5 wide, so neighbours overlap by 0.5.
			blocks[i] = ground("block" + i, -10 + 5 * i, -4).AddComponent<GroundScript>();
			blocks[i].transform.localScale = new Vector3(5.5f, 1, 1);
			blocks[i].pillar = pillar;
			blocks[i].bro = bro;
		}
		for(int i = 0; i < 4; i++)
		{
			blocks[i].previousBlock = blocks[(i + 3) % 4].transform;
		}
		
		GameObject player = make("player", 1, 0);
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		player.AddComponent<AudioSource>();
		PlatformerScript platformer = player.AddComponent<PlatformerScript>();
		platformer.jumpSound = clip("jump", 1);
		platformer.wallJumpSound = clip("walljump", 1);
		platformer.deathObject = death.transform;
		player.AddComponent<AnimatorScript>().Frames = frames("player", 16);
		
		make("crate", 7, -2.5f).AddComponent<MoveWithGround>();
		new GameObject("esc").AddComponent<GoToTitleOnEsc>();
	}
	
	// An object drawn with a placeholder sprite of its name
	private static GameObject make(string name, float x, float y)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return g;
	}
	
	// Ground blocks and pillars have their pivot at the bottom left
	private static GameObject ground(string name, float x, float y)
	{
		GameObject g = make(name, x, y);
		g.tag = "Ground";
		g.layer = LayerMask.NameToLayer("Ground");
		// With center 0.5 and size 1, the box runs from the pivot to the pivot plus the scale:
		// block0 covers x -10 to -4.5.
		g.AddComponent<BoxCollider2D>().center = new Vector2(0.5f, 0.5f);
		return g;
	}
	
	private static Sprite[] frames(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
	}
	
	private static AudioClip clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}
}
