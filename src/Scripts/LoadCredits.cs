/*
 * On start, copies the credits text asset into the UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadCredits : MonoBehaviour
{
    public Text text;
    public TextAsset Credits;

    private void Start()
    {
        text.text = Credits.ToString();
    }
}
