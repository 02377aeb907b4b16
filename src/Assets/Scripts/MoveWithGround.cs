/*
 * Carries an object along with the Ground-layer block directly below it, within its own y scale,
 * by applying that block's GroundScript velocity; such blocks must carry GroundScript.
 */
using UnityEngine;

public class MoveWithGround : MonoBehaviour {
	
	private Vector2 down = new Vector2(0,0);
	
	RaycastHit2D hit;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		down.y = this.transform.position.y - this.transform.localScale.y;
		down.x = this.transform.position.x;
		
		hit = Physics2D.Linecast(this.transform.position, down, 1<<LayerMask.NameToLayer("Ground"));
		
		if(hit)
		{
			this.transform.Translate(hit.transform.GetComponent<GroundScript>().getVelocity() * Time.deltaTime);
		}
	}
}
