/*
 * Yes, also triggered by Escape, quits when the target level is negative and otherwise unpauses
 * and loads it; No unpauses and hides this object.
 */
using UnityEngine;

public class YesNoButton : MonoBehaviour 
{
	public int LevelToGoToWhenYes;

	void Update ()
    {
        // Update runs only while this object is active, so Escape confirms only while the panel is
        // visible.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnYes();
        }
    }

	public void OnYes()
	{
		if(LevelToGoToWhenYes < 0)
		{
			Application.Quit();
		}
		else
		{
            Time.timeScale = 1;
			Application.LoadLevel(LevelToGoToWhenYes);
		}
	}

	public void OnNo()
	{
        Time.timeScale = 1;
		gameObject.SetActive(false);
	}
}
