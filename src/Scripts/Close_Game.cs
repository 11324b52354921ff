/*
 * On Escape, shows the confirmation panel, freezes time only while a run is playing, and asks any
 * menu manager to hide its other panels.
 */
using UnityEngine;

public class Close_Game : MonoBehaviour 
{
	public GameObject YesNo;

	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(!YesNo.activeSelf)
			{
				YesNo.SetActive(true);
				if (Zone_Manager.instance.playing)
				{
					Time.timeScale = 0f;
				}
			}
			if(Menu_UI_Manager.instance != null)
			{
				Menu_UI_Manager.instance.EnterYesNo();
			}
		}
	}
}
