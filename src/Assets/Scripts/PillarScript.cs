using UnityEngine;

public class PillarScript : MonoBehaviour {
	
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
			// Scrolls with the ground and is removed once past x=-15.
			this.transform.Translate(vel * Time.deltaTime);
		}
		else
		{
			Debug.LogError("no GM!");
		}
		
		if(transform.position.x < -15)
		{
			Destroy(gameObject);
		}
	}
}
