/*
 * Scrolls a ground block by the platform speed each frame. Once the block passes the left edge, it
 * is recycled to the right with a random height, width and thickness, chained after previousBlock.
 * It spawns a pillar bridging the gap when it lands well above the previous block, and a bro on
 * top when it is wide.
 */
using UnityEngine;

public class GroundScript : MonoBehaviour {
	
	public Transform previousBlock;
	public GameObject pillar;
	public GameObject bro;
	private GameObject pil;
	private GameObject pil2;
	private GameManager GM;
	private Vector2 vel = new Vector2(0,0);
	
	// Use this for initialization
	void Start () {
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(GM)
		{
			vel.x = GM.getPlatformSpeed();
			this.transform.Translate(vel * Time.deltaTime);
		}
		else
		{
			Debug.LogError("no GM!");
		}
		
		if(transform.position.x + transform.localScale.x < -10 && previousBlock)
		{
			// If the previous block still reaches past x 10, this one is placed behind it with a
			// 0.5 overlap; otherwise it starts at x 10.
			if(previousBlock.position.x+previousBlock.localScale.x > 10)
			{
				this.transform.position = new Vector3(
					previousBlock.position.x+previousBlock.localScale.x-0.5f,
					Random.Range(-4.5f, 3.5f),
					0);
				this.transform.localScale = 
					new Vector3(Random.Range(1f, 10f),
								Random.Range(1f, 2f),
								0);
			}
			else
			{
				this.transform.position = new Vector3(
					10,
					Random.Range(-4.5f, 3.5f),
					0);
				this.transform.localScale = 
					new Vector3(Random.Range(1f, 10f),
								Random.Range(1f, 2f),
								0);
			}
			
			// Example: a previous block at y 0 with thickness 1 and this block at y 3 gives 3 >
			// 2.5, so a pillar starts at y 1 with height 2.
			if(transform.position.y > previousBlock.transform.position.y + previousBlock.transform.localScale.y + 1.5f)
			{
				pil2 = Instantiate(pillar, new Vector3(transform.position.x, previousBlock.transform.position.y+previousBlock.transform.localScale.y, 0), Quaternion.identity) as GameObject;
				pil2.transform.localScale = new Vector3(1, (transform.position.y - pil2.transform.position.y), 1);
			}
			
			if(transform.localScale.x > 2)
			{
				Instantiate(bro, new Vector3(transform.position.x+transform.localScale.x/2, transform.position.y+transform.localScale.y+1, 0), Quaternion.identity);
			}
		}
	}
	
	public Vector2 getVelocity()
	{
		return vel;
	}
}
