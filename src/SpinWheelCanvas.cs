/*
 * Runs the wheel screen's buttons and read-outs. SpinTheWheel spends a ticket, arms Result, then
 * starts SpinWheel. The other buttons act only while SpinWheel reports a stop, so nothing can
 * navigate or open the store mid-spin. Star and ticket counts are read back from PlayerPrefs every
 * frame, so changes made by Result or BuyTicket show up on the next frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpinWheelCanvas : MonoBehaviour
{

    public GameObject spinWheel;
    public GameObject spinWheelParent;
    SpinWheel spinWheelScript;
    public Result resultScript;
    Animator boyAnim;


    public Text starText;
    public Text ticketText;

    Fading fading;
    bool levelSelection;
    bool store;
    float timer;
    int totalStars;
    public GameObject storePanel;

    AudioSource aS;
    public AudioClip onClick;
    public AudioClip starTransferSound;


    public GameObject blockingLayer;

    public Animator buyTicketAnim;
    public Button buyTicketButton;

    public GameObject helpPanel;


    // Use this for initialization
    void Start()
    {
        aS = GetComponent<AudioSource>();

        boyAnim = GameObject.FindGameObjectWithTag("Boy").GetComponent<Animator>();
        boyAnim.SetTrigger("SpinWheelLookDown");
        spinWheelScript = spinWheel.GetComponent<SpinWheel>();
        fading = GetComponent<Fading>();

        // Applies the saved mute setting here, because the settings screen only applies it while
        // that screen is open.
        if (PlayerPrefs.GetInt("Volume") == 1)
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
        }
        else if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }

        // The help panel opens automatically only on the first visit; the saved flag suppresses it
        // afterwards.
        if (PlayerPrefs.GetInt("SpinWheelHelp") == 0)
        {
            helpPanel.SetActive(true);
            PlayerPrefs.SetInt("SpinWheelHelp", 1);
        }
        else
        {
            helpPanel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (levelSelection)
        {
            fading.BeginFade(1);
            timer += Time.deltaTime;
            if (timer >= .8f)
            {
                // This repeated check is always true at this point.
                if (levelSelection)
                {
                    SceneManager.LoadScene("LevelSelection");
                    levelSelection = false;
                }

                timer = 0;
            }
        }

        starText.text = PlayerPrefs.GetInt("TotalStars").ToString();
        ticketText.text = PlayerPrefs.GetInt("Tickets").ToString();

        // The 3-star threshold matches the price charged in BuyTicket.
        if (PlayerPrefs.GetInt("TotalStars") >= 3)
        {
            buyTicketButton.interactable = true;
        }
        else
        {
            buyTicketButton.interactable = false;
        }

        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.A))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void BackSpinTheWheel()
    {
        if (spinWheelScript.stop)
        {
            levelSelection = true;
            aS.clip = onClick;
            aS.Play();
        }
    }

    public void SpinTheWheel()
    {
        // All three conditions must hold: not already spinning, stopped, and holding a ticket. A
        // count of 1 therefore drops to 0 and cannot be spent again.
        if (!spinWheelScript.startSpinning && spinWheelScript.stop && PlayerPrefs.GetInt("Tickets") != 0)
        {
            // Result is armed before the wheel starts so that the coming stop pays out exactly
            // once.
            resultScript.canShowResult = true;

            spinWheelScript.startSpinning = true;

            PlayerPrefs.SetInt("Tickets", PlayerPrefs.GetInt("Tickets") - 1);

            boyAnim.SetTrigger("SpinWheelLookDown");

            spinWheelScript.resultAnim = true;

            resultScript.noHit = true;
            resultScript.giftSounds = true;

            aS.clip = onClick;
            aS.Play();
        }
    }

    public void Store()
    {
        if (spinWheelScript.stop)
        {
            storePanel.SetActive(true);
            blockingLayer.SetActive(true);

            aS.clip = onClick;
            aS.Play();
        }
    }

    public void BuyTicket()
    {
        // Trades 3 stars for 1 ticket. For example, 7 stars and 2 tickets become 4 stars and 3
        // tickets.
        if (PlayerPrefs.GetInt("TotalStars") >= 3)
        {
            PlayerPrefs.SetInt("Tickets", PlayerPrefs.GetInt("Tickets") + 1);
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") - 3);

            buyTicketAnim.SetTrigger("ReduceStars");

            aS.clip = starTransferSound;
            aS.Play();
        }
    }

    public void CloseHelp()
    {
        helpPanel.SetActive(false);

        aS.clip = onClick;
        aS.Play();
    }
}
