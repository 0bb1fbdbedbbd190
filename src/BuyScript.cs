/*
 * Store tile: a click on its collider calls the Purchaser method for the first flag set, in the
 * order fifty, hundred, hundredFifty, threeHundred, then plays the click sound. Update copies
 * TotalStars into the optional TextMesh every frame. In debug builds, holding A adds a star per
 * frame and holding D resets stars to zero.
 */
using UnityEngine;

public class BuyScript : MonoBehaviour {

    public bool fifty, hundred, hundredFifty, threeHundred;
    public TextMesh totalStars;
    private AudioSource aS;

    void Start()
    {
        // The click sound comes from an AudioSource on this object or a parent.
        aS = GetComponentInParent<AudioSource>();
    }

    void OnMouseDown()
    {
        if (fifty)
        {
            GetComponentInParent<Purchaser>().buy50stars();
        }
        else if (hundred)
        {
            GetComponentInParent<Purchaser>().buy100stars();
        }
        else if (hundredFifty)
        {
            GetComponentInParent<Purchaser>().buy150stars();
        }
        else if (threeHundred)
        {
            GetComponentInParent<Purchaser>().buy300stars();
        }
        aS.Play();
    }
    private void Update()
    {
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.A))
        {
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 1);
        }
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.D))
        {
            PlayerPrefs.SetInt("TotalStars", 0);
        }
        if(totalStars!=null)
        {
            totalStars.text = PlayerPrefs.GetInt("TotalStars").ToString();
        }
    }
}
