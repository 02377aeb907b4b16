// The jobs of ../shared/JOBS.md, run through the scripts in the stand-in's frame loop
using UnityEngine;
using Xunit;

public class GameTests {
	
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
