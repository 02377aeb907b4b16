/*
 * Loops a death animation, advancing one sprite every frameDelay Update calls, and drifts the
 * object with the platform speed.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour {
	
	private GameManager GM;
	public Sprite[] Frames;
	private int frame;
	public int frameDelay = 10;
	private float timer;
	private SpriteRenderer sr;
	
	// Use this for initialization
	void Start () {
		timer = frameDelay;
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
		sr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		timer--;
		
		if(timer <= 0)
		{
			timer = frameDelay;
			frame++;
			if(frame >= Frames.Length)
			{
				frame = 0;
			}
		}
		
		sr.sprite = Frames[frame];
		
		// Movement uses deltaTime, so it stops while Time.timeScale is 0, as GameManager.death
		// sets it, though the frame-counted sprites keep changing.
		this.transform.Translate(GM.getPlatformSpeed()*Time.deltaTime, 0, 0);
	}
}
