using UnityEngine;

public class AnimatorScript : MonoBehaviour {
	
	public Sprite[] Frames;
	private PlatformerScript ps;
	private GameManager GM;
	
	public int idleStart;
	public int idleEnd = 4;
	public int runStart = 5;
	public int runEnd = 10;
	public int jumpStart = 11;
	public int jumpEnd = 15;
	
	public float idleFrameDelay = 0.1f;
	public float runMaxFrameDelay = 0.1f;
	public float runMinFrameDelay = 0.1f;
	private float frameDelay;
	private float timer;
	private int currentFrame;
	private SpriteRenderer spriteRenderer;
	private bool grounded = true;
	private Vector2 down = new Vector2(0,0);
	private Vector2 scale = new Vector2(1,1);
	private int jumpRange;
	
	// Use this for initialization
	void Start () {
		frameDelay = idleFrameDelay;
		currentFrame = idleStart;
		spriteRenderer = GetComponent<SpriteRenderer>();
		jumpRange = jumpEnd - jumpStart;
		ps = GetComponent<PlatformerScript>();
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Probe end point sits one localScale.y below the centre, so the ground check reaches only
		// as far as the sprite's half-height times two.
		down.y = this.transform.position.y - this.transform.localScale.y;
		down.x = this.transform.position.x;
		
		// Only colliders on the "Ground" layer count; the shift turns the layer index into a mask
		// bit.
		RaycastHit2D hit = Physics2D.Linecast(this.transform.position, down, 1<<LayerMask.NameToLayer("Ground"));
		
		// If we're on the ground
		if(hit)
		{
			grounded = true;
			
			// Calculate how fast we should be animating
			if(getVelocityMagnitude() >= 0.1f)
			{
				// Faster relative movement shortens the delay. With both delays 0.1, a speed
				// percent of 0 gives 0.2s per frame and 1 gives 0.1s.
				frameDelay = (runMaxFrameDelay - runMaxFrameDelay * ps.getSpeedPercent()) + runMinFrameDelay;
			}
			else
			{
				frameDelay = idleFrameDelay;
			}
			
			// If we are idle and out of the idle range
			// then reset to the beginning of the idle range
			if(getVelocityMagnitude() < 0.1f && currentFrame > idleEnd)
			{
				currentFrame = idleStart;
			}
			
			// If we should be running
			if(getVelocityMagnitude() >= 0.1f)
			{
				// and we're out of the run range
				// reset to the beginning of the run range
				if(currentFrame < runStart || currentFrame > runEnd)
				{
					currentFrame = runStart;
				}
			}
			
			// If it's time to switch frames
			if(timer <= 0)
			{
				// reset the timer
				timer = frameDelay;
				
				// and progress frames
				currentFrame++;
				
				// if we've reached the end of the idle frame
				if(currentFrame == idleEnd && getVelocityMagnitude() < 0.1f)
				{
					//reset to the beginning
					currentFrame = idleStart;
				}
				
				// if we've reached the end of the run frame
				if(currentFrame == runEnd && getVelocityMagnitude() >= 0.1f)
				{
					//reset to the beginning
					currentFrame = runStart;
				}
			}
		}
		else
		{
			grounded = false;
			// AERIAL
			if(rigidbody2D.velocity.y < -10)
			{
				currentFrame = jumpEnd;
			}
			else if(rigidbody2D.velocity.y < -5 && rigidbody2D.velocity.y > -10)
			{
				currentFrame = jumpEnd-1;
			}
			else if(rigidbody2D.velocity.y < -1 && rigidbody2D.velocity.y > -5)
			{
				currentFrame = jumpEnd-2;
			}
			else if(rigidbody2D.velocity.y < 1 && rigidbody2D.velocity.y > -1)
			{
				currentFrame = jumpEnd-3;
			}
			else if(rigidbody2D.velocity.y < 5 && rigidbody2D.velocity.y > 1)
			{
				currentFrame = jumpEnd-4;
			}
			else if(rigidbody2D.velocity.y < 10 && rigidbody2D.velocity.y > 5)
			{
				currentFrame = jumpEnd-5;
			}
			else if(rigidbody2D.velocity.y > 10)
			{
				currentFrame = jumpStart;
			}
		}
		
		// render the new frame
		spriteRenderer.sprite = Frames[currentFrame];
		
		
		// The timer runs down after rendering, so a frame switch happens on the first Update where
		// it is at or below zero.
		timer -= Time.deltaTime;
		
		// Update the player's direction
		if(rigidbody2D.velocity.x - GM.getPlatformSpeed() > 1)
		{
			scale.x = 1;
		}
		else if(rigidbody2D.velocity.x - GM.getPlatformSpeed() < 0)
		{
			scale.x = -1;
		}
		
		this.transform.localScale = scale;
	}
	
	/// <summary>
	/// Horizontal speed relative to the scrolling platform, falling back to absolute speed when no
	/// GameManager was found.
	/// </summary>
	private float getVelocityMagnitude()
	{
		if(GM)
		{
			return Mathf.Abs(rigidbody2D.velocity.x - GM.getPlatformSpeed());
		}
		else
		{
			return Mathf.Abs(rigidbody2D.velocity.x);
		}
	}
}
