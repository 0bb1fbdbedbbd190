/*
 * Drives the boy character's Animator from four mode flags. Start fires one trigger, and the flags
 * are checked in the order loading, win, quit, pause; with none set it fires a random start
 * animation. In that default mode, Update counts time spent in the Idle state and fires a random
 * idle trigger every 5 or 6 seconds. Quit mode fires Quit again while Escape is held, and pause
 * mode keeps pushing the Animator back into its pause states.
 */
using UnityEngine;


public class BoyAnimation : MonoBehaviour {

    Animator anim;
    Animation animation;
    float timer = 0;
    /// <summary>
    /// Seconds the Animator must stay in Idle before the next random idle trigger; set only in the
    /// default mode.
    /// </summary>
    float threshold;
    public bool quit;
    public bool loading;
    public bool pause;
    public bool win;
    string[] startAnimation = { "Idle", "DownToUp", "LookDown" };
    string[] idles = { "Idle", "LookDown" };
    string[] winHappy = { "Happy1", "Happy2", "Happy3", "Happy4" };
    string[] pauses = { "Pause", "PauseIdle" };
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();

        if (loading)
        {
            anim.SetTrigger("Loading");
        }else if(win)
        {
            anim.SetTrigger(winHappy[Random.Range(0, winHappy.Length)]);
        }else if(quit)
        {
            anim.SetTrigger("Quit");
        }else if(pause)
        {
            anim.SetTrigger(pauses[Random.Range(0,pauses.Length)]);
        }
        else{
            anim.SetTrigger(startAnimation[Random.Range(0, startAnimation.Length)]);
            // The int overload of Random.Range excludes the maximum, so the threshold is 5 or 6.
            threshold = Random.Range(5, 7);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(!quit && !loading && !pause&&!win)
        {
            // The timer only advances while in Idle, so time spent playing other clips doesn't
            // count toward the threshold.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                timer += Time.deltaTime;
                if (timer >= threshold)
                {
                    anim.SetTrigger(idles[Random.Range(0, idles.Length)]);
                    threshold = Random.Range(5, 7);
                    timer = 0;
                }
            }
        }
        

        if(Input.GetKey(KeyCode.Escape))
        {
            if (quit)
            {
                anim.SetTrigger("Quit");
            }
        }

        if (pause)
        {
            // If the Animator is in neither Pause nor PauseIdle, Pause is fired again, so pause
            // mode always returns to those two states.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Pause"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PauseIdle"))
                {
                    anim.SetTrigger("Pause");
                }
            }
        }
        
        
	}
}
