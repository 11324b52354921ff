using UnityEngine;
using System.IO;

public class Score_Manager : MonoBehaviour {

    private static Score_Manager _instance;
   
    //Singelton instance
	public static Score_Manager instance
	{
		get 
		{
            //if instance hasn't been instanced (directly assigned from the world), find it
			if (_instance == null)
				_instance = FindObjectOfType<Score_Manager>();
			return _instance;
		}
	}

    //score
    [SerializeField]
    private ulong m_score;
    public ulong m_score_multiplier;
    public ulong m_high_score;
    [SerializeField]
    private bool m_new_high_score;

    [SerializeField]
	private string FilePath;

    public ulong numberOfRuns;
    public ulong totalScore;
    public float averageScore;

    public float totalDistance;
    public float longestDistance;
    public float averageDistance;

    public ulong totalCoins;
    public ulong mostCoins;
    public float averageCoins;

    public ulong highestMultiplier;

    public ulong coins_this_run;

	// Use this for initialization
	void Start () 
	{
        //check to see if this is a second instance of the score manager
		if (_instance != null)
		{
            //if there is an instance existing, destory this one and use the other
			Destroy(gameObject);
		}
		else
		{
			_instance = this;

            //save path
            FilePath = Application.persistentDataPath + "/score.txt";
            
            //never destroy this object
			DontDestroyOnLoad(gameObject);

            // The run score is cleared before the saved stats are loaded.
            m_score = 0;
            LoadScoreFile();
            // On startup the stored high score is shown with the plain label.
            Menu_UI_Manager.instance.SetHighScoreUI(m_high_score, false);
		}
	}

    public void ResetScore ()
    {
        m_score = 0;
        // The multiplier resets to 1, not 0, because AddScore multiplies by it.
        m_score_multiplier = 1;
        UpdateScoreUI();
    }

    //when a level is loaded...
    void OnLevelWasLoaded (int level)
    {
        //if the instance is null or not this, log an error
        if (_instance != this)
        {
            Debug.LogError("A second instance of score manager exists when level loaded.");
            return;
        }
        //if score scene loaded
        if(level == 1)
        {
            ResetScore();
        }
        //otherwise
        else
        {
            RoundOver();
            Menu_UI_Manager.instance.SetHighScoreUI(m_high_score, m_new_high_score);
        }
    }

    // Adds a certain amount of score
    public void AddScore (ulong score)
    {
        // 100 points at multiplier 3 adds 300 to both the run score and the lifetime total.
        m_score += score * m_score_multiplier;
        totalScore += score * m_score_multiplier;
        UpdateScoreUI();
    }

    void UpdateScoreUI ()
    {
        UI_Manager.instance.UI_SetScore(m_score);
    }
	
    //saves high score
	public void RoundOver ()
    {
        if (coins_this_run > mostCoins)
        {
            mostCoins = coins_this_run;
        }

        // Cleared here so the next run counts its coins from zero.
        coins_this_run = 0;

		if (m_score > m_high_score)
		{
            m_high_score = m_score;
            // The flag holds until the next RoundOver and selects the "NEW HIGHEST" label.
            m_new_high_score = true;
        }
		else
		{
			m_new_high_score = false;
		}
		//saves to file
        SaveScoreFile();
    }

	//loads high score file as string, converts to ulong and places in m_high_score
    void LoadScoreFile ()
    {
        if (!File.Exists(FilePath))
        {
            SaveScoreFile();
        }
        else
        {
            // Expects eleven lines in exactly the order SaveScoreFile writes them.
            string[] values = File.ReadAllLines(FilePath);
            numberOfRuns = System.Convert.ToUInt64(values[0]);

            totalScore = System.Convert.ToUInt64(values[1]);

            m_high_score = System.Convert.ToUInt64(values[2]);

            // Floats are parsed with the current culture, matching the culture-default ToString
            // used when saving.
            averageScore = System.Convert.ToSingle(values[3]);

            totalDistance = System.Convert.ToSingle(values[4]);
           
            longestDistance = System.Convert.ToSingle(values[5]);

            averageDistance = System.Convert.ToSingle(values[6]);

            totalCoins = System.Convert.ToUInt64(values[7]);

            mostCoins = System.Convert.ToUInt64(values[8]);

            averageCoins = System.Convert.ToSingle(values[9]);

            highestMultiplier = System.Convert.ToUInt64(values[10]);
        }
    }

	//writes the high score as a string to high score file
    void SaveScoreFile ()
    {
        string[] valuesString = new string[11];
        valuesString[0] = numberOfRuns.ToString();
        valuesString[1] = totalScore.ToString();
        valuesString[2] = m_high_score.ToString();
        valuesString[3] = averageScore.ToString();
        valuesString[4] = totalDistance.ToString();
        valuesString[5] = longestDistance.ToString();
        valuesString[6] = averageDistance.ToString();
        valuesString[7] = totalCoins.ToString();
        valuesString[8] = mostCoins.ToString();
        valuesString[9] = averageCoins.ToString();
        valuesString[10] = highestMultiplier.ToString();

        File.WriteAllLines(FilePath, valuesString);
    }

    void OnApplicationQuit ()
    {
        SaveScoreFile();
    }

    public void CalculateAverages ()
    {
        // With no runs, every average is set to zero instead of dividing.
        if (numberOfRuns != 0)
        {
            // ulong by ulong divides as integers before the float store: 250 / 3 gives 83, not
            // 83.33.
            averageScore = totalScore / numberOfRuns;
            // The distance is a float, so this division keeps its fraction.
            averageDistance = totalDistance / numberOfRuns;
            averageCoins = totalCoins / numberOfRuns;
        }
        else
        {
            averageScore = 0f;
            averageCoins = 0f;
            averageDistance = 0f;
        }
    }
}
