/*
 * Scene-local HUD, found lazily and cached, that writes the score as "SCORE: n" and the multiplier
 * as "xn" into two text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Manager : MonoBehaviour 
{
	private static UI_Manager _instance;
	public static UI_Manager instance
	{
		get 
		{
			if (_instance == null)
				_instance = FindObjectOfType<UI_Manager>();
			return _instance;
		}
	}

    [SerializeField]
	private Text UI_Score;

    [SerializeField]
    private Text UI_Multiplier;

    public void UI_SetScore (float score)
    {
        UI_Score.text = "SCORE: " + score.ToString();
    }

    public void UI_SetMultiplier (float mult)
    {
        UI_Multiplier.text = "x" + mult.ToString();
    }
}
