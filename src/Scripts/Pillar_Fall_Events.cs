/*
 * OnFall plays the pillar impact sound here and starts the particle system.
 */
using UnityEngine;

public class Pillar_Fall_Events : MonoBehaviour {

	public ParticleSystem ps;

	public void OnFall()
	{
		SFX_Manager.instance.SpawnSFX(SFX_Manager.FX_Category.ePillarHit, transform.position);
		ps.Play();
	}
}
