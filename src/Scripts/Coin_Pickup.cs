/*
 * When the player touches a coin during play, the coin adds its points through the score
 * multiplier, counts toward coin stats, plays a pickup sound and hides itself.
 */
using UnityEngine;

public class Coin_Pickup : MonoBehaviour {

	/// <summary>
	/// Base value before AddScore multiplies it by the current score multiplier.
	/// </summary>
	[SerializeField]
	private ulong points = 100;

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			if (Zone_Manager.instance.playing)
			{
				Score_Manager.instance.AddScore(points);
				Score_Manager.instance.totalCoins++;
				Score_Manager.instance.coins_this_run++;
				SFX_Manager.instance.SpawnSFX(SFX_Manager.FX_Category.eCoinPickup, transform.position);
				gameObject.SetActive(false);
			}
		}
	}
}
