/*
 * Locks or unlocks a level button on start. It becomes clickable, shows the unlocked sprite and
 * shows its label only if the previous level's saved "<name>Complete" value is above zero. A
 * missing key reads 0, so the button stays locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUnlock : MonoBehaviour
{
    public string previousLevelName;
    public Sprite lockedSprite, unLockedSprite;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt(previousLevelName + "Complete") > 0)
        {
            GetComponent<Button>().interactable = true;
            GetComponent<Image>().sprite = unLockedSprite;
            GetComponentInChildren<Text>().enabled = true;
        }
        else
        {
            GetComponent<Button>().interactable = false;
            GetComponent<Image>().sprite = lockedSprite;
            GetComponentInChildren<Text>().enabled = false;
        }
    }
}
