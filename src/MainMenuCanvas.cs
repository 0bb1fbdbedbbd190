/*
 * Runs the main menu. It applies the saved mute setting to the global listener volume on every
 * frame and opens the store and settings panels. On Escape it first shows a quit panel, then quits
 * on a second press. The play and spin buttons set flags that FadingOut turns into a fade and,
 * after 0.8 seconds, a scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuCanvas : MonoBehaviour
{
    Fading fading;
    bool play, spinStore;
    float timer;
    AudioSource aS;
    public AudioClip onClick;

    public GameObject settings, store, quitPanel, block;

    // Start is called before the first frame update
    void Start()
    {
        VolumeCheck();
        aS = GetComponent<AudioSource>();
        fading = GetComponent<Fading>();
    }

    // Update is called once per frame
    void Update()
    {
        VolumeCheck();
        FadingOut();

        // The quit check runs before the open check, so the press that opens the panel cannot also
        // quit in that frame.
        if (Input.GetKeyDown(KeyCode.Escape) && quitPanel.activeSelf)
        {
            GamePromoManager._GamePromoManager.ShowPromoAdvertisement();
            Application.Quit();
            Debug.Log("Quit");
        }

        if (Input.GetKeyDown(KeyCode.Escape) && !quitPanel.activeSelf)
        {
            quitPanel.SetActive(true);
            block.SetActive(true);
            aS.clip = onClick;
            aS.Play();
        }
    }

    void FadingOut()
    {
        if(play || spinStore)
        {
            fading.BeginFade(1);         

            timer += Time.deltaTime;

            // The timer counts only while a flag is set and is reset after loading.
            if (timer >= 0.8f)
            {
                if (play)
                {
                    SceneManager.LoadScene("LevelSelection");
                    play = false;
                }

                if (spinStore)
                {
                    SceneManager.LoadScene("SpinWheel");
                    spinStore = false;
                }

                timer = 0;
            }
        }
    }

    public void PlayMainMenu()
    {
        play = true;
        aS.clip = onClick;
        aS.Play();
    }

    public void Store()
    {
        store.SetActive(true);
        block.SetActive(true);
        aS.clip = onClick;
        aS.Play();
    }

    public void Settings()
    {
        settings.SetActive(true);
        block.SetActive(true);
        aS.clip = onClick;
        aS.Play();
    }

    public void SpinStore()
    {
        spinStore = true;
        aS.clip = onClick;
        aS.Play();
    }

    /// <summary>
    /// Volume 1 mutes all audio through AudioListener.volume, and 0 restores full volume. Any other
    /// value leaves it unchanged.
    /// </summary>
    void VolumeCheck()
    {
        if (PlayerPrefs.GetInt("Volume") == 1)
        {
            AudioListener.volume = 0f;
        }
        else if (PlayerPrefs.GetInt("Volume") == 0)
        {
            AudioListener.volume = 1f;
        }
    }
}
