/*
 * Shows the saved star total every frame. The back action fades the screen for 0.8 seconds and
 * then loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreCanvas : MonoBehaviour
{
    public Text numberOfStars;
    bool back;
    public Fading fading;
    float timer;

	void Start () {

        fading = GetComponent<Fading>();

	}
	
    public void BuyStars()
    {

    }

    public void BuyTicket()
    {


    }

    public void OnBack()
    {
        back = true;
    }

	// Update is called once per frame
	void Update () {

        FadingOut();

        numberOfStars.text = PlayerPrefs.GetInt("TotalStars").ToString();


        if (Debug.isDebugBuild && Input.GetMouseButtonDown(1))
        {
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 1);
        }
    }

    void FadingOut()
    {
        // The flag and timer reset after the load, so the scene is requested once.
        if (back)
        {
            fading.BeginFade(1);
            timer += Time.deltaTime;
            if(timer >= .8f)
            {
                SceneManager.LoadScene("MainMenu");
                back = false;
                timer = 0;
            }
        }
    }
}
