/*
 * Each physics step while the player is not moving, decides which of the four directions the
 * player may move in and writes the results into PlayerController's freeRight, freeLeft, freeUp
 * and freeDown. A masked raycast pass first sets each flag from what lies ahead. A teleport pass
 * and a magnet pass then cast unmasked rays and can only clear flags, so they must run after the
 * first pass to override it. Horizontal rays reach 20 units and vertical ones 50.
 */
using UnityEngine;

public class ObjectPositionCheck : MonoBehaviour
{
    PlayerController playerController;
    public LayerMask playerLayerMask;
    bool nothingIsMoving, moving;
    float timer, timer2, timer3, timer4;

    // Start is called before the first frame update
    void Start()
    {
        playerController = GetComponent<PlayerController>();
        // These are value copies taken once at start, so later changes on PlayerController are not
        // seen through them. This matters for the nothingIsMoving test in CheckRaycasting.
        nothingIsMoving = playerController.nothingIsMoving;
        moving = playerController.moving;
    }

    void FixedUpdate()
    {       
        // Reads moving live from the controller rather than from the cached copy, so all checks
        // pause while the player moves.
        if(!playerController.moving)
        {
            CheckRaycasting();
            CheckRaycastingForTeleport();
            CheckRaycastingForMagnet();
        }    
    }

    /// <summary>
    /// For each direction: no hit means free. A hit closer than 0.7 while nothingIsMoving is set
    /// builds up time and blocks that side once 0.8 s has gathered. A Bounce, Teleport or Magnet
    /// tag means free. Otherwise a second ray is cast from the hit object's position in the same
    /// direction with the same mask and range: any hit there blocks the side, and no hit frees it.
    /// </summary>
    void CheckRaycasting()
    {
        RaycastHit2D rightHit = Physics2D.Raycast(transform.position, Vector3.right, 20f, playerLayerMask);
        if(rightHit.collider != null)
        {            
            if ((rightHit.distance < 0.7f) && nothingIsMoving)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with a 0.02 s step
                // the side blocks after about 40 qualifying steps. The timer is not reset when the
                // condition fails, so partial time carries over to later steps.
                timer += Time.deltaTime;
                if(timer >= 0.8f)
                {
                    playerController.freeRight = false;
                    timer = 0;
                }
            }
            else if (rightHit.collider.CompareTag("Bounce") || rightHit.collider.CompareTag("Teleport") || rightHit.collider.CompareTag("Magnet"))
            {
                // These tags count as passable in this pass, but the teleport and magnet passes
                // may still block the same side afterward.
                playerController.freeRight = true;
            }              
            else if(Physics2D.Raycast(rightHit.collider.transform.position, Vector3.right, 20f, playerLayerMask).collider != null)
            {                                         
                playerController.freeRight = false;
            }
            else
            {               
                playerController.freeRight = true;
            }
        }
        else
        {
            playerController.freeRight = true;
        }


        // Left mirrors right but keeps its own timer2, so each of the four sides builds up time
        // separately.
        RaycastHit2D leftHit = Physics2D.Raycast(transform.position, -Vector2.right , 20f, playerLayerMask);
        if (leftHit.collider != null)
        {        
            if ((leftHit.distance < 0.7f) && nothingIsMoving)
            {
                timer2 += Time.deltaTime;
                if (timer2 >= 0.8f)
                {
                    playerController.freeLeft = false;
                    timer2 = 0;
                }
            }         
            else if (leftHit.collider.CompareTag("Bounce") || leftHit.collider.CompareTag("Teleport") || leftHit.collider.CompareTag("Magnet"))
            {
                playerController.freeLeft = true;
            }              
            else if (Physics2D.Raycast(leftHit.collider.transform.position, -Vector2.right, 20f, playerLayerMask).collider != null)
            {                            
                playerController.freeLeft = false;
            }
            else
            {                               
                playerController.freeLeft = true;
            }
        }
        else
        {         
            playerController.freeLeft = true;
        }



        // Vertical rays use a range of 50 units, against 20 for the horizontal ones.
        RaycastHit2D upHit = Physics2D.Raycast(transform.position, Vector2.up, 50f, playerLayerMask);
        if (upHit.collider != null)
        {
            if ((upHit.distance < 0.7f) && nothingIsMoving)
            {
                timer3 += Time.deltaTime;
                if (timer3 >= 0.8f)
                {
                    playerController.freeUp = false;
                    timer3 = 0;
                }
            }          
            else if (upHit.collider.CompareTag("Bounce") || upHit.collider.CompareTag("Teleport") || upHit.collider.CompareTag("Magnet"))
            {
                playerController.freeUp = true;
            }            
            else if (Physics2D.Raycast(upHit.collider.transform.position, Vector2.up, 50f, playerLayerMask).collider != null)
            {                               
                playerController.freeUp = false;
            }
            else
            {                               
                playerController.freeUp = true;
            }
        }
        else
        {                
            playerController.freeUp = true;
        }


        RaycastHit2D downHit = Physics2D.Raycast(transform.position, -Vector2.up, 50f, playerLayerMask);
        if (downHit.collider != null)
        {          
            if ((downHit.distance < 0.7f) && nothingIsMoving)
            {
                timer4 += Time.deltaTime;
                if (timer4 >= 0.8f)
                {
                    playerController.freeDown = false;
                    timer4 = 0;
                }
            }           
            else if (downHit.collider.CompareTag("Bounce") || downHit.collider.CompareTag("Teleport") || downHit.collider.CompareTag("Magnet"))
            {
                playerController.freeDown = true;
            }            
            else if (Physics2D.Raycast(downHit.collider.transform.position, -Vector2.up, 50f, playerLayerMask).collider != null)
            {                            
                playerController.freeDown = false;
            }
            else
            {
                playerController.freeDown = true;
            }
        }
        else
        {             
            playerController.freeDown = true;
        }
    }

    /// <summary>
    /// These rays use no layer mask, unlike CheckRaycasting, so the first collider on any layer
    /// decides. A Teleport-tagged hit blocks that side unless its entry flag for that side is set.
    /// Example: a teleport to the right with entryRight false clears freeRight.
    /// </summary>
    void CheckRaycastingForTeleport()
    {
        //This part of the code is for Exit side of the Enteranceless teleport there will be a line of raycast and a obstacle would come if the exit side of the teleport is touched
        RaycastHit2D rightHit = Physics2D.Raycast(transform.position, Vector3.right, 20f);
        if (rightHit.collider != null)
        {            
            if (rightHit.collider.CompareTag("Teleport"))
            {
                // Every Teleport-tagged object must carry a Teleport component, because the result
                // is used without a null check.
                Teleport script = rightHit.collider.GetComponent<Teleport>();

                if (!script.entryRight)
                {
                    playerController.freeRight = false;
                }
            }            
        }

        RaycastHit2D leftHit = Physics2D.Raycast(transform.position, -Vector3.right, 20f);
        if (leftHit.collider != null)
        {
            if (leftHit.collider.CompareTag("Teleport"))
            {
                Teleport script = leftHit.collider.GetComponent<Teleport>();

                if (!script.entryLeft)
                {
                    playerController.freeLeft = false;
                }
            }
        }

        RaycastHit2D upHit = Physics2D.Raycast(transform.position, Vector3.up, 50f);
        if (upHit.collider != null)
        {
            if (upHit.collider.CompareTag("Teleport"))
            {
                Teleport script = upHit.collider.GetComponent<Teleport>();

                if (!script.entryUp)
                {
                    playerController.freeUp = false;
                }
            }
        }

        RaycastHit2D downHit = Physics2D.Raycast(transform.position, -Vector3.up, 50f);
        if (downHit.collider != null)
        {
            if (downHit.collider.CompareTag("Teleport"))
            {
                Teleport script = downHit.collider.GetComponent<Teleport>();

                if (!script.entryDown)
                {
                    playerController.freeDown = false;
                }
            }
        }
    }

    /// <summary>
    /// The magnet flag checked is the one on the side facing the player. A magnet to the right
    /// needs left set and one below needs up set; otherwise that direction is cleared. Like the
    /// teleport pass, it only ever sets flags to false, never to true.
    /// </summary>
    void CheckRaycastingForMagnet()
    {
        RaycastHit2D rightHit = Physics2D.Raycast(transform.position, Vector3.right, 20f);
        if (rightHit.collider != null)
        {
            if (rightHit.collider.CompareTag("Magnet"))
            {
                Magnet script = rightHit.collider.GetComponent<Magnet>();

                if (!script.left)
                {
                    playerController.freeRight = false;
                }
            }
        }

        RaycastHit2D leftHit = Physics2D.Raycast(transform.position, -Vector3.right, 20f);
        if (leftHit.collider != null)
        {
            if (leftHit.collider.CompareTag("Magnet"))
            {
                Magnet script = leftHit.collider.GetComponent<Magnet>();

                if (!script.right)
                {
                    playerController.freeLeft = false;
                }
            }
        }

        RaycastHit2D upHit = Physics2D.Raycast(transform.position, Vector3.up, 50f);
        if (upHit.collider != null)
        {
            if (upHit.collider.CompareTag("Magnet"))
            {
                Magnet script = upHit.collider.GetComponent<Magnet>();

                if (!script.down)
                {
                    playerController.freeUp = false;
                }
            }
        }

        RaycastHit2D downHit = Physics2D.Raycast(transform.position, -Vector3.up, 50f);
        if (downHit.collider != null)
        {
            if (downHit.collider.CompareTag("Magnet"))
            {
                Magnet script = downHit.collider.GetComponent<Magnet>();

                if (!script.up)
                {
                    playerController.freeDown = false;
                }
            }
        }
    }
}
