/*
 * Loops a sprite animation counted in rendered frames rather than seconds, and optionally mirrors
 * the sprite by the horizontal velocity relative to the platform speed.
 */
using UnityEngine;

public class GameOverAnimator : MonoBehaviour {
	
	public Sprite[] Frames;
	public int frameDelay = 10;
	public bool getGM = true;
	private float timer;
	private int currentFrame;
	private SpriteRenderer rend;
	private GameManager GM;
	private Vector2 scale = new Vector2(1,1);
	
	// Use this for initialization
	void Start () {
		rend = GetComponent<SpriteRenderer>();
		if(getGM)
		{
			GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
			if(!GM)
			{
				Debug.LogError("AAAAAAAAAA!!!!!");
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		rend.sprite = Frames[currentFrame];
		
		// Counting Update calls keeps the animation running while Time.timeScale is 0, where
		// deltaTime would stay 0; a frameDelay of 10 shows each sprite for 10 frames.
		timer--;
		
		if(timer <= 0)
		{
			currentFrame++;
			if(currentFrame >= Frames.Length)
			{
				currentFrame = 0;
			}
			timer = frameDelay;
		}
		
		if(rigidbody2D)
		{
			if(rigidbody2D.velocity.x - GM.getPlatformSpeed() > 0)
			{
				scale.x = -1;
			}
			else
			{
				scale.x = 1;
			}
		}
		this.transform.localScale = scale;
	}
}
