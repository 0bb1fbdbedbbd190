using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// At start, reads the saved "&lt;levelName&gt;stars" count and shows the matching 0 to 3 star
/// sprite. Any other value leaves the image unchanged.
/// </summary>
public class StarNumberLevelSelection : MonoBehaviour
{

    public Image starNumber;
    public string levelName;

    public Sprite noStar;
    public Sprite oneStar;
    public Sprite twoStar;
    public Sprite threeStar;

    // Use this for initialization
    void Start()
    {
        // This replaces any inspector value with the first Image found on this object or its
        // parents.
        starNumber = GetComponentInParent<Image>();

        int stars = PlayerPrefs.GetInt(levelName + "stars");
        if (stars == 0)
        {
            starNumber.sprite = noStar;
        }

        if (stars == 1)
        {
            starNumber.sprite = oneStar;
        }

        if (stars == 2)
        {
            starNumber.sprite = twoStar;
        }

        if(stars == 3)
        {
            starNumber.sprite = threeStar;
        }
    }
}
