/*
 * Pairs a tile with a partner tile and tracks which side the player may enter from and which side
 * they leave by. The entry flags are live, and raycasts from the partner's position can clear them
 * every frame. The recorded flags keep the last real entry side so that it can be restored.
 * Tapping a rotatable tile turns it a quarter turn and moves both its entry side and the partner's
 * matching exit side. Entering the trigger sets particleBhasm and disables the partner's collider
 * for half a second.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
    public bool rotateable;
    public bool exitRight;
    public bool exitLeft;
    public bool exitUp;
    public bool exitDown;
    public bool entryRight;
    public bool entryLeft;
    public bool entryUp;
    public bool entryDown;

    /// <summary>
    /// Partner tile: Start reads its Teleport script, every raycast starts from its position, and
    /// its collider is switched off on entry.
    /// </summary>
    public Transform teleportTarget;
    public LayerMask playerMask;
    [HideInInspector]
    public bool particleBhasm = false;

    private Teleport teleportTargetScript;
    /// <summary>
    /// False for the 0.5 s after a player enters; while it is false, further entries are ignored.
    /// </summary>
    public bool readyToTeleport = true;

    /// <summary>
    /// Last entry side that was set. Unlike the entry flags, it is not cleared when the exit is
    /// blocked, so CheckEntry can restore from it.
    /// </summary>
    public bool recordedRight;
    public bool recordedLeft;
    public bool recordedUp;
    public bool recordedDown;

    private float timer;

    public GameObject rotateSprite;
    // Use this for initialization
    void Start()
    {
        // Cached because OnMouseDown writes the partner's exit flags through it.
        teleportTargetScript = teleportTarget.GetComponent<Teleport>();
        // Must run before CheckRaycast, because a blocked exit clears every entry flag and the
        // starting side would otherwise be lost.
        CheckChangeInEntry();
        CheckRaycast();
        if (rotateable)
        {
            // Spawns the rotate indicator at the tile's position and parents it, so it turns with
            // the tile.
            GameObject sprite = Instantiate(rotateSprite, transform.position, Quaternion.identity);
            sprite.transform.parent = gameObject.transform;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (readyToTeleport == true && other.gameObject.CompareTag("Player"))
        {
            // Turns off the partner's collider so that arriving there does not set off an
            // immediate jump back; Update turns it on again.
            teleportTarget.GetComponent<CapsuleCollider2D>().enabled = false;
            readyToTeleport = false;
            particleBhasm = true;
        }
    }

    void Update()
    {

        CheckRaycast();


        if (readyToTeleport == false)
        {
            // Counts from the entry. After 0.5 s the partner collider is re-enabled and the timer
            // goes back to zero for the next entry.
            timer += Time.deltaTime;
            if (timer >= 0.5f)
            {
                teleportTarget.gameObject.GetComponent<CapsuleCollider2D>().enabled = true;
                readyToTeleport = true;
                timer = 0f;
            }
        }
    }

    void OnMouseDown()
    {
        if (rotateable)
        {

            // A -90 degree turn about z is a clockwise quarter turn, matching the entry cycle
            // below: right, then down, then left, then up.
            transform.Rotate(0, 0, -90f);
            Debug.Log("Rotate");
            // Also checks the recorded flag, so a tile whose entry was cleared by a blocked exit
            // can still rotate. The partner's new exit is always opposite the new entry: entry
            // right becomes entry down, and the partner's exit moves from left to up.
            if (entryRight || recordedRight)
            {
                entryRight = false;
                entryDown = true;
                teleportTargetScript.exitLeft = false;
                teleportTargetScript.exitUp = true;
            }
            else if (entryDown || recordedDown)
            {
                entryDown = false;
                entryLeft = true;
                teleportTargetScript.exitUp = false;
                teleportTargetScript.exitRight = true;
            }
            else if (entryLeft || recordedLeft)
            {
                entryLeft = false;
                entryUp = true;
                teleportTargetScript.exitRight = false;
                teleportTargetScript.exitDown = true;
            }
            else if (entryUp || recordedUp)
            {
                entryUp = false;
                entryRight = true;
                teleportTargetScript.exitDown = false;
                teleportTargetScript.exitLeft = true;
            }

            // Order matters here. The new entry is recorded first, because otherwise
            // CheckRaycast's restore would bring back the old recorded side.
            CheckChangeInEntry();
            CheckRaycast();
        }
    }

    /// <summary>
    /// Runs every frame. For each exit flag set on this tile, it casts up to 20 units from the
    /// partner's position in that direction against playerMask. A hit closer than 0.7 clears all
    /// entry flags. A farther hit first restores entry from the record and then casts again from
    /// the hit object; a second hit within 0.7 clears entry as well. No hit at all restores entry.
    /// Example: a first hit at 0.5 clears entry and skips the second cast, while a hit at 1.2
    /// followed by a second cast hitting at 0.4 also clears entry.
    /// </summary>
    void CheckRaycast()
    {
        if (exitRight)
        {
            RaycastHit2D teleportRay = Physics2D.Raycast(teleportTarget.position, Vector3.right, 20, playerMask);
            if (teleportRay.collider != null)
            {
                if (teleportRay.distance < 0.7f)
                {
                    entryRight = false;
                    entryLeft = false;
                    entryUp = false;
                    entryDown = false;
                }
                else
                {
                    CheckEntry();
                }

                if (teleportRay.distance >= 0.7f)
                {
                    RaycastHit2D teleportRayTwo = Physics2D.Raycast(teleportRay.collider.transform.position, Vector3.right, 20, playerMask);
                    if (teleportRayTwo.collider != null && teleportRayTwo.distance < 0.7f)
                    {
                        entryRight = false;
                        entryLeft = false;
                        entryUp = false;
                        entryDown = false;
                    }
                    else
                    {
                        CheckEntry();
                    }
                }
            }
            else
            {
                CheckEntry();
            }
        }

        // Same checks as the right-facing case, mirrored to the left; the log lines show which
        // cast blocked entry.
        if (exitLeft)
        {
            RaycastHit2D teleportRay = Physics2D.Raycast(teleportTarget.position, -(Vector3.right), 20, playerMask);
            if (teleportRay.collider != null)
            {
                if (teleportRay.distance < 0.7f)
                {
                    entryRight = false;
                    entryLeft = false;
                    entryUp = false;
                    entryDown = false;
                    Debug.Log("CantMoveNew");
                }
                else
                {
                    CheckEntry();
                }

                if (teleportRay.distance >= 0.7f)
                {
                    RaycastHit2D teleportRayTwo = Physics2D.Raycast(teleportRay.collider.transform.position, -(Vector3.right), 20, playerMask);
                    if (teleportRayTwo.collider != null && teleportRayTwo.distance < 0.7f)
                    {
                        entryRight = false;
                        entryLeft = false;
                        entryUp = false;
                        entryDown = false;
                        Debug.Log("CantMove");
                    }
                    else
                    {
                        CheckEntry();
                    }
                }
            }
            else
            {
                CheckEntry();

            }
        }

        // Same checks, casting upward.
        if (exitUp)
        {
            RaycastHit2D teleportRay = Physics2D.Raycast(teleportTarget.position, Vector3.up, 20, playerMask);
            if (teleportRay.collider != null)
            {
                if (teleportRay.distance < 0.7f)
                {
                    entryRight = false;
                    entryLeft = false;
                    entryUp = false;
                    entryDown = false;
                }
                else
                {
                    CheckEntry();
                }

                if (teleportRay.distance >= 0.7f)
                {
                    RaycastHit2D teleportRayTwo = Physics2D.Raycast(teleportRay.collider.transform.position, Vector3.up, 20, playerMask);
                    if (teleportRayTwo.collider != null && teleportRayTwo.distance < 0.7f)
                    {
                        entryRight = false;
                        entryLeft = false;
                        entryUp = false;
                        entryDown = false;
                    }
                    else
                    {
                        CheckEntry();
                    }
                }
            }
            else
            {
                CheckEntry();
            }
        }

        // Same checks, casting downward.
        if (exitDown)
        {
            RaycastHit2D teleportRay = Physics2D.Raycast(teleportTarget.position, -(Vector3.up), 20, playerMask);
            if (teleportRay.collider != null)
            {
                if (teleportRay.distance < 0.7f)
                {
                    entryRight = false;
                    entryLeft = false;
                    entryUp = false;
                    entryDown = false;
                }
                else
                {
                    CheckEntry();
                }

                if (teleportRay.distance >= 0.7f)
                {
                    RaycastHit2D teleportRayTwo = Physics2D.Raycast(teleportRay.collider.transform.position, -(Vector3.up), 20, playerMask);
                    if (teleportRayTwo.collider != null && teleportRayTwo.distance < 0.7f)
                    {
                        entryRight = false;
                        entryLeft = false;
                        entryUp = false;
                        entryDown = false;
                    }
                    else
                    {
                        CheckEntry();
                    }
                }
            }
            else
            {
                CheckEntry();

            }
        }
    }

    /// <summary>
    /// Copies the recorded side back as exactly one true entry flag, checking right, left, up and
    /// down in that order. If no recorded flag is set, the entry flags are left as they are.
    /// </summary>
    void CheckEntry()
    {
        if (recordedRight == true)
        {
            entryRight = true;
            entryLeft = false;
            entryUp = false;
            entryDown = false;
        }
        else if (recordedLeft == true)
        {
            entryRight = false;
            entryLeft = true;
            entryUp = false;
            entryDown = false;
        }
        else if (recordedUp == true)
        {
            entryRight = false;
            entryLeft = false;
            entryUp = true;
            entryDown = false;
        }
        else if (recordedDown == true)
        {
            entryRight = false;
            entryLeft = false;
            entryUp = false;
            entryDown = true;
        }
    }

    /// <summary>
    /// Reverse of CheckEntry: stores the first set entry flag, in the same right, left, up, down
    /// order, as the only recorded flag. If every entry flag is false, as after a blocked raycast,
    /// the old record is kept, and this is what lets a later restore work.
    /// </summary>
    void CheckChangeInEntry()
    {
        if (entryRight == true)
        {
            recordedRight = true;
            recordedLeft = false;
            recordedUp = false;
            recordedDown = false;
        }
        else if (entryLeft == true)
        {
            recordedRight = false;
            recordedLeft = true;
            recordedUp = false;
            recordedDown = false;

        }
        else if (entryUp == true)
        {
            recordedRight = false;
            recordedLeft = false;
            recordedUp = true;
            recordedDown = false;

        }
        else if (entryDown == true)
        {
            recordedRight = false;
            recordedLeft = false;
            recordedUp = false;
            recordedDown = true;
        }
    }

}
