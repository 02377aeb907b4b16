/*
 * Loads the Title scene on any frame the Escape axis is positive.
 */
using UnityEngine;

public class GoToTitleOnEsc : MonoBehaviour {

	void Update () {
		if(Input.GetAxisRaw("Escape") > 0)
		{
			Application.LoadLevel("Title");
		}
	}
}
