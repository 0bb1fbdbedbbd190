/*
 * Turns a press and release on this piece into a swipe vector in Update, and FixedUpdate then
 * pushes the Rigidbody2D along the dominant axis every physics step, as long as that direction's
 * free flag allows it. Collision and trigger callbacks share the direction flags, the moving state
 * and the snap state. Hitting another piece marks it to be shoved each frame by ThrowOut. Bounce
 * pads reverse the piece, and teleporters relocate and relaunch it. Leaving the board either
 * resets the piece or sends a shoved piece to a monster position and destroys it. Update runs
 * Bounced, ThrowOut, SnapAfterCollision and LerpAfterCollision in that order every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {

    private Vector2 firstPressPos;
    public Vector2 currentSwipe;
    private bool mouseDown;
    private bool mouseUp;
    /// <summary>
    /// The movement code sets exactly one of right/left/up/down at a time. The out flags are
    /// written by another piece that struck this one; that piece's ThrowOut reads them, and so does
    /// ToMonster here.
    /// </summary>
    [HideInInspector] public bool right, left, up, down, outRight, outLeft, outUp, outDown;
    /// <summary>
    /// The free flags are only read here: when one is false, a swipe that way plays the "No"
    /// animation and sound instead of applying force.
    /// </summary>
    public bool freeRight, freeLeft, freeUp, collided, moving, nothingIsMoving, outside;
    private bool bounce, teleport;

    public bool freeDown = true;
    /// <summary>
    /// Lets the first Stand contact centre the piece on that stand exactly once.
    /// </summary>
    private bool starting = true;
    /// <summary>
    /// A piece that strikes this one sets snap to false, which makes Stand triggers and the Outside
    /// reset ignore this piece. SnapAfterCollision sets it back to true on the striking piece.
    /// </summary>
    public bool snap = true;
    /// <summary>
    /// Input lockout: it goes false on release and back to true 0.5 s later, and
    /// OnMouseDown/OnMouseUp ignore clicks while it is false.
    /// </summary>
    private bool bufferComplete = true;

    public float speed = 30f;
    private Vector3 startPos;
    private Rigidbody2D rb;
    /// <summary>
    /// Seconds a striking piece waits after a collision before it clears its direction, chosen by
    /// axis in SnapAfterCollision.
    /// </summary>
    public float horizontalSnapTimer = 0.8f;
    public float verticalSnapTimer = 0.3f;
    private float timer;

    private float bufferTimeInput;

    public PlayerController collidedObj;
    public GameObject hitPoof;

    private Transform teleportObj;
    /// <summary>
    /// ToMonster indexes entries 0 to 4, so at least five positions are needed.
    /// </summary>
    public Transform[] monsterPositions;
    private bool toMonster;

    public GameObject burstDeath;

    private AudioSource aS, boyAs;
    public AudioClip onMove, onCollision, onOutside, onNo, onBounce, onTeleport;

    public AudioClip boyHeadButt, boySmash, onBoyHit;

    private Vector3 initialRotation;

    [HideInInspector] public bool backToNormal;
    private Animator boyAnim;

    private string[] sads = { "Sad", "Sad2", "DontDoThat" };

    /// <summary>
    /// The stand to glide to, picked up in OnTriggerStay2D while lerpToPos is set and consumed by
    /// LerpAfterCollision.
    /// </summary>
    public Transform posAfterCollision;
    private float timerForLerp;
    public bool lerpToPos;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody2D>();
        aS = GetComponent<AudioSource>();
        initialRotation = transform.eulerAngles;
        // Needs an object tagged "Boy" that has both an Animator and an AudioSource; it is looked
        // up once.
        boyAnim = GameObject.FindGameObjectWithTag("Boy").GetComponent<Animator>();
        boyAs = GameObject.FindGameObjectWithTag("Boy").GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {
        // Clears local rotation every frame so physics spin never shows.
        transform.localEulerAngles = Vector3.zero;

        // Exact zero comparison, so any residual drift keeps nothingIsMoving false.
        if (rb.velocity == Vector2.zero && rb.angularVelocity == 0) {
            nothingIsMoving = true;
        } else {
            nothingIsMoving = false;
        }

        // OnMouseDown only raises a flag, and the work happens here. The press stores the position
        // that the Outside reset returns to. It sets moving, but with the swipe zeroed FixedUpdate
        // adds no force until release.
        if (mouseDown) {
            startPos = transform.position;
            firstPressPos = Input.mousePosition;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0;
            currentSwipe = Vector2.zero;
            mouseDown = false;
            moving = true;
        }

        if (mouseUp) {
            // Swipe in screen pixels: pressing at (100,200) and releasing at (160,180) gives
            // (60,-20), which is horizontal and rightward.
            currentSwipe = (Vector2)Input.mousePosition - firstPressPos;
            // A tap with no drag cancels the move.
            if (currentSwipe == Vector2.zero) moving = false;
            else {
                aS.clip = onMove;
                aS.Play();
            }
            mouseDown = false;
            mouseUp = false;
            // Starts the 0.5 s input lockout counted below.
            bufferComplete = false;
        }

        if (!bufferComplete) {
            bufferTimeInput += Time.deltaTime;
            if (bufferTimeInput >= 0.5f) {
                bufferTimeInput = 0;
                bufferComplete = true;
            }
        }

        Bounced();
        ThrowOut();
        SnapAfterCollision();
        LerpAfterCollision();
    }

    private void Bounced() {
        // The Bounce trigger sets this flag. It flips the single active direction and negates
        // velocity. If no direction flag is set, only the velocity is reversed.
        if (bounce) {
            if (right) {
                right = false;
                left = true;
                up = false;
                down = false;
            } else if (left) {
                right = true;
                left = false;
                up = false;
                down = false;
            } else if (up) {
                right = false;
                left = false;
                up = false;
                down = true;
            } else if (down) {
                right = false;
                left = false;
                up = true;
                down = false;
            }
            rb.velocity = -rb.velocity;
            rb.angularVelocity = -rb.angularVelocity;
            bounce = false;
        }
    }

    /// <summary>
    /// Force is added on every physics step while moving, so the body keeps accelerating until
    /// something stops it. The cross axis is frozen to keep it on a line. While a bounce or
    /// teleport is pending, force still applies but the flags and constraints are left alone.
    /// </summary>
    void FixedUpdate() {
        if (moving) {
            // The axis is chosen by absolute size. Equal magnitudes, such as (50,50), match
            // neither branch and push nothing.
            if (Mathf.Abs(currentSwipe.x) > Mathf.Abs(currentSwipe.y)) {
                // Right
                if (currentSwipe.x > 0 && freeRight) {
                    rb.AddForce(Vector3.right * speed);
                    if (!bounce && !teleport) {
                        right = true;
                        left = false;
                        up = false;
                        down = false;
                        rb.constraints = RigidbodyConstraints2D.FreezePositionY;
                    }
                }
                else if (currentSwipe.x > 0 && !freeRight) {
                    moving = false;
                    GetComponentInChildren<Animator>().Play("No");
                    if (SceneManager.GetActiveScene().name == "4" || SceneManager.GetActiveScene().name == "5") {
                        GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<Spoonfeeding>().Show();

                    }
                    aS.clip = onNo;
                    aS.Play();
                }
                // Left
                if (currentSwipe.x < 0 && freeLeft) {
                    rb.AddForce(-Vector3.right * speed);
                    if (!bounce && !teleport) {
                        right = false;
                        left = true;
                        up = false;
                        down = false;
                        rb.constraints = RigidbodyConstraints2D.FreezePositionY;
                    }
                }
                else if (currentSwipe.x < 0 && !freeLeft) {
                    moving = false;
                    GetComponentInChildren<Animator>().Play("No");
                    if (SceneManager.GetActiveScene().name == "4" || SceneManager.GetActiveScene().name == "5") {
                        GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<Spoonfeeding>().Show();
                    }
                    aS.clip = onNo;
                    aS.Play();
                }
            }
            if (Mathf.Abs(currentSwipe.x) < Mathf.Abs(currentSwipe.y)) {
                // Up
                if (currentSwipe.y > 0 && freeUp) {
                    rb.AddForce(Vector3.up * speed);
                    if (!bounce && !teleport) {
                        right = false;
                        left = false;
                        up = true;
                        down = false;
                        rb.constraints = RigidbodyConstraints2D.FreezePositionX;
                    }
                }
                else if (currentSwipe.y > 0 && !freeUp) {
                    moving = false;
                    GetComponentInChildren<Animator>().Play("No");
                    if (SceneManager.GetActiveScene().name == "4" || SceneManager.GetActiveScene().name == "5") {
                        GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<Spoonfeeding>().Show();
                    }
                    aS.clip = onNo;
                    aS.Play();
                }
                // Down
                if (currentSwipe.y < 0 && freeDown) {
                    rb.AddForce(-Vector3.up * speed);
                    if (!bounce && !teleport) {
                        right = false;
                        left = false;
                        up = false;
                        down = true;
                        rb.constraints = RigidbodyConstraints2D.FreezePositionX;
                    }
                }
                else if (currentSwipe.y < 0 && !freeDown) {
                    moving = false;
                    GetComponentInChildren<Animator>().Play("No");
                    if (SceneManager.GetActiveScene().name == "4" || SceneManager.GetActiveScene().name == "5") {
                        GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<Spoonfeeding>().Show();
                    }
                    aS.clip = onNo;
                    aS.Play();
                }
            }
        }
        // Runs on every physics step regardless of moving, so a pending toMonster is handled even
        // after the piece has stopped.
        ToMonster();
    }

    /// <summary>
    /// Both pieces in a contact stop and record each other, because collidedObj is set before the
    /// moving check. Only the piece that was moving spawns the hit effect, disables the other's
    /// snap, sets the other's out flag to match its own direction, and recoils.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other) {
        if (other.collider.gameObject.CompareTag("Player")) {
            collidedObj = other.collider.GetComponent<PlayerController>();
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0;
            currentSwipe = Vector2.zero;

            if (moving) {
                collided = true;
                backToNormal = true;
                // The effect appears at the struck piece's position and is removed after one
                // second.
                GameObject hit = Instantiate(hitPoof, other.collider.transform.position, other.collider.transform.rotation);
                Destroy(hit, 1f);

                if (collidedObj != null) {
                    collidedObj.snap = false;
                    if (right) {
                        collidedObj.outRight = true;
                    }
                    if (left) {
                        collidedObj.outLeft = true;
                    }
                    if (up) {
                        collidedObj.outUp = true;
                    }
                    if (down) {
                        collidedObj.outDown = true;
                    }
                }

                // Recoil runs while the direction flags are still set, so the force opposes the
                // travel direction.
                StartCoroutine(ForceBackAfterCollision());

                aS.clip = onCollision;
                aS.Play();
            }
        }
        // Clears every direction flag before starting ForceBackAfterCollision, so the recoil adds
        // no force here; only the "Magnet" animation trigger and the stop take effect.
        if (other.collider.gameObject.CompareTag("Magnet")) {
            Debug.Log("MagnetEffect");
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0;
            currentSwipe = Vector2.zero;
            moving = false;
            right = false;
            left = false;
            up = false;
            down = false;
            backToNormal = true;
            GetComponentInChildren<Animator>().SetTrigger("Magnet");
            StartCoroutine(ForceBackAfterCollision());
        }
    }

    /// <summary>
    /// Repeats the marking on every contact step while the mover stays in contact, and starts a new
    /// recoil force each time.
    /// </summary>
    void OnCollisionStay2D(Collision2D other) {
        if (other.collider.gameObject.CompareTag("Player")) {
            collidedObj = other.collider.GetComponent<PlayerController>();
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0;
            currentSwipe = Vector2.zero;
            if (moving) {
                collided = true;
                if (collidedObj != null) {
                    collidedObj.snap = false;
                    if (right) {
                        collidedObj.outRight = true;
                    }
                    if (left) {
                        collidedObj.outLeft = true;
                    }
                    if (up) {
                        collidedObj.outUp = true;
                    }
                    if (down) {
                        collidedObj.outDown = true;
                    }
                }
                StartCoroutine(ForceBackAfterCollision());
            }
        }
    }

    void OnTriggerStay2D(Collider2D other) {
        // Ignored while snap is false, which lets a struck piece pass over stands as it is shoved.
        if (other.gameObject.CompareTag("Stand") && snap) {
            if (starting) {
                currentSwipe = Vector2.zero;
                rb.velocity = Vector2.zero;
                rb.angularVelocity = 0;
                transform.position = other.transform.position;
                starting = false;
            } 
            // A resting piece is held still, and if SnapAfterCollision has just set lerpToPos,
            // this stand becomes the glide target.
            if(!moving) {
                currentSwipe = Vector2.zero;
                rb.velocity = Vector2.zero;
                rb.angularVelocity = 0;
                if (lerpToPos) {
                    posAfterCollision = other.transform;
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Clearing the swipe stops FixedUpdate from pushing; the reversal itself happens in
        // Bounced on the next Update.
        if (other.gameObject.CompareTag("Bounce")) {
            bounce = true;
            currentSwipe = Vector2.zero;
            aS.clip = onBounce;
            aS.Play();
        }
        if (other.gameObject.CompareTag("Teleport")) {
            // Constraints are removed so the exit force below can act on either axis.
            rb.constraints = RigidbodyConstraints2D.None;
            teleportObj = other.gameObject.transform;
            currentSwipe = Vector2.zero;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0;
            transform.position = teleportObj.GetComponent<Teleport>().teleportTarget.position;
            // Teleported reads this flag and clears it within this same call.
            teleport = true;
            Teleported();
            aS.clip = onTeleport;
            aS.Play();
        }
        // Fire only destroys a piece that is at rest; a moving piece passes through.
        if (other.gameObject.CompareTag("Fire") && !moving) {
            GameObject burst = Instantiate(burstDeath, transform.position, Quaternion.identity);
            Destroy(burst, 5f);
            Destroy(gameObject);
        }

        // A piece that never touched another returns to its press position and the Boy plays a
        // random sad trigger. A piece holding collidedObj, such as one shoved by a striking piece,
        // is instead queued for ToMonster.
        if (other.gameObject.CompareTag("Outside")) {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0;
            currentSwipe = Vector2.zero;
            if(collidedObj == null) {
                if (snap) {
                    transform.position = startPos;
                    moving = false;
                    outside = true;
                    right = false;
                    left = false;
                    up = false;
                    down = false;
                    boyAnim.SetTrigger(sads[UnityEngine.Random.Range(0, sads.Length)]);
                }
            }
            else {
                toMonster = true;
            }
        }
        // Checked on every trigger entry: the Boy's base layer must currently be in the "Sad"
        // state for the outside clip to play.
        if (boyAnim.GetCurrentAnimatorStateInfo(0).IsName("Sad")) {
            boyAs.clip = onOutside;
            boyAs.Play();
        }

    }

    /// <summary>
    /// The out flag picks the slot. Right uses index 0. Left uses index 1 or 2, because the integer
    /// Random.Range excludes its maximum. Up or down uses index 3 or 4. The chosen slot then picks
    /// the Boy's animation and sound. The piece is destroyed 1.5 s later, even when no out flag is
    /// set.
    /// </summary>
    private void ToMonster() {
        if (toMonster) {
            if (outRight) {
                transform.position = monsterPositions[0].position;
                outRight = true;
                outLeft = false;
                outUp = false;
                outDown = false;
                boyAs.clip = onBoyHit;
                boyAs.volume = 0.5f;
                boyAs.Play();
            }
            else if (outLeft) {
                transform.position = monsterPositions[UnityEngine.Random.Range(1, 3)].position;
                outRight = false;
                outLeft = true;
                outUp = false;
                outDown = false;
                // The landing slot is identified by comparing positions, because the random index
                // is not kept.
                if (transform.position == monsterPositions[1].position) {
                    boyAnim.SetTrigger("Smash");
                    boyAs.clip = boySmash;
                    boyAs.volume = 0.5f;
                    boyAs.Play();
                }
                else {
                    boyAs.clip = onBoyHit;
                    boyAs.volume = 0.5f;
                    boyAs.Play();
                }
            }
            else if (outUp || outDown) {
                transform.position = monsterPositions[UnityEngine.Random.Range(3, 5)].position;
                outRight = false;
                outLeft = false;
                outUp = false;
                outDown = true;
                if (transform.position == monsterPositions[3].position) {
                    boyAnim.SetTrigger("RightHeadButt");
                    boyAs.clip = boyHeadButt;
                    boyAs.volume = 0.5f;
                    boyAs.Play();
                }
                else {
                    boyAnim.SetTrigger("LeftHeadButt");
                    boyAs.clip = boyHeadButt;
                    boyAs.volume = 0.5f;
                    boyAs.Play();
                }
            }
            Destroy(gameObject, 1.5f);
            toMonster = false;
        }
    }

    /// <summary>
    /// Each exit flag is checked separately, so if several are set their forces add and the last
    /// one sets the direction. The launch is 15 times the swipe force; for example, speed 30 gives
    /// 450.
    /// </summary>
    private void Teleported() {
        if (teleport) {
            Teleport tele = teleportObj.GetComponent<Teleport>();
            if (tele.exitRight) {
                rb.AddForce(Vector3.right * speed * 15f);
                right = true;
                left = false;
                up = false;
                down = false;
            }
            if (tele.exitLeft) {
                rb.AddForce(-Vector3.right * speed * 15f);
                right = false;
                left = true;
                up = false;
                down = false;
            }
            if (tele.exitUp) {
                rb.AddForce(Vector3.up * speed * 15f);
                right = false;
                left = false;
                up = true;
                down = false;
            }
            if (tele.exitDown) {
                rb.AddForce(-Vector3.up * speed * 15f);
                right = false;
                left = false;
                up = false;
                down = true;
                Debug.Log("Down");
            }
            teleport = false;
        }
    }

    /// <summary>
    /// Runs in the striking piece's Update and moves the struck piece's transform directly at this
    /// piece's speed. With speed 30 that is 15 units per second right, up or down, and about 6.7 to
    /// the left. Unity reports a destroyed object as null, so the shove ends once ToMonster
    /// destroys the struck piece.
    /// </summary>
    private void ThrowOut() {
        if (collidedObj != null) {
            if (collidedObj.outRight) {
                collidedObj.transform.position += Vector3.right * Time.deltaTime * speed / 2f;
            }
            if (collidedObj.outLeft) {
                collidedObj.transform.position += -Vector3.right * Time.deltaTime * speed / 4.5f;
            }
            if (collidedObj.outUp) {
                collidedObj.transform.position += Vector3.up * Time.deltaTime * speed / 2f;
            }
            if (collidedObj.outDown) {
                collidedObj.transform.position += -Vector3.up * Time.deltaTime * speed / 2f;
            }
        }
    }

    /// <summary>
    /// One force of 55 opposite each set direction, applied on the coroutine's first step; the
    /// yield does no further work.
    /// </summary>
    IEnumerator ForceBackAfterCollision() {
        if (right) {
            rb.AddForce(-Vector3.right * 55);
        }
        if (left) {
            rb.AddForce(Vector3.right * 55);
        }
        if (up) {
            rb.AddForce(-Vector3.up * 55);
        }
        if (down) {
            rb.AddForce(Vector3.up * 55);
        }
        yield return null;
    }

    /// <summary>
    /// The threshold follows the axis of travel: with the defaults, the piece clears its state 0.8
    /// s after a horizontal collision and 0.3 s after a vertical one. After the reset, snap and
    /// lerpToPos let the next Stand contact set a glide target. If no direction flag is set, the
    /// timer keeps growing.
    /// </summary>
    private void SnapAfterCollision() {
        if (collided) {
            timer += Time.deltaTime;
            if (right || left) {
                if (timer >= horizontalSnapTimer) {
                    collided = false;
                    moving = false;
                    right = false;
                    left = false;
                    up = false;
                    down = false;
                    snap = true;
                    lerpToPos = true;
                    timer = 0;
                }
            }
            if (up || down) {
                if (timer >= verticalSnapTimer) {
                    collided = false;
                    moving = false;
                    right = false;
                    left = false;
                    up = false;
                    down = false;
                    snap = true;
                    lerpToPos = true;
                    timer = 0;
                }
            }
        }
    }

    /// <summary>
    /// Presses during the lockout are dropped, so a swipe can't begin until the 0.5 s buffer ends.
    /// </summary>
    void OnMouseDown() {
        if(bufferComplete)
            mouseDown = true;
    }

    void OnMouseUp() {
        if(bufferComplete)
            mouseUp = true;
    }

    /// <summary>
    /// Moves 20% of the remaining distance each frame for 0.21 s, then places the piece exactly. At
    /// 60 fps that is about 13 frames, leaving roughly 5% of the gap for the final jump.
    /// </summary>
    private void LerpAfterCollision() {
        if (posAfterCollision != null) {
            Vector3 newPos = Vector3.Lerp(transform.position, posAfterCollision.position, 0.2f);
            transform.position = newPos;
            timerForLerp += Time.deltaTime;
            if (timerForLerp >= 0.21f) {
                transform.position = posAfterCollision.position;
                timerForLerp = 0;
                lerpToPos = false;
                posAfterCollision = null;
            }
        }
    }
}
