/*
 * Runs the settings screen. The saved "Volume" value, where 0 means sound on and 1 means muted, is
 * applied every frame to the mute button sprite and the main camera's AudioListener. Because of
 * that, a toggle by Mute shows up on the next frame. Back starts a 0.8 second fade, after which
 * the main menu loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsCanvas : MonoBehaviour
{
    public Button volumeButton;
    public Sprite muted;
    public Sprite unmuted;

    bool back;
    Fading fading;
    float timer;

    // Use this for initialization
    void Start()
    {
        fading = GetComponent<Fading>();
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            volumeButton.image.sprite = unmuted;
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            volumeButton.image.sprite = muted;
            Camera.main.GetComponent<AudioListener>().enabled = false;
        }

        FadingOut();
    }

    public void Mute()
    {

        // Any value other than 0 or 1 is left unchanged, and the display keeps whatever sprite it
        // last had.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            PlayerPrefs.SetInt("Volume", 1);
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            PlayerPrefs.SetInt("Volume", 0);
        }

    }

    public void Back()
    {
        back = true;
    }

    void FadingOut()
    {
        if (back)
        {
            fading.BeginFade(1);
            timer += Time.deltaTime;
            // The flag and timer are reset after the load so the scene change is requested only
            // once.
            if (timer >= .8f)
            {
                SceneManager.LoadScene("MainMenu");
                back = false;
                timer = 0;
            }
        }
    }
}
