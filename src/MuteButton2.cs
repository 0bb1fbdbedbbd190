/*
 * Clicking the sprite switches the saved Volume value between 0 (sound on) and 1 (muted) and keeps
 * the sprite in step. A value other than 0 or 1 changes neither the sprite nor the setting, and
 * only the click sound plays.
 */
using UnityEngine;

public class MuteButton2 : MonoBehaviour
{
    public Sprite muted;
    public Sprite unMuted;
    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        if (PlayerPrefs.GetInt("Volume") == 0)
        {           
            sr.sprite = unMuted;
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            sr.sprite = muted;
        }
    }

    private void OnMouseDown()
    {
        GetComponentInParent<AudioSource>().Play();
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            sr.sprite = muted;
            PlayerPrefs.SetInt("Volume", 1);
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            sr.sprite = unMuted;
            PlayerPrefs.SetInt("Volume", 0);
        }
    }
}
