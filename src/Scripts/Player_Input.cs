/*
 * Moves the object sideways from the Horizontal input axis at speed units per second, then keeps
 * its world X between -constraints and constraints.
 */
using UnityEngine;

public class Player_Input : MonoBehaviour {


    [SerializeField]
    private float constraints;

    [SerializeField]
    private float speed;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.Translate(transform.right * Input.GetAxis("Horizontal") * speed * Time.deltaTime);

        // Clamping runs in the same Update as the move, e.g. with constraints 3 an x of 3.4
        // becomes 3 while y and z stay.
        if (transform.position.x > constraints)
        {
            transform.position = new Vector3(constraints, transform.position.y, transform.position.z);
        }
        else if (transform.position.x < -constraints)
        {
            transform.position = new Vector3(-constraints, transform.position.y, transform.position.z);
        }
    }
}
