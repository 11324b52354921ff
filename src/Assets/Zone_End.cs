/*
 * Reports the player entering this trigger so Zone_Manager checks its zone.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zone_End : MonoBehaviour {

	public int zone_index;

	void OnTriggerEnter(Collider col) {
		// Other colliders are ignored.
		if (col.tag == "Player") {
            Zone_Manager.instance.CheckZonePerfect(zone_index);
		}
	}
}
