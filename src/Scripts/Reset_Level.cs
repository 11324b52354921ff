/*
 * Reloads scene index 0 when the player enters this trigger.
 */
using UnityEngine;

public class Reset_Level : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			Application.LoadLevel(0);
		}
	}

}
