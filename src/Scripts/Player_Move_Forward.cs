/*
 * Moves the object forward every frame and, only during play, adds the distance to the lifetime
 * total and to this run's count, raising the longest-distance record when passed.
 */
using UnityEngine;

public class Player_Move_Forward : MonoBehaviour {

    public float speed;

	private float runDistance;

	void Start ()
	{

	}

    void Update()
    {
        // Movement runs even when not playing; only the statistics are gated.
        transform.Translate(transform.forward * speed * Time.deltaTime);
	
		if (Zone_Manager.instance.playing)
		{
			Score_Manager.instance.totalDistance += speed * Time.deltaTime;
			runDistance += speed * Time.deltaTime;

			if (runDistance > Score_Manager.instance.longestDistance)
			{
				Score_Manager.instance.longestDistance = runDistance;
			}
		}

    }
}
