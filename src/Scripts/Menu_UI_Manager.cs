/*
 * Scene-local menu controller, found lazily like the other managers, that swaps which panel group
 * is active and writes the high score and statistics text. Panels switch only by SetActive calls,
 * so each Enter/Exit pair must turn on what the other turned off. The stats panel reads its
 * numbers from Score_Manager, which must already exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu_UI_Manager : MonoBehaviour 
{
	private static Menu_UI_Manager _instance;
	/// <summary>
	/// Looked up once with FindObjectOfType and cached; stays null, and callers such as Close_Game
	/// check for that, in scenes without this component.
	/// </summary>
	public static Menu_UI_Manager instance
	{
		get 
		{
			if (_instance == null)
				_instance = FindObjectOfType<Menu_UI_Manager>();
			return _instance;
		}
	}

	public Text highscoretext;

	public GameObject NormalMenuObjects;
	public GameObject OptionsMenuObjects;
    public GameObject StatsMenuObjects;
    public GameObject CreditsMenuObjects;
    public GameObject YesNoMenu;

    [SerializeField]
    private Text StatText;

    /// <summary>
    /// Rebuilds the label from empty, e.g. score 1500 with new_highest true gives "NEW HIGHEST
    /// SCORE: 1500".
    /// </summary>
    public void SetHighScoreUI (ulong score, bool new_highest) 
	{
		highscoretext.text = string.Empty;

		if (new_highest)
		{
			highscoretext.text += "NEW HIGHEST SCORE: ";
		}
		else
		{
			highscoretext.text += "HIGH SCORE: ";
		}
		
		highscoretext.text += score.ToString();
	}

	public void EnterOptionMenu()
	{
		NormalMenuObjects.SetActive(false);
		OptionsMenuObjects.SetActive(true);
	}

	public void ExitOptionMenu()
	{
		OptionsMenuObjects.SetActive(false);
		NormalMenuObjects.SetActive(true);
	}

    public void EnterStatsMenu()
    {
        // Averages are recomputed first so the text written next shows current totals divided by
        // the run count.
        Score_Manager.instance.CalculateAverages();
        SetStatsText();
        NormalMenuObjects.SetActive(false);
        StatsMenuObjects.SetActive(true);
    }

    public void ExitStatsMenu()
    {
        NormalMenuObjects.SetActive(true);
        StatsMenuObjects.SetActive(false);
    }

    /// <summary>
    /// Credits open from the options panel, so they replace it rather than the main menu.
    /// </summary>
    public void EnterCredits ()
    {
        CreditsMenuObjects.SetActive(true);
        OptionsMenuObjects.SetActive(false);
    }

    public void ExitCredits()
    {
        CreditsMenuObjects.SetActive(false);
        OptionsMenuObjects.SetActive(true);
    }

    /// <summary>
    /// Hides every other panel so only the confirmation panel remains.
    /// </summary>
    public void EnterYesNo ()
    {
        YesNoMenu.SetActive(true);
        OptionsMenuObjects.SetActive(false);
        NormalMenuObjects.SetActive(false);
        StatsMenuObjects.SetActive(false);
        CreditsMenuObjects.SetActive(false);
    }

    /// <summary>
    /// Only brings the main panel back; the confirmation panel is not hidden here.
    /// </summary>
    public void ExitYesNo()
    {
        NormalMenuObjects.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the whole text each time, one line per statistic.
    /// </summary>
    private void SetStatsText()
    {
        StatText.text = "STATS \n";

        StatText.text += "Number Of Runs: " + Score_Manager.instance.numberOfRuns.ToString()+ "\n";
        StatText.text += "Total Score: " + Score_Manager.instance.totalScore.ToString()+ "\n";
        StatText.text += "High Score: " + Score_Manager.instance.m_high_score.ToString() + "\n";
        // Float stats are cast to ulong, which drops the fraction, e.g. an average of 152.7 shows
        // as 152.
        StatText.text += "Average Score: " + ((ulong)Score_Manager.instance.averageScore).ToString() + "\n";

        StatText.text += "Total Distance Run: " + ((ulong)Score_Manager.instance.totalDistance).ToString() + "\n";
        StatText.text += "Longest Distance Run: " + ((ulong)Score_Manager.instance.longestDistance).ToString() + "\n";
        StatText.text += "Average Distance Run: " + ((ulong)Score_Manager.instance.averageDistance).ToString() + "\n";

        StatText.text += "Total Coins Collected: " + Score_Manager.instance.totalCoins.ToString() + "\n";
        StatText.text += "Most Coins Collected: " + Score_Manager.instance.mostCoins.ToString() + "\n";
        StatText.text += "Average Coins Collected: " + ((ulong)Score_Manager.instance.averageCoins).ToString() + "\n";

        StatText.text += "Highest Score Multiplier: " + Score_Manager.instance.highestMultiplier.ToString() + "\n";
    }
}
