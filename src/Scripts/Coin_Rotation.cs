/*
 * Spins the object about its local X axis at speed degrees per second.
 */
using UnityEngine;

public class Coin_Rotation : MonoBehaviour {

	public float speed;

	void Update ()
	{
		transform.rotation *= Quaternion.Euler(new Vector3(speed * Time.deltaTime, 0, 0));
	}
}
