/*
 * Exit quits the running application; in the editor Application.Quit has no effect.
 */
using UnityEngine;

public class Exit_Button : MonoBehaviour {

    public void Exit ()
    {
        Application.Quit();
    }
}
