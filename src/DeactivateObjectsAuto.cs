/*
 * Hides its own object 5.5 seconds after the timer starts. With soundsNeeded set, it plays
 * boxOpenSound once after startAfter seconds. Timer and keepTrack are reset on hiding, so the next
 * activation runs the same sequence again.
 */
using UnityEngine;

public class DeactivateObjectsAuto : MonoBehaviour {

    float timer = 0;
    bool keepTrack = true;
    public float startAfter = 2.4f;
    public AudioClip boxOpenSound;
    public bool soundsNeeded;
    AudioSource aS;

    // Use this for initialization
    void Start () {
        aS = GetComponentInParent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.activeSelf)
        {
            timer += Time.deltaTime;
            if(timer>=5.5f)
            {
                gameObject.SetActive(false);
                timer = 0;
                keepTrack = true;
            }
            if (soundsNeeded)
            {
                if (timer >= startAfter && keepTrack)
                {
                    aS.clip = boxOpenSound;
                    aS.Play();
                    // keepTrack stops the sound from restarting on every later frame of the same
                    // activation.
                    keepTrack = false;
                }
            }
        }
	}
}
