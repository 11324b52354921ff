/*
 * Counts a new run in the score stats, then loads the scene whose build index is GameLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Play_Game : MonoBehaviour {

    public int GameLevel;

    public void LoadGame ()
    {
        Score_Manager.instance.numberOfRuns++;
        Application.LoadLevel(GameLevel);
    }
}
