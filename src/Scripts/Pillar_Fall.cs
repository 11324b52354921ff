/*
 * Fires the animator's TriggerBox trigger when the player enters this volume.
 */
using UnityEngine;

public class Pillar_Fall : MonoBehaviour {

	public Animator anim;
	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			anim.SetTrigger("TriggerBox");
		}
	}

}
