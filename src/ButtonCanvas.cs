/*
 * Runs the in-level HUD. Start shows a tutorial panel on scenes "1", "3" and "4" and freezes time
 * until CloseHelp runs. Update counts the star timer up and drains its bar over 60 seconds. It
 * also runs the win sequence that GameManager starts by setting win. It keeps the power-up,
 * spin-store and loot-box buttons in step with values in PlayerPrefs. NextLevel, Restart,
 * LevelSelection, SpinStore and HintOn only set a flag and restore time scale. FadingOut, polled
 * every frame, then fades to black and loads the scene. Tickets, power-ups, volume, ad counters
 * and stars progress all persist in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class ButtonCanvas : MonoBehaviour {
    public bool win;
    public Image timerBar;
    public Text timeText;
    public float timeCounterForStars;
    public GameObject pausePanel;
    public GameObject winPanel;
    public GameObject helpPanel;
    public GameObject helpPanel2;
    public GameObject helpPanel3;
    public GameObject plane;
    public Text[] levelNumber;
    public Button spinStoreButton;
    public bool TimerForStars = true;

    public Button planePowerUpButton;
    public Button muteButton;
    public Color panelsColorToBe;
    public GameObject spinStoreTicketNo;
    public Text spinStoreTicketNoText;
    public Image[] blackPanels;

    bool pause;
    Fading fading;
    float timer;
    bool nextLevel;
    bool restart;
    bool levelSelection;
    bool spinStore;
    public GameObject lootBoxPanel;
    public LootBox lootBoxScript;
    int ticketsForWheel;
    float winTimer;
    public GameObject pauseButton;
    public GameObject restartButton;
    public Text totalStarsDisplay;
    public Sprite muted;
    public Sprite unMuted;

    public GameObject store;
    public Button storeButton;
    public GameObject blockingLayer;

    bool planeCalled;

    /// <summary>
    /// Star steps that earn a wheel ticket and a loot box; CheckingStarsForExtras compares the star
    /// sum against these plus the amounts already paid out.
    /// </summary>
    int starsForTicket = 15;
    int starsForLoot = 12;
    /// <summary>
    /// Ad frequency counters: the stored counter must equal these values before an ad shows and the
    /// counter resets.
    /// </summary>
    int adOnRetry = 3;
    int adOnNext = 2;

    public GameObject hint;

    AudioSource aS;
    public AudioClip onClick;

    private void OnEnable()
    {
        // Sends one analytics event named "Level" plus the scene name each time this component is
        // enabled.
        Analytics.CustomEvent("Level" + SceneManager.GetActiveScene().name);
    }

    // Use this for initialization
    void Start () {
        aS = GetComponent<AudioSource>();
        if (SceneManager.GetActiveScene().name == "1")
        {
            helpPanel.SetActive(true);
            // Time scale 0 freezes gameplay behind the help panel; CloseHelp sets it back to 1.
            Time.timeScale = 0;
        }
        else if (SceneManager.GetActiveScene().name == "3")
        {
            // Scene "3" grants the starting plane power-ups, once per install (see
            // PowerUpInitialNumber).
            PowerUpInitialNumber();
            helpPanel2.SetActive(true);
            Time.timeScale = 0;
        }
        else if (SceneManager.GetActiveScene().name == "4")
        {
            helpPanel3.SetActive(true);
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }

        timerBar.fillAmount = 1;

        Canvas cv = GetComponent<Canvas>();
        // The scene must contain an object tagged GUICamera, or GetComponent is called on null and
        // Start stops here.
        Camera cvCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
        cv.worldCamera = cvCamera;

        for (int i = 0; i <= levelNumber.Length - 1; i++)
        {
            levelNumber[i].text = SceneManager.GetActiveScene().name;
        }
        pausePanel.SetActive(false);
        winPanel.SetActive(false);
        fading = GameObject.FindGameObjectWithTag("GameController").GetComponent<Fading>();
        // This must run before the panel is deactivated, because GetComponentInChildren without
        // includeInactive skips inactive objects.
        lootBoxScript = lootBoxPanel.GetComponentInChildren<LootBox>();
        lootBoxPanel.SetActive(false);

        totalStarsDisplay.text = PlayerPrefs.GetInt("TotalStars").ToString();

        VolumeCheck();
        
        // Volume 0 means sound on and 1 means muted; any other stored value leaves the sprite set
        // in the scene.
        if(PlayerPrefs.GetInt("Volume")==0)
        {
            muteButton.image.sprite = unMuted;
        }else if(PlayerPrefs.GetInt("Volume") == 1)
        {
            muteButton.image.sprite = muted;
        }

        CheckHint();
    }
	
	// Update is called once per frame
	void Update () {
		// Win sequence: win is set by GameManager, and ShowWinPanel clears it, so this block
		// finishes once per win.
		if(win)
        {
            pauseButton.GetComponent<Button>().interactable = false;
            if(pausePanel.activeSelf)
            {
                pausePanel.SetActive(false);
                // The pause panel leaves time scale at 0, and winTimer uses Time.deltaTime, so
                // without this the win panel would never appear.
                Time.timeScale = 1;
            }
            winTimer += Time.deltaTime;
            if(winTimer>=1.5f)
            {
                ShowWinPanel();
                GameObject.FindGameObjectWithTag("Boy").SetActive(false);
                // Stopping the star timer also ends CollectibleManager's star saving, which only
                // runs while win and TimerForStars are both true.
                TimerForStars = false;
                winTimer = 0;
            }
        }

        if(TimerForStars && !win)
        {
            timeCounterForStars += Time.deltaTime;
            // The bar loses 1/60 per second. For example, after 30 seconds fillAmount is 0.5, and
            // past 60 seconds it is forced to 0.
            timerBar.fillAmount -= Time.deltaTime / 60;
            if (timeCounterForStars > 60)
            {
                timerBar.fillAmount = 0;
            }
            // Shows whole seconds; 12.6 seconds reads "TIME: 13".
            timeText.text = "TIME: " + Mathf.RoundToInt(timeCounterForStars).ToString();
        }

        // After the plane has been called once, planeCalled keeps the button off until the scene
        // reloads, even if power-ups remain.
        if (PlayerPrefs.GetInt("PlanePowerUp") > 0 && !planeCalled)
        {
            planePowerUpButton.interactable = true;
            planePowerUpButton.GetComponent<Animator>().SetBool("Focus",true);
        }
        else
        {
            planePowerUpButton.interactable = false;
            planePowerUpButton.GetComponent<Animator>().SetBool("Focus", false);
        }

        planePowerUpButton.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("PlanePowerUp").ToString();

        // Debug builds only: holding Z adds one power-up per frame, and holding A wipes every
        // PlayerPrefs key.
        if(Debug.isDebugBuild && Input.GetKey(KeyCode.Z))
        {
            PlayerPrefs.SetInt("PlanePowerUp", PlayerPrefs.GetInt("PlanePowerUp") + 1);
        }

        if(Debug.isDebugBuild && Input.GetKey(KeyCode.A))
        {
            PlayerPrefs.DeleteAll();
        }

        CheckSpinStoreButton();

        CheckingStarsForExtras();

        FadingOut();

        VolumeCheck();
    }

    void CheckSpinStoreButton()
    {
        if (PlayerPrefs.GetInt("Tickets") > 0)
        {
            spinStoreButton.interactable = true;
            spinStoreTicketNo.SetActive(true);
            spinStoreTicketNoText.text = PlayerPrefs.GetInt("Tickets").ToString();
        }
        else
        {
            spinStoreButton.interactable = false;
            spinStoreTicketNo.SetActive(false);
        }

        // The button's Focus animation mirrors its interactable state set just above.
        if (spinStoreButton.interactable)
        {
            spinStoreButton.gameObject.GetComponent<Animator>().SetBool("Focus", true);
        }
        else
        {
            spinStoreButton.gameObject.GetComponent<Animator>().SetBool("Focus", false);
        }

    }

    /// <summary>
    /// Fades to black while any navigation flag is set and loads the target scene 0.8 scaled
    /// seconds later. This is why each handler restores time scale to 1 first. At time scale 0,
    /// Time.deltaTime is 0 and the load would never happen.
    /// </summary>
    void FadingOut()
    {
        if (nextLevel || restart || levelSelection|| spinStore)
        {
            fading.BeginFade(1);
            timer += Time.deltaTime;
            if (timer >= 0.8f)
            {
                if (nextLevel)
                {
                    // Loads the next scene in build order, so levels must be ordered consecutively
                    // in the build settings.
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                    nextLevel = false;
                }
                if (restart)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                    restart = false;
                }
                if (levelSelection)
                {
                    SceneManager.LoadScene("LevelSelection");
                    levelSelection = false;
                }
                if (spinStore)
                {
                    SceneManager.LoadScene("SpinWheel");
                    spinStore = false;
                }
                timer = 0f;
            }
        }
    }

    void ShowWinPanel()
    {
        // Clearing win stops the Update win block from repeating this call.
        win = false;
        winPanel.SetActive(true);
        GetComponent<CollectibleManager>().StarAnimation();
        // Marks the level complete under the key scene name + "Complete".
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Complete",1);
        storeButton.GetComponent<Animator>().SetBool("Focus", true);
    }

    public void CloseHelp()
    {
        Time.timeScale = 1;
        helpPanel.SetActive(false);
        helpPanel2.SetActive(false);
        helpPanel3.SetActive(false);
        aS.clip = onClick;
        aS.Play();

    }

    public void PlanePowerUp()
    {
        if(PlayerPrefs.GetInt("PlanePowerUp")>=1 && !planeCalled)
        {
            PlayerPrefs.SetInt("PlanePowerUp", PlayerPrefs.GetInt("PlanePowerUp") - 1);
            plane.SetActive(true);
            planePowerUpButton.GetComponent<Animator>().Play("New State");
            planeCalled = true;

        }
        aS.clip = onClick;
        aS.Play();
    }

    public void NextLevel()
    {
        Time.timeScale = 1;
        nextLevel = true;
        // The counter starts at 0. Presses one and two raise it to 1 and 2, and press three finds
        // 2, shows an ad and resets it. So an ad shows on every third NextLevel.
        if(PlayerPrefs.GetInt("AdOnNext")==adOnNext)
        {
            FindObjectOfType<Rewards>().ShowAd();
            PlayerPrefs.SetInt("AdOnNext", 0);

        }
        else
        {
            PlayerPrefs.SetInt("AdOnNext", PlayerPrefs.GetInt("AdOnNext") + 1);
        }
        aS.clip = onClick;
        aS.Play();
    }

    public void VideoToNextLevel()
    {
        // Shows an ad and sets VideoForPlane; unlike the other navigation handlers, it sets no
        // fade flag.
        FindObjectOfType<Rewards>().ShowAd();
        PlayerPrefs.SetInt("VideoForPlane", 1);
        aS.clip = onClick;
        aS.Play();
    }

    public void LevelSelection()
    {
        Time.timeScale = 1;
        levelSelection = true;
        // Stores the build index minus 3 as a float; at build index 5 it stores 2.
        PlayerPrefs.SetFloat("LevelView", SceneManager.GetActiveScene().buildIndex - 3);
        aS.clip = onClick;
        aS.Play();
    }

    public void Restart()
    {
        Time.timeScale = 1;
        restart = true;
        // Works like NextLevel with a threshold of 3, so every fourth Restart shows an ad.
        if (PlayerPrefs.GetInt("AdOnRetry") == adOnRetry)
        {
            FindObjectOfType<Rewards>().ShowAd();
            PlayerPrefs.SetInt("AdOnRetry", 0);
        }
        else
        {
            PlayerPrefs.SetInt("AdOnRetry", PlayerPrefs.GetInt("AdOnRetry") + 1);
        }

        aS.clip = onClick;
        aS.Play();
    }

    public void Pause()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        aS.clip = onClick;
        aS.Play();
    }

    public void Resume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        aS.clip = onClick;
        aS.Play();
    }

    public void SpinStore()
    {
        Time.timeScale = 1;
        spinStore = true;
        aS.clip = onClick;
        aS.Play();
    }

    public void OpenStore()
    {
        store.SetActive(true);
        blockingLayer.SetActive(true);
        aS.clip = onClick;
        aS.Play();
    }

    void CheckingStarsForExtras()
    {
        // Sums the star totals of themes 1 to 9; CollectibleManager adds to one of these keys
        // through themeNumberName.
        int totalStarsForExtras = PlayerPrefs.GetInt("TotalStarsTheme1") + PlayerPrefs.GetInt("TotalStarsTheme2") + PlayerPrefs.GetInt("TotalStarsTheme3")
            + PlayerPrefs.GetInt("TotalStarsTheme4") + PlayerPrefs.GetInt("TotalStarsTheme5") + PlayerPrefs.GetInt("TotalStarsTheme6")
            + PlayerPrefs.GetInt("TotalStarsTheme7") + PlayerPrefs.GetInt("TotalStarsTheme8") + PlayerPrefs.GetInt("TotalStarsTheme9");
        // StarsForTicket records stars already paid out. For example, with a sum of 32 and 15
        // paid, 32 >= 30 grants one ticket and records 30. Only one ticket is granted per frame,
        // but Update calls this every frame, so a larger backlog is paid out over the following
        // frames.
        if (totalStarsForExtras >= starsForTicket + PlayerPrefs.GetInt("StarsForTicket"))
        {
            PlayerPrefs.SetInt("StarsForTicket", PlayerPrefs.GetInt("StarsForTicket") + starsForTicket);
            AddTickets(1);
        }

        // Same scheme with a step of 12 stars; it opens the loot box panel instead of granting a
        // ticket.
        if (totalStarsForExtras >= starsForLoot + PlayerPrefs.GetInt("StarsForLoot"))
        {
            lootBoxPanel.SetActive(true);
            PlayerPrefs.SetInt("StarsForLoot", PlayerPrefs.GetInt("StarsForLoot") + starsForLoot);
        }
    }


    /// <summary>
    /// Applies the stored Volume flag to the global listener. Update calls this every frame, so a
    /// change from Mute takes effect on the next frame.
    /// </summary>
    void VolumeCheck()
    {
        if (PlayerPrefs.GetInt("Volume") == 1)
        {
            AudioListener.volume = 0;
         }
        else if(PlayerPrefs.GetInt("Volume")==0)
        {
            AudioListener.volume = 1;
        }
    }

    public void LootBoxDone()
    {
        // The panel only closes once the LootBox script reports done; earlier clicks do nothing.
        if (lootBoxScript.done)
        {
            lootBoxPanel.SetActive(false);
            aS.clip = onClick;
            aS.Play();
        }
    }

    public void AddTickets(int value)
    {
        ticketsForWheel = PlayerPrefs.GetInt("Tickets");
        ticketsForWheel += value;
        PlayerPrefs.SetInt("Tickets", ticketsForWheel);
    }

    /// <summary>
    /// Loads the Store scene at once, without the fade and without restoring time scale.
    /// </summary>
    public void Store()
    {
        SceneManager.LoadScene("Store");
        aS.clip = onClick;
        aS.Play();
    }

    public void Mute(Image target)
    {
        // Toggles the stored flag and the sprite together; the actual volume follows through
        // VolumeCheck.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            target.sprite = muted;
            PlayerPrefs.SetInt("Volume", 1);
        }
        else if(PlayerPrefs.GetInt("Volume") == 1)
        {
            target.sprite = unMuted;
            PlayerPrefs.SetInt("Volume", 0);
        }
        aS.clip = onClick;
        aS.Play();
    }

    public void GameOverMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    void PowerUpInitialNumber()
    {
        // The InitialPowerUp flag makes this grant happen only once. A second visit to scene "3"
        // keeps the current power-up count.
        if(PlayerPrefs.GetInt("InitialPowerUp")==0)
        {
            PlayerPrefs.SetInt("PlanePowerUp", 2);
            PlayerPrefs.SetInt("InitialPowerUp", 1);
        }
    }

    /// <summary>
    /// Shows an ad, sets the Hint flag and restarts through FadingOut. After the reload, Start's
    /// CheckHint shows the hint and clears the flag. This restart bypasses the AdOnRetry counter.
    /// </summary>
    public void HintOn()
    {
        FindObjectOfType<Rewards>().ShowAd();
        PlayerPrefs.SetInt("Hint", 1);
        Time.timeScale = 1;
        restart = true;
        aS.clip = onClick;
        aS.Play();
    }

    public void CheckHint()
    {
        // Hint is consumed on read, so the hint appears only on the first load after HintOn.
        if(PlayerPrefs.GetInt("Hint")==1)
        {
            hint.SetActive(true);
            PlayerPrefs.SetInt("Hint", 0);
        }else
        {
            hint.SetActive(false);
        }
    }

}
