using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// At start, shows the saved count under the configured key, out of 36, in the child Text.
/// </summary>
public class StarNumberThemeSelection : MonoBehaviour
{
    public Text totalStar;
    public string nameOfPlayerPrefs;
    // Use this for initialization
    void Start()
    {
        totalStar = GetComponentInChildren<Text>();

        totalStar.text = PlayerPrefs.GetInt(nameOfPlayerPrefs) + "/ 36";
    }
}
