/*
 * Tilts this child object while the parent PlayerController reports movement, then eases it back
 * to its starting rotation. The direction flags are checked in the order right, left, up, down, so
 * only the first one set takes effect. The tilt is applied every frame that a flag is set, so it
 * compounds by 25 degrees per frame for as long as the flag stays set.
 */
using UnityEngine;

public class RotationOnMovement : MonoBehaviour
{

    PlayerController playerController;
    bool horizontal;
    bool vertical;

    Quaternion initialRotation;


    float timer;
    public float normalSpeed = 5;

    // Use this for initialization
    void Start()
    {
        playerController = GetComponentInParent<PlayerController>();

        initialRotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (!playerController.backToNormal)
        {
            //basic code for tilting the player
            if (playerController.right || playerController.outRight)
            {
                transform.rotation = transform.rotation * Quaternion.Euler(0, -25, 0);
            }
            else if (playerController.left || playerController.outLeft)
            {
                transform.rotation = transform.rotation * Quaternion.Euler(0, 25, 0);
            }
            else if (playerController.up || playerController.outUp)
            {
                transform.rotation = transform.rotation * Quaternion.Euler(25, 0, 0);
            }
            else if (playerController.down || playerController.outDown)
            {
                transform.rotation = transform.rotation * Quaternion.Euler(-25, 0, 0);
            }
        }
        else
        {
            timer += Time.deltaTime;

            // The step is normalSpeed degrees per frame and is not scaled by deltaTime. At 60 fps,
            // 0.5 seconds of steps of 5 degrees can turn up to 150 degrees before the snap below.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, initialRotation, normalSpeed);


            if (timer >= .5f)
            {

                transform.rotation = initialRotation;
                // Clearing the controller's flag ends the easing and turns the tilt branch back
                // on.
                playerController.backToNormal = false;

                timer = 0;
            }

        }

        if (playerController.outside)
        {
            transform.rotation = initialRotation;
            // Leaving the area snaps the rotation back at once and consumes the controller's flag.
            playerController.outside = false;
        }
    }
}
