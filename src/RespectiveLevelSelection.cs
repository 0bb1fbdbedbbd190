/*
 * On start, restores the level list's vertical scroll position from the saved LevelView value,
 * using a scale factor that grows with the value, and clamps the result to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RespectiveLevelSelection : MonoBehaviour {

    private ScrollRect scrollRect;
    public float value;

	// Use this for initialization
	void Start () {
        scrollRect = GetComponentInParent<ScrollRect>();
        // Examples: 10 gives 0.10, 40 gives 0.48 and 80 gives 1.0.
        if (PlayerPrefs.GetFloat("LevelView") <= 12)
            scrollRect.verticalNormalizedPosition = PlayerPrefs.GetFloat("LevelView") * 0.01f;
        else if (PlayerPrefs.GetFloat("LevelView") > 12 && PlayerPrefs.GetFloat("LevelView") <= 60)
            scrollRect.verticalNormalizedPosition = PlayerPrefs.GetFloat("LevelView") * 0.012f;
        else if (PlayerPrefs.GetFloat("LevelView") > 60)
            scrollRect.verticalNormalizedPosition = PlayerPrefs.GetFloat("LevelView") * 0.0125f;

        if (scrollRect.verticalNormalizedPosition > 1)
            scrollRect.verticalNormalizedPosition = 1;
        // A stored value of exactly 1 also forces the position to 0.
        if (scrollRect.verticalNormalizedPosition < 0 || PlayerPrefs.GetFloat("LevelView") == 1)
            scrollRect.verticalNormalizedPosition = 0;
	}

}
