/*
 * Drives the player in FixedUpdate from Horizontal and Jump input, adding the platform speed so
 * that zero input keeps pace with the ground. Collisions set touchingGround, stomp enemies for a
 * bounce, or kill the player. death spawns deathObject, pauses the game through GameManager and
 * destroys the player.
 */
using UnityEngine;

public class PlatformerScript : MonoBehaviour {
	
	public Transform deathObject;
	public AudioClip jumpSound;
	public AudioClip wallJumpSound;
	public float moveSpeed = 10;
	public float jumpSpeed = 10;
	public float wallJumpDeccel = 1;
	private GameManager GM;
	
	private Vector2 vel = new Vector2(0,0);
	private ContactPoint2D contactPoint = new ContactPoint2D();
	private Vector2 jumpDirection = new Vector2(0,0);
	private Vector2 left = new Vector2(0, 0);
	private Vector2 right = new Vector2(0, 0);
	private Vector2 down = new Vector2(0,0);
	private bool jumpPressed;
	private bool touchingGround;
	private bool grounded;
	private float invTime = 0.1f;
	private bool bounce;
	private float jumpMagnitude;
	private float timer;
	
	// Use this for initialization
	void Start () {
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		left.x = transform.position.x - Mathf.Abs(transform.localScale.x);
		right.x = transform.position.x + Mathf.Abs(transform.localScale.x);
		left.y = transform.position.y;
		right.y = transform.position.y;
		down.y = this.transform.position.y - this.transform.localScale.y;
		down.x = this.transform.position.x;
		
		// Get movement speed
		vel.x = Input.GetAxis("Horizontal") * moveSpeed;
		
		//Get grounded status
		if(Physics2D.Linecast(transform.position, down, 1<<LayerMask.NameToLayer("Ground")))
		{
			grounded = true;
		}
		else
		{
			grounded = false;
		}
		
		//Get jump status
		if(Input.GetAxisRaw("Jump") > 0 && !jumpPressed && touchingGround || bounce)
		{
			vel.y = jumpSpeed;
			// When airborne with a wall on the right, the jump also pushes left; jumpDirection is
			// kept, while jumpMagnitude decays below.
			if(!bounce && Physics2D.Linecast(transform.position, right, 1<<LayerMask.NameToLayer("Ground")) && !grounded)
			{
				jumpDirection.x = -1;
				jumpDirection.y = 0;
				jumpMagnitude = jumpSpeed;
				audio.PlayOneShot(wallJumpSound);
			}
			else if(!bounce && Physics2D.Linecast(transform.position, left, 1<<LayerMask.NameToLayer("Ground")) && !grounded)
			{
				jumpDirection.x = 1;
				jumpDirection.y = 0;
				jumpMagnitude = jumpSpeed;
				audio.PlayOneShot(wallJumpSound);
			}
			else
			{
				audio.PlayOneShot(jumpSound);
			}
			bounce = false;
			jumpPressed = true;
		}
		else
		{
			vel.y = rigidbody2D.velocity.y;
		}
		
		vel += jumpDirection * jumpMagnitude;
		
		// Compensate for platform's velocity
		if(GM)
		{
			vel.x += GM.getPlatformSpeed();
		}
		
		// Holding Jump does not jump again, because jumpPressed clears only once the axis returns
		// to 0.
		if(Input.GetAxisRaw("Jump") == 0)
		{
			jumpPressed = false;
		}
		
		rigidbody2D.velocity = vel;
		
		// Decelerate jump into the wall
		if(jumpMagnitude > 0)
		{
			jumpMagnitude -= wallJumpDeccel;
		}
		else
		{
			jumpMagnitude = 0;
		}
		
		if(timer > 0)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so invTime counts seconds
			// of simulation.
			timer -= Time.deltaTime;
		}
		
		// Death boundaries
		if(transform.position.x < -20 || transform.position.y < -20)
		{
			death();
		}
	}
	
	// Handle collisions
	void OnCollisionStay2D (Collision2D col) {
		if(col.gameObject.tag == "Ground")
		{
			touchingGround = true;
		}
		else if(col.gameObject.tag == "Enemy")
		{
			// Landing from above stomps the enemy, bounces on the next step and grants invTime of
			// immunity; any other contact kills the player once that immunity has run out.
			if(transform.position.y > col.transform.position.y)
			{
				col.gameObject.SendMessage("death");
				bounce = true;
				timer = invTime;
			}
			else
			{
				if(timer <= 0)
				{
					death();
				}
			}
		}
	}
	
	void OnCollisionExit2D () {
		touchingGround = false;
	}
	
	public float getSpeedPercent()
	{
		// Horizontal speed relative to the ground as a fraction of moveSpeed: a relative speed of
		// 5 with moveSpeed 10 gives 0.5.
		return Mathf.Abs((rigidbody2D.velocity.x - GM.getPlatformSpeed())/moveSpeed);
	}
	
	public GameManager getGM()
	{
		return GM;
	}
	
	private void death()
	{
		if(deathObject)
		{
			Instantiate(deathObject, transform.position, Quaternion.identity);
		}
		GM.death();
		Destroy(gameObject);
	}
}
