/*
 * Declares the level won once at most one object tagged Player remains, then spawns fireworks and
 * plays the firework clip three times. Start finds ButtonCanvas by object name and clears its win
 * flag. Update rescans the tag every frame. checkOnce latches the win, so it is never cleared
 * afterwards.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    public GameObject[] numberOfPlayer;
    ButtonCanvas buttonCanvas;
    float timer;
    bool checkOnce;
    public GameObject fireworks;
    bool fireSound;
    AudioSource aS;
    public AudioClip fireworkSound;
    int count =0;
    
	// Use this for initialization
	void Start () {
        numberOfPlayer = GameObject.FindGameObjectsWithTag("Player");
        buttonCanvas = GameObject.Find("ButtonCanvas").GetComponent<ButtonCanvas>();
        buttonCanvas.win = false;
        
        aS = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        numberOfPlayer = GameObject.FindGameObjectsWithTag("Player");

        if (checkOnce == false)
        {
            // Zero remaining players also counts as a win.
            if (numberOfPlayer.Length <= 1)
            {
                buttonCanvas.win = true;
                Instantiate(fireworks);
                fireSound = true;
                checkOnce = true;
            }
            else
            {
                // Until the win latches, win is forced back to false each frame.
                buttonCanvas.win = false;
            }
        }

        if (fireSound)
        {
            timer += Time.deltaTime;
            // The clip plays at about 1.1, 2.2 and 3.3 seconds after the win. On the third play,
            // count reaches 3 and playback stops.
            if (timer >= 1.1f)
            {
                count++;
                timer = 0;
                aS.clip = fireworkSound;
                aS.Play();
                if(count==3)
                {
                    fireSound = false;
                }
            }
        }
    }
}
