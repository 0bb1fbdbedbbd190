/*
 * Drives the level selection screen. On start it hides each theme object whose star threshold is
 * met and sets the camera's audio listener from the saved Volume value. The button handlers record
 * a pending scene change and play a click. Update then fades out and, after 0.8 seconds, loads
 * either the chosen level or the main menu. The star total label is refreshed from PlayerPrefs
 * every frame, and in debug builds three keys add stars, zero them or wipe all saved data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionCanvas : MonoBehaviour
{
    string levelNumberName;
    bool loadLevel, goBack;
    float timer;
    Fading fading;
    public Text totalStars;
    public GameObject theme2, theme3, theme4, theme5, theme6, theme7;
    AudioSource aS;
    public AudioClip onClick;

    // Start is called before the first frame update
    void Start()
    {
        CheckThemeUnlock();
        fading = GetComponent<Fading>();

        // Volume 1 means muted, so the listener is switched off. Any value other than 0 or 1
        // leaves it as it is.
        if (PlayerPrefs.GetInt("Volume") == 1)
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
        }
        else if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }

        aS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(loadLevel || goBack)
        {
            // BeginFade is called on every frame while a change is pending. loadLevel is checked
            // first, so it wins if both flags are set.
            fading.BeginFade(1);

            timer += Time.deltaTime;

            if(timer >= 0.8f)
            {
                if(loadLevel)
                {
                    SceneManager.LoadScene(levelNumberName);
                    loadLevel = false;
                    timer = 0;
                }
                else if(goBack)
                {
                    SceneManager.LoadScene("MainMenu");
                    goBack = false;
                    timer = 0;
                }
            }
        }

        totalStars.text = PlayerPrefs.GetInt("TotalStars").ToString();

        //For testing purpose only
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.A))
        {
            // Holding A adds one star per frame, not one per key press.
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 1);
        }
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.D))
        {
            PlayerPrefs.SetInt("TotalStars", 0);
        }
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.S))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void LoadLevel(string levelNumber)
    {           
        // The argument is used unchanged as the scene name given to SceneManager.LoadScene.
        levelNumberName = levelNumber;
        loadLevel = true;
        aS.clip = onClick;
        aS.Play();
    }

    public void MainMenu()
    {
        goBack = true;
        aS.clip = onClick;
        aS.Play();
    }

    /// <summary>
    /// Each theme unlocks at a cumulative star total of 30, 65, 95, 135, 165 or 200, and the unlock
    /// is saved, so it stays even if stars later fall. Example: 70 stars hides theme2 and theme3
    /// but not theme4.
    /// </summary>
    void CheckThemeUnlock()
    {
        if(PlayerPrefs.GetInt("TotalStars") >= 30 || PlayerPrefs.GetInt("Theme2Unlocked") == 1)
        {
            theme2.SetActive(false);
            PlayerPrefs.SetInt("Theme2Unlocked", 1);
        }

        if (PlayerPrefs.GetInt("TotalStars") >= 65 || PlayerPrefs.GetInt("Theme3Unlocked") == 1)
        {
            theme3.SetActive(false);
            PlayerPrefs.SetInt("Theme3Unlocked", 1);
        }

        if (PlayerPrefs.GetInt("TotalStars") >= 95 || PlayerPrefs.GetInt("Theme4Unlocked") == 1)
        {
            theme4.SetActive(false);
            PlayerPrefs.SetInt("Theme4Unlocked", 1);
        }

        if (PlayerPrefs.GetInt("TotalStars") >= 135 || PlayerPrefs.GetInt("Theme5Unlocked") == 1)
        {
            theme5.SetActive(false);
            PlayerPrefs.SetInt("Theme5Unlocked", 1);
        }

        if (PlayerPrefs.GetInt("TotalStars") >= 165 || PlayerPrefs.GetInt("Theme6Unlocked") == 1)
        {
            theme6.SetActive(false);
            PlayerPrefs.SetInt("Theme6Unlocked", 1);
        }

        if (PlayerPrefs.GetInt("TotalStars") >= 200 || PlayerPrefs.GetInt("Theme7Unlocked") == 1)
        {
            theme7.SetActive(false);
            PlayerPrefs.SetInt("Theme7Unlocked", 1);
        }
    }
}
