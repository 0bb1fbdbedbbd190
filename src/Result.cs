/*
 * Shows and pays out the prize for the wheel segment this object overlaps once the wheel has
 * stopped. SpinWheelCanvas.SpinTheWheel arms it by setting canShowResult, noHit and giftSounds;
 * OnTriggerStay2D then reads the overlapping segment's name, updates the saved stars or tickets,
 * shows the matching label and sets one of the good, veryGood or bad flags. Update drives timed
 * follow-ups from the moment the wheel stops: a "nothing" fallback after 0.1 seconds, a prize
 * sound after 0.9 seconds and the boy's reaction after 5.5 seconds, which also clears the flag.
 */
using UnityEngine;

public class Result : MonoBehaviour
{

    /// <summary>
    /// Its stop flag gates both the timers in Update and the payout in OnTriggerStay2D.
    /// </summary>
    public SpinWheel spinWheel;
    Vector3 startPos;


    /// <summary>
    /// Cleared on the first payout, so one spin pays out only once even though the trigger keeps
    /// firing while the collider overlaps.
    /// </summary>
    public bool canShowResult;

    public GameObject oneStar;
    public GameObject fiveStars;
    public GameObject eightStars;
    public GameObject ticket;
    public GameObject nothing;
    public GameObject minus2;
    public GameObject minus5;


    float timer;
    float timer2;
    float timer3;

    
    Animator boyAnim;
    /// <summary>
    /// Set by the payout and read twice: at 0.9 seconds to choose the sound and at 5.5 seconds to
    /// choose the animation. Only the second read (or the next spin) clears the flag, so the order
    /// of those timers matters.
    /// </summary>
    bool good;
    bool veryGood;
    bool bad;
 
    /// <summary>
    /// Set true when a spin starts and cleared by any payout. If it is still true 0.1 seconds after
    /// the stop, no segment was hit and the "nothing" label is shown.
    /// </summary>
    public bool noHit;
    [HideInInspector]
    public bool giftSounds;

    AudioSource aS;
    public AudioClip goodSound;
    public AudioClip veryGoodSound;
    public AudioClip nothingSound;
    public AudioClip boyCool;
    public AudioClip boyAwesome;
    
    // Use this for initialization
    void Start()
    {
          aS = GetComponent<AudioSource>();
          boyAnim = GameObject.FindGameObjectWithTag("Boy").GetComponent<Animator>();


        // Resets the time scale to 1 so the deltaTime-driven timers here and in SpinWheel advance.
        Time.timeScale = 1;

        startPos = transform.position;
        oneStar.SetActive(false);
        fiveStars.SetActive(false);
        eightStars.SetActive(false);
        ticket.SetActive(false);
        nothing.SetActive(false);
        minus2.SetActive(false);
        minus5.SetActive(false);

    }

    void Update()
    {
        // Pins this object to its start position every frame, so only the wheel moves under it.
        transform.position = startPos;

        if (Debug.isDebugBuild && Input.GetKey(KeyCode.D))
        {
            PlayerPrefs.SetInt("Tickets", PlayerPrefs.GetInt("Tickets") + 1);
        }

        if (spinWheel.stop)
        {

            // Counts from zero at the moment of the stop, because the else branch zeroes all three
            // timers while the wheel spins.
            timer += Time.deltaTime;
            if (timer >= 5.5f)
            {
                Debug.Log("Timer++");

                if (good)
                {
                    boyAnim.SetTrigger("ThumbsUp");
                    good = false;
                    aS.clip = boyCool;
                    aS.Play();

                    Debug.Log("Thumb+");
                }
                else if (veryGood)
                {
                    boyAnim.SetTrigger("DoubleThumbsUp");
                    veryGood = false;
                    aS.clip = boyAwesome;
                    aS.Play();
                    Debug.Log("Thumb++");
                }
                else if (bad)
                {
                    bad = false;
                }

                timer = 0;
            }

            timer2 += Time.deltaTime;
            if (timer2 >= 0.1f && noHit)
            {
                Debug.Log("Not a thing");
                nothing.SetActive(true);
                noHit = false;

                timer2 = 0;
            }



            if (giftSounds)
            {
                timer3 += Time.deltaTime;
                // This runs only while giftSounds is set, so the prize sound plays once per spin.
                if (timer3 >= 0.9f)
                {
                    if (bad)
                    {
                        aS.clip = nothingSound;
                        aS.Play();
                    }
                    else if (good)
                    {
                        aS.clip = goodSound;
                        aS.Play();
                    }
                    else if (veryGood)
                    {
                        aS.clip = veryGoodSound;
                        aS.Play();
                    }

                    timer3 = 0;
                    giftSounds = false;
                }
            }

        }
        else
        {
            // Keeps every delay measured from the latest stop rather than from an earlier one.
            timer = 0;
            timer2 = 0;
            timer3 = 0;
            good = veryGood = bad = false;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (canShowResult)
        {
            if (spinWheel.stop)
            {
                noHit = false;


                Debug.Log(other.gameObject.name);

                canShowResult = false;

                

                // Segment colliders are identified by name: "1", "4" and "7" add 1, 5 and 8 stars,
                // "8" adds a ticket, "3" and "6" take 2 and 5 stars, and "2" and "5" give nothing.
                if (other.gameObject.name == "1")
                {
                    PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 1);
                    oneStar.SetActive(true);
                    good = true;

               


                }
                else if (other.gameObject.name == "2")
                {
                    nothing.SetActive(true);
                    bad = true;
                  


                }
                else if (other.gameObject.name == "3")
                {
                    PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") - 2);
                    minus2.SetActive(true);
                    bad = true;

                    
                }
                else if (other.gameObject.name == "4")
                {
                    PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 5);
                    fiveStars.SetActive(true);
                    good = true;

                

                }
                else if (other.gameObject.name == "5")
                {
                    
                    nothing.SetActive(true);
                    bad = true;

                    

                }
                else if (other.gameObject.name == "6")
                {
                    PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") - 5);
                    minus5.SetActive(true);
                    bad = true;


                }
                else if (other.gameObject.name == "7")
                {
                    PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 8);
                    eightStars.SetActive(true);
                    veryGood = true;


                }
                else if (other.gameObject.name == "8")
                {
                    PlayerPrefs.SetInt("Tickets", PlayerPrefs.GetInt("Tickets") + 1);
                    ticket.SetActive(true);
                    veryGood = true;


                }

                // The star total never stays negative. For example, 1 star and segment "3" gives
                // -1, which is reset to 0.
                if (PlayerPrefs.GetInt("TotalStars") < 0)
                {
                    PlayerPrefs.SetInt("TotalStars", 0);
                }
            }
        }
    }
}
