using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uses the saved star count for the level number to switch on that many images from the start of
/// the array.
/// </summary>
public class StarsLevelSelection : MonoBehaviour
{
    public Image[] stars;
    public int levelName;
    public Sprite starOn;

    // Use this for initialization
    void Start()
    {
        // The integer is turned into a key such as "4stars". A count of 3 needs at least three
        // images; values above 3 switch none on.
        if (PlayerPrefs.GetInt(levelName + "stars") == 3)
        {
            for (int i = 0; i < 3; i++)
            {
                stars[i].sprite = starOn;
            }
        }

        if (PlayerPrefs.GetInt(levelName + "stars") == 2)
        {
            for (int i = 0; i < 2; i++)
            {
                stars[i].sprite = starOn;
            }
        }

        if (PlayerPrefs.GetInt(levelName + "stars") == 1)
        {
            for (int i = 0; i < 1; i++)
            {
                stars[i].sprite = starOn;
            }
        }
    }
}
