/*
 * Every frame, deactivates each active Reset_Level inside the managed zones, because GetFreeZone
 * reactivates zone children and a one-time pass would not hold.
 */
using UnityEngine;

public class Menu_Pacify : MonoBehaviour {


    void Update ()
    {
        foreach (GameObject zone in Zone_Manager.instance.zone_list)
        {
            Reset_Level[] resetLevels = zone.GetComponentsInChildren<Reset_Level>();

            foreach(Reset_Level reset in resetLevels)
            {
                reset.gameObject.SetActive(false);
            }
        }
    }
}
