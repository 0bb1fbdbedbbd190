/*
 * Spins the wheel in two phases once startSpinning is set. For spinTime seconds the speed and the
 * sound pitch rise; after that both fall until the speed drops below 50, and then the wheel stops.
 * The public stop flag is recomputed every frame from startSpinning, and Result and
 * SpinWheelCanvas read it.
 */
using UnityEngine;

public class SpinWheel : MonoBehaviour
{

    public float spinTime;
    public float speed;
    float timer;

    public bool startSpinning;

    public bool stop;

    Animator boyAnim;

    [HideInInspector]
    public bool resultAnim;

    AudioSource aS;
    public AudioClip spinSound;
    // Use this for initialization
    void Start()
    {
        // Rolled once at scene start, between 5 and the inspector value, so every spin in the
        // scene accelerates for the same time.
        spinTime = Random.Range(5, spinTime);
        boyAnim = GameObject.FindGameObjectWithTag("Boy").GetComponent<Animator>();

        aS = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {

        // This runs before the movement, so stop is true on the frame a spin ends and false on the
        // frame after one starts.
        CheckStop();


        if (startSpinning)
        {
            transform.Rotate(0, 0, speed * Time.deltaTime);

            if (!aS.isPlaying)
            {
                aS.clip = spinSound;
                aS.pitch = .2f;
                aS.Play(); 
            }

            timer += Time.deltaTime;

            if (timer >= spinTime)
            {
                if (speed < 50)
                {
                    speed = 0;
                    stop = true;
                    startSpinning = false;
                    // The timer resets only here, so the next spin starts a fresh acceleration
                    // phase.
                    timer = 0;

                    aS.Stop();
                }
                else
                {
                    // The random deceleration of 700 to 1000 per second is re-rolled every frame.
                    // ResultAnim fires the boy's trigger only on the first slowing frame, because
                    // it clears resultAnim.
                    speed -= Random.Range(700, 1000) * Time.deltaTime;
                    ResultAnim();

                    aS.pitch -= .5f * Time.deltaTime;
                }
            }
            else
            {
                speed += Random.Range(500, 1000) * Time.deltaTime;

                aS.pitch += .5f * Time.deltaTime;
            }
        }

    }

    void CheckStop()
    {
        if (startSpinning)
        {
            stop = false;
        }
        else
        {
            stop = true;
        }
    }

    void ResultAnim()
    {
        if (resultAnim)
        {
            boyAnim.SetTrigger("SpinWheelStop");
            resultAnim = false;
        }
    }
}
