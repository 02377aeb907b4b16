// The jobs of ../shared/JOBS.md, run through the scripts in the stand-in's frame loop
using UnityEngine;
using Xunit;

public class GameTests {
	
	static GameObject find(string name)
	{
		return Engine.scene.Find(g => g.name == name);
	}
	
	static void run(int frames, params string[] keys)
	{
		Game.Keys(keys);
		for(int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
	}
	
	[Fact]
	public void PlayerLandsOnTheBlockUnderItAndStays()
	{
		Game.Load();
		run(100);
		Transform player = find("player").transform;
		Assert.Equal(-2.5f, player.position.y, 3);
		Assert.Equal(1, player.position.x - find("block2").transform.position.x, 1);
	}
	
	[Fact]
	public void MoveWithGroundKeepsItsPlaceOnItsBlock()
	{
		Game.Load();
		run(100);
		Assert.Equal(2, find("crate").transform.position.x - find("block3").transform.position.x, 3);
	}
	
	[Fact]
	public void PlatformSpeedChangesByAccelerationEachSecond()
	{
		Engine.scene.Clear();
		GameObject gm = new GameObject("GM");
		gm.tag = "GM";
		gm.AddComponent<AudioSource>();
		gm.AddComponent<SpriteRenderer>();
		GameManager manager = gm.AddComponent<GameManager>();
		manager.startSpeed = -2;
		for(int i = 0; i < 50; i++)
		{
			Engine.Frame();
		}
		Assert.Equal(-2 - 0.1f * 50 * 0.02f, manager.getPlatformSpeed(), 3);
	}
}
