/*
 * Touch steering: the first touch not ended or cancelled moves the object along local X, positive
 * for the left half of the screen and negative for the right, then clamps world X to plus or minus
 * constraints.
 */
using UnityEngine;

public class Player_Input_Mobile : MonoBehaviour {

	[SerializeField]
	private float constraints;
	
	[SerializeField]
	private float speed;
	
	// Update is called once per frame
	void Update () {
		int width = Screen.width;

		// Integer half of the screen, e.g. 1080 gives 540, so a touch at x 300 moves positive.
		width /= 2;

		foreach (Touch t in Input.touches)
		{
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
			{
				if (t.position.x < width)
				{
					transform.Translate(new Vector3(speed * Time.deltaTime, 0, 0));
				}
				else
				{
					transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
				}
				transform.position = new Vector3(Mathf.Clamp(transform.position.x, -constraints, constraints), transform.position.y, transform.position.z);

				// Stops after the first live touch so several fingers never add extra movement.
				return;
			}
		}
	}
}
