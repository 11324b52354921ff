using UnityEngine;

public class Camera_Follow : MonoBehaviour {

	public GameObject to_follow;

    public Vector3 offset;

	// Use this for initialization
	void Start () 
	{
        // The offset is captured once at start, so the camera keeps its initial position relative
        // to the target.
        offset = to_follow.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		transform.position = to_follow.transform.position - offset;
	}
}
