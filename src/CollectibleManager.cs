/*
 * Turns the completion time from ButtonCanvas into a 0–3 star score, greys out star-bar icons as
 * time passes, and saves results to PlayerPrefs. Update calls StarsGained before TextUpdate each
 * frame, so saving always sees the current frame's score. StarAnimation plays animations,
 * particles and sounds for whatever starsCollected holds when it is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CollectibleManager : MonoBehaviour {
    public Text starText;
    public GameObject winPanel;
    public ButtonCanvas buttonCanvas;
    private int starsCollected;
    public Animator[] stars;
    public GameObject particles;
    public Image[] starsBar;
    public Sprite starOff;
    AudioSource aS;
    public AudioSource winaS;
    public AudioClip oneStarSound, twoStarSound, threeStarSound,noStarSound, onWin;

    /// <summary>
    /// PlayerPrefs key for this theme's star total, added to alongside the overall TotalStars key.
    /// </summary>
    public string themeNumberName = "TotalStarsTheme1";
    
	// Use this for initialization
	void Start () {
        // Replaces any inspector-assigned buttonCanvas with the component on this same object.
        buttonCanvas = GetComponent<ButtonCanvas>();
        aS = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        StarsGained();
        TextUpdate();
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.D))
        {
            // In debug builds, holding D wipes every saved PlayerPrefs key, including all star
            // records.
            PlayerPrefs.DeleteAll();
        }
    }


    void TextUpdate()
    {
        if (buttonCanvas.win && buttonCanvas.TimerForStars)
        {
            // A missing key reads as 0. Saving happens only when the new score matches or beats
            // the stored best, and only the improvement is added to the totals. Example: stored 1,
            // now 3 adds 2 to the theme and overall totals. On later frames the difference is 0,
            // so repeating this every frame does not inflate them.
            if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "stars") <= starsCollected)
            {
                int totalStarsForLevel = starsCollected - PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "stars");
                PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "stars", starsCollected);
                PlayerPrefs.SetInt(themeNumberName, PlayerPrefs.GetInt(themeNumberName) + totalStarsForLevel);
                PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + totalStarsForLevel);
            }
        }
        Debug.Log(PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "stars").ToString()+"- TotalLevelStars");

    }
   

    void StarsGained()
    {

        if (buttonCanvas.win && buttonCanvas.TimerForStars)
        {

            // Upper bounds are inclusive: a time of 20 gives 3 stars, 35 gives 2, 60 gives 1, and
            // 61 gives 0.
            if(buttonCanvas.timeCounterForStars<=20)
            {
                starsCollected = 3;
            }
            else if(buttonCanvas.timeCounterForStars>20 && buttonCanvas.timeCounterForStars<=40)
            {
                starsCollected = 2;
            }else if (buttonCanvas.timeCounterForStars > 40 && buttonCanvas.timeCounterForStars <= 60)
            {
                starsCollected = 1;
            }
            else if (buttonCanvas.timeCounterForStars > 60)
            {
                starsCollected = 0;
            }

        }

        // Runs whether or not the level is won, turning icons off from index 0 as time crosses 20,
        // 40 and 60. Nothing here turns them back on.
        if (buttonCanvas.timeCounterForStars > 20)
        {
            starsBar[0].sprite = starOff;
        }
        if (buttonCanvas.timeCounterForStars > 40)
        {
            starsBar[1].sprite = starOff;
        }
        if (buttonCanvas.timeCounterForStars > 60)
        {
            starsBar[2].sprite = starOff;
        }

    }

    /// <summary>
    /// One star animates the middle icon (index 1), two stars animate the outer icons (0 and 2),
    /// and three animate all. Each particle copy is destroyed after one second. Zero stars plays
    /// only the no-star clip, without the win sound.
    /// </summary>
    public void StarAnimation()
    {
        if (starsCollected == 1)
        {
            stars[1].SetTrigger("StarWin");
            GameObject winnedParticle = Instantiate(particles, stars[1].transform.position, Quaternion.identity);
            Destroy(winnedParticle, 1f);
            aS.clip = oneStarSound;
            aS.volume = 0.7f;
            aS.Play();
            winaS.clip = onWin;
            winaS.volume = 0.5f;
            winaS.Play();

        }
        else if (starsCollected == 2)
        {
            stars[0].SetTrigger("StarWin");
            GameObject winnedParticle = Instantiate(particles, stars[0].transform.position, Quaternion.identity);
            Destroy(winnedParticle, 1f);
            stars[2].SetTrigger("StarWin");
           GameObject winnedParticle2 = Instantiate(particles, stars[2].transform.position, Quaternion.identity);
            Destroy(winnedParticle2, 1f);
            aS.clip = twoStarSound;
            aS.volume = 0.7f;
            aS.Play();
            winaS.clip = onWin;
            winaS.volume = 0.5f;
            winaS.Play();

        }
        else if (starsCollected == 3)
        {
            stars[0].SetTrigger("StarWin");
            GameObject winnedParticle = Instantiate(particles, stars[0].transform.position, Quaternion.identity);
            Destroy(winnedParticle, 1f);
            stars[1].SetTrigger("StarWin");
            GameObject winnedParticle2 = Instantiate(particles, stars[1].transform.position, Quaternion.identity);
            Destroy(winnedParticle2, 1f);
            stars[2].SetTrigger("StarWin");
            GameObject winnedParticle3 = Instantiate(particles, stars[2].transform.position, Quaternion.identity);
            Destroy(winnedParticle3, 1f);
            aS.clip = threeStarSound;
            aS.volume = 0.7f;
            aS.Play();
            winaS.clip = onWin;
            winaS.volume = 0.5f;
            winaS.Play();

        }

        else if (starsCollected == 0)
        {
            aS.clip = noStarSound;
            aS.volume = 0.6f;
            aS.Play();


        }


    }

}
