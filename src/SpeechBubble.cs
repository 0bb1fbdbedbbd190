/*
 * Shows the speech bubble after 20 to 29 seconds without mouse input. A click or a held button
 * hides it again and restarts the wait.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{

    public GameObject speechBubble;

    float timer;

    bool input;

    // Use this for initialization
    void Start()
    {
        speechBubble.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
        {
            input = true;
        }
        else
        {
            input = false;
        }

        if (!input)
        {
            timer += Time.deltaTime;
            // The integer Range excludes 30 and is re-rolled every frame, so the threshold changes
            // from frame to frame.
            if (timer >= Random.Range(20, 30))
            {
                speechBubble.SetActive(true);            
                timer = 0;
            }
        }
        else
        {
            timer = 0;
            speechBubble.SetActive(false);
        }
    }
}
