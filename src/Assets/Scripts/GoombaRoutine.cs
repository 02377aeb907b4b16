/*
 * Walks an enemy at moveSpeed relative to the scrolling ground and turns it around when a short
 * sideways linecast hits the Ground layer or when it bumps another Enemy. death, sent by the
 * player through SendMessage, hides it and removes it a second later. It is also destroyed once it
 * strays more than 30 units from the world origin.
 */
using UnityEngine;

public class GoombaRoutine : MonoBehaviour {
	
	public AudioClip deathSound;
	public float moveSpeed = 2;
	private GameManager GM;
	private Vector2 vel = new Vector2(1,0);
	private bool facingLeft = true;
	private Vector2 left = new Vector2(0, 0);
	private Vector2 right = new Vector2(0, 0);
	private Vector2 origin = new Vector2(0,0);
	private int velModifier = -1;
	private float deadTimer = 1.0f;
	private bool dead;
	
	// Use this for initialization
	void Start () {
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
		vel.x = velModifier * moveSpeed + GM.getPlatformSpeed();
	}
	
	// Update is called once per frame
	void Update () {
		left.x = transform.position.x - Mathf.Abs(transform.localScale.x);
		right.x = transform.position.x + Mathf.Abs(transform.localScale.x);
		left.y = transform.position.y;
		right.y = transform.position.y;
		
		origin.x = transform.position.x;
		origin.y = transform.position.y-0.1f;
		
		if(facingLeft && Physics2D.Linecast(origin, left, 1<<LayerMask.NameToLayer("Ground")))
		{
			changeFacing();
		}
		if(!facingLeft && Physics2D.Linecast(origin, right, 1<<LayerMask.NameToLayer("Ground")))
		{
			changeFacing();
		}
		
		vel.y = rigidbody2D.velocity.y;
		// Adding the platform speed makes walking relative to the ground: with moveSpeed 2, facing
		// left, and a platform speed of -3, vel.x is -5.
		vel.x = velModifier * moveSpeed + GM.getPlatformSpeed();
		rigidbody2D.velocity = vel;
		
		if(transform.position.magnitude > 30)
		{
			Destroy(gameObject);
		}
		
		if(dead)
		{
			// The delay keeps the object alive, along with the death sound playing from its audio
			// source, after the sprite and collider are disabled.
			deadTimer -= Time.deltaTime;
			if(deadTimer <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
	
	// Handle collisions
	void OnCollisionEnter2D (Collision2D col) {
		if(col.gameObject.tag == "Enemy")
		{
			changeFacing();
		}
	}
	
	// Bounce off walls
	void changeFacing()
	{
		if(facingLeft)
		{
			facingLeft = false;
			velModifier = 1;
		}
		else
		{
			facingLeft = true;
			velModifier = -1;
		}
	}
	
	public bool isFacingLeft()
	{
		return facingLeft;
	}
	
	public void death()
	{
		audio.PlayOneShot(deathSound);
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<Collider2D>().enabled = false;
		dead = true;
	}
	
	public GameManager getGM()
	{
		return GM;
	}
}
