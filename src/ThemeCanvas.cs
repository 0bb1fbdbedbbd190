/*
 * Drives the theme selection screen. The selected index, loaded from saved prefs, decides where a
 * strip of theme panels slides to and which panel grows to full size. The left and right buttons
 * step the index within range, and Update eases position and scale toward it every frame. The spin
 * wheel, store and back buttons only set a flag; Update then fades out and loads the matching
 * scene 0.8 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ThemeCanvas : MonoBehaviour
{
    /// <summary>
    /// Theme panels in strip order; the entry at index number is the selected one.
    /// </summary>
    public Transform[] themes;
    public Button leftButton;
    public Button rightButton;
    public Transform themeParent;
    /// <summary>
    /// Strip position at Start, which is the anchor for index 0; each higher index sits one
    /// changeInValue further along.
    /// </summary>
    private Vector3 changedPos;
    public Vector3 changeInValue = new Vector3(639f, 0,0);
    public Vector3 changedScale = new Vector3(0.5f, 0.5f, 0.5f);
    public int numberOfThemes;
    public int number;
    public Text totalStars;

    private Fading fading;

    private bool spinStore;
    private bool store;
    private bool back;

    private float timer;

    private AudioSource aS;
    public AudioClip onClick;
    public AudioClip onSelect;
    public AudioClip onClickingLocked;
    public Sprite unlockedSprite;
    // Use this for initialization
    void Start()
    {
        CheckThemeUnlock();
        // A missing key returns 0, so the first theme is selected on a first run.
        number = PlayerPrefs.GetInt("ThemeSelectionNumber");
        totalStars.text = PlayerPrefs.GetInt("TotalStars").ToString();
        changedPos = themeParent.transform.position;
        fading = GetComponent<Fading>();
        // Volume 1 mutes by disabling the camera's AudioListener and 0 re-enables it; any other
        // value leaves the listener unchanged.
        if (PlayerPrefs.GetInt("Volume") == 1)
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
        }
        else if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        CheckPos();
        // Each panel closes 20% of the gap to its target scale per frame: full size for the
        // selected panel and changedScale for the rest.
        for (int i = 0; i <= themes.Length-1; i++)
        {
             if (i != number)
             {
                 themes[i].localScale = Vector3.Lerp(themes[i].localScale, changedScale, 0.2f);
             }
             else if (i == number)
             {
                 themes[i].localScale = Vector3.Lerp(themes[i].localScale, Vector3.one, 0.2f);
            }
         }

        // In a development build, holding A deletes every saved pref, including the star total and
        // the selected theme.
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.A))
        {
            PlayerPrefs.DeleteAll();
        }

        

        // Fades out while any scene flag is set, and loads the scene only after the timer passes
        // 0.8 s so the fade can play first.
        if (spinStore == true || store == true || back == true)
        {
            fading.BeginFade(1);
            timer += Time.deltaTime;
            if (timer >= 0.8f)
            {
                if (spinStore == true)
                {
                    SceneManager.LoadScene("SpinWheel");
                    spinStore = false;
                }
                if (store == true)
                {
                    SceneManager.LoadScene("Store");
                    store = false;
                }
                if (back == true)
                {
                    SceneManager.LoadScene("MainMenu");
                    back = false;
                }
                timer = 0f;
            }
        }

        // In a development build, the right mouse button adds 10 to the saved star total; the text
        // on screen was set in Start and is not refreshed here.
        if(Debug.isDebugBuild && Input.GetMouseButtonDown(1))
        {
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 10);
        }
    }

    //Load Scene
    public void ThemeSelection(string respectiveLevelSelection)
    {
        // Loads the scene whose name the calling button passes in.
        SceneManager.LoadScene(respectiveLevelSelection);
       
    }

    public void LeftButton()
    {
        // Stops at index 0.
        if (number != 0)
        {
            number -= 1;
            Debug.Log("Left");
        }
    }

    public void RightButton()
    {
        // Stops at numberOfThemes - 1, so with 8 themes the highest index is 7.
        if (number != numberOfThemes-1)
        {
            number += 1;
            Debug.Log("Right");
        }
    }

    /// <summary>
    /// Eases the strip toward changedPos minus number times changeInValue, moving 20% of the
    /// remaining way per frame. Example: number 2 with the default 639 on x targets 1278 to the
    /// left of the start. Only indexes 0 to 9 have a target; any other index leaves the strip where
    /// it is.
    /// </summary>
    void CheckPos()
    {
        if (number == 0)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos, 0.2f);
        }

        if (number == 1)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - changeInValue, 0.2f);
        }

        if (number == 2)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 2 * changeInValue, 0.2f);
        }

        if (number == 3)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 3 * changeInValue, 0.2f);
        }

        if (number == 4)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 4 * changeInValue, 0.2f);
        }

        if (number == 5)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 5 * changeInValue, 0.2f);
        }

        if (number == 6)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 6 * changeInValue, 0.2f);
        }

        if (number == 7)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 7 * changeInValue, 0.2f);
        }

        if (number == 8)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 8 * changeInValue, 0.2f);
        }

        if (number == 9)
        {
            themeParent.position = Vector3.Lerp(themeParent.position, changedPos - 9 * changeInValue, 0.2f);
        }


    }

    /// <summary>
    /// These handlers only raise a flag; the fade and scene load happen in Update.
    /// </summary>
    public void SpinStore()
    {
        spinStore = true;
    }

    public void Store()
    {
        store = true;
    }

    public void OnBack()
    {
        back = true;
    }

    void CheckThemeUnlock()
    {
        if (PlayerPrefs.GetInt("TotalStars") >= 30)
        {
            themes[1].GetComponent<Image>().sprite = unlockedSprite;
            themes[1].GetChild(0).GetComponent<Text>().enabled = true;
            themes[1].GetChild(1).GetComponentInChildren<Text>().enabled = true;
            themes[1].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("TotalStars") >= 65)
        {
            themes[2].GetComponent<Image>().sprite = unlockedSprite;
            themes[2].GetChild(0).GetComponent<Text>().enabled = true;
            themes[2].GetChild(1).GetComponentInChildren<Text>().enabled = true;
            themes[2].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("TotalStars") >= 95)
        {
            themes[3].GetComponent<Image>().sprite = unlockedSprite;
            themes[3].GetChild(0).GetComponent<Text>().enabled = true;
            themes[3].GetChild(1).GetComponentInChildren<Text>().enabled = true;
            themes[3].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("TotalStars") >= 135)
        {
            themes[4].GetComponent<Image>().sprite = unlockedSprite;
            themes[4].GetChild(0).GetComponent<Text>().enabled = true;
            themes[4].GetChild(1).GetComponentInChildren<Text>().enabled = true;
            themes[4].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("TotalStars") >= 165)
        {
            themes[5].GetComponent<Image>().sprite = unlockedSprite;
            themes[5].GetChild(0).GetComponent<Text>().enabled = true;
            themes[5].GetChild(1).GetComponentInChildren<Text>().enabled = true;
            themes[5].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("TotalStars") >= 200)
        {
            themes[6].GetComponent<Image>().sprite = unlockedSprite;
            themes[6].GetChild(0).GetComponent<Text>().enabled = true;
            themes[6].GetChild(1).GetComponentInChildren<Text>().enabled = true;
            themes[6].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("TotalStars") >= 240)
        {
            themes[7].GetComponent<Image>().sprite = unlockedSprite;
            themes[7].GetChild(0).GetComponent<Text>().enabled = true;
            themes[7].GetChild(1).GetComponentInChildren<Text>().enabled = true;
            themes[7].GetComponent<Button>().interactable = true;
        }

        for (int i = 1; i < themes.Length; i++)
        {
            themes[i].GetComponent<Button>().interactable = true;
        }
    }

}
