/*
 * Deactivates its object once the assigned source stops, marking it free for SFX_Manager's pool.
 */
using UnityEngine;

public class SFX_Delete : MonoBehaviour {

    void Update ()
    {
        if(!my_audiosource.isPlaying)
        {
            gameObject.SetActive(false);
        }
    }

    public AudioSource my_audiosource;
}
