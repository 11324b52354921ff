/*
 * Builds an endless track from 20-unit zones: the start zones are instantiated and then numZones
 * pooled copies picked at random, laid out along Z. Each call to CheckZonePerfect updates the
 * score multiplier from the coins left in zone_list[1], then recycles zone_list[0]. A fresh pooled
 * zone is added at the end, and the player and every zone are shifted back 20 units so play stays
 * near the origin. Zone_Pool must be built before GetFreeZone is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class Zone_Manager : MonoBehaviour {

	private static Zone_Manager _instance;
	public static Zone_Manager instance
	{
		get 
		{
			if (_instance == null)
				_instance = FindObjectOfType<Zone_Manager>();
			return _instance;
		}
	}

	/// <summary>
	/// Read by coins, the forward mover and the escape handler to tell real play from other states.
	/// </summary>
	public bool playing;

	public List<GameObject> start_zones;

	public List<GameObject> preset_zones;
				
	public List<GameObject> zone_list;

	/// <summary>
	/// Used both as the number of zones ahead and as the number of pooled copies per preset.
	/// </summary>
	public int numZones;

    List<List<GameObject>> Zone_Pool;

	void Start ()
	{
		foreach (GameObject go in start_zones)
		{
			GameObject temp = Instantiate(go);

            zone_list.Add(temp);
		}

        // Runs after the start zones are added but before any GetFreeZone call, which indexes
        // Zone_Pool.
        InitializePool();

		for (int i = 0; i < numZones; i++)
		{
			GameObject temp = GetFreeZone(UnityEngine.Random.Range(0, preset_zones.Count));

			zone_list.Add(temp);
		}
		
		for (int i = 0; i < zone_list.Count; i++)
		{
			// Zone i goes to z = 20·i, e.g. 2 start zones and 5 random ones span z 0 to 120.
			zone_list[i].transform.position = new Vector3(0, -0.5f, (20 * i));
		}
	}

	//when the player passes, plus score

	public void CheckZonePerfect (int index)
	{
		if (playing)
		{
			// Inspects zone_list[1] whatever index is passed; index only matters for the -1 check.
			GameObject zone = zone_list[1];
			
			if (!zone.name.Contains("Zone0"))
			{
				for (int i = 0; i < zone.transform.childCount; i++)
				{
					if (zone.transform.GetChild(i).name.Contains("Coin"))
                    {
                        // Any coin child still active means a coin was missed: the multiplier
                        // resets to 1 and the zone recycles at once.
                        if (zone.transform.GetChild(i).gameObject.activeSelf)
                        {
                            Score_Manager.instance.m_score_multiplier = 1;
                            UI_Manager.instance.UI_SetMultiplier(1);
                            UpdateZones();
                            return;
                        }
                    }
				}
				
				// With every coin taken, the multiplier rises by one unless index is -1, and
				// highestMultiplier follows it.
				if (index != -1)
				{
					Score_Manager.instance.m_score_multiplier++;

					if (Score_Manager.instance.m_score_multiplier > Score_Manager.instance.highestMultiplier)
					{
						Score_Manager.instance.highestMultiplier = Score_Manager.instance.m_score_multiplier;
					}
					UI_Manager.instance.UI_SetMultiplier(Score_Manager.instance.m_score_multiplier);
				}
			}
		}
		
        // Reached when nothing was missed, including when not playing or for Zone0-named zones.
        UpdateZones();
	}

    //deactivate removed zone and load in another of a random type
	void UpdateZones ()
    {
        GameObject get_rid_of = zone_list[0];

        // The oldest zone is deactivated, which returns it to the pool as free.
        get_rid_of.SetActive(false);

        zone_list.RemoveAt(0);

        GameObject spawn = GetFreeZone(UnityEngine.Random.Range(0, preset_zones.Count));
        
        zone_list.Add(spawn);

        // The new zone is placed on the previous last zone and moved 20 units further.
        spawn.transform.position = zone_list[zone_list.Count - 2].transform.position;
        spawn.transform.Translate(new Vector3(0,0,20));

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        // The player and all zones move back 20 units together, so the player keeps the same place
        // relative to the track.
        player.transform.Translate(-player.transform.forward * 20);

        foreach (GameObject zone in zone_list)
        {
            zone.transform.Translate(new Vector3(0, 0, -20));
        }
        
    }

    void InitializePool ()
    {
        Zone_Pool = new List<List<GameObject>>();
        //initialize pool with preset zones
        for (int i = 0; i < preset_zones.Count; i++)
        {
            List<GameObject> temp = new List<GameObject>();
            for (int c = 0; c < numZones; c++)
            {
                GameObject to_pool = Instantiate(preset_zones[i]);

                // Each pooled copy merges its listed child meshes once, before being deactivated.
                CombineChildren cc = to_pool.GetComponentInChildren<CombineChildren>();

                if (cc != null)
                {
                    cc.Combine();
                }

                to_pool.SetActive(false);
                temp.Add(to_pool);
            }
            Zone_Pool.Add(temp);
        }
    }

    GameObject GetFreeZone(int zone_index)
    {
        // An out-of-range index is only logged; the indexing below still runs.
        if (zone_index >= Zone_Pool.Count || zone_index < 0 )
        {
            Debug.LogError("Zone index is not within range of possible zones.");
        }

        foreach(GameObject zone in Zone_Pool[zone_index])
        {
            if (!zone.activeSelf)
            {
                zone.SetActive(true);

                // Reactivates direct children, such as picked-up coins, so a reused zone starts
                // complete.
                for (int i = 0; i < zone.transform.childCount; i++)
                {
                    Transform child = zone.transform.GetChild(i);
                    child.gameObject.SetActive(true);
                }

                return zone;
            }
        }
        Debug.LogError("Not enough zones - tried spawning " + zone_index.ToString() +", but no free zone found in pool");
        // All copies of this preset are active; callers receive null.
        return null;
    }
}
