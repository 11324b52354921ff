/*
 * Plays a footstep sound here whenever this trigger touches a Ground-tagged collider.
 */
using UnityEngine;

public class Footstep_SFX : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{	
		if (col.tag == "Ground")
		{
			SFX_Manager.instance.SpawnSFX(SFX_Manager.FX_Category.eFootstep, transform.position);
		}
	}
}
