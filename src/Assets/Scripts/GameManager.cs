/*
 * Owns the scroll speed that ground, pillars, enemies and the player read through
 * getPlatformSpeed, and makes it more negative every frame. It also plays the intro and then the
 * looping main music, handles the restart and quit keys, and pauses the game on death.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	public float startSpeed;
	public float acceleration = 0.1f;
	private float platformSpeed;
	
	public AudioClip IntroMusic;
	public AudioClip MainMusic;
	
	private SpriteRenderer gameOverRenderer;
	
	private bool restartPressed;
	private bool quitPressed;
	private float volume;
	
	// Use this for initialization
	void Start () {
		
		volume = audio.volume;
		
		if(IntroMusic)
		{
			audio.clip = IntroMusic;
			audio.loop = false;
			audio.Play();
		}
		else if(MainMusic)
		{
			audio.clip = MainMusic;
			audio.loop = true;
			audio.Play();
			audio.volume = volume;
		}
		
		platformSpeed = startSpeed;
		
		gameOverRenderer = GetComponent<SpriteRenderer>();
		gameOverRenderer.enabled = false;
		
		// Time.timeScale persists across scene loads, so it is reset here after death set it to 0
		// and the level was reloaded.
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Speed falls by acceleration per second: starting from 0 with acceleration 0.1, it
		// reaches -1 after 10 seconds.
		platformSpeed -= acceleration * Time.deltaTime;
		
		if(	Input.GetAxisRaw("Restart") > 0 &&
			!restartPressed)
		{
			Debug.Log ("Restarting Level");
			Application.LoadLevel(Application.loadedLevel);
			restartPressed  = true;
		}
		else { restartPressed = false; }
		
		if(	Input.GetAxisRaw("Escape") > 0 &&
			!quitPressed)
		{
			Debug.Log ("Quitting Level");
			Application.Quit();
			quitPressed  = true;
		}
		else { quitPressed = false; }
		
		if(MainMusic && !audio.isPlaying)
		{
			audio.clip = MainMusic;
			audio.loop = true;
			audio.Play();
			audio.volume = volume;
		}
	}
	
	public float getPlatformSpeed()
	{
		return platformSpeed;
	}
	
	public void death()
	{
		gameOverRenderer.enabled = true;
		Time.timeScale = 0;
	}
}
