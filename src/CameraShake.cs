/*
 * Shakes the camera briefly when an object tagged Player with its moving flag set leaves this
 * object's 2D trigger. Awake falls back to the main camera, then Start records the camera's
 * resting local position. Update jitters the camera while shake is true and snaps it back
 * otherwise. ShakeOnOut keeps shake on for 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour {
    public Transform camTransform;
    public bool shake;
    Vector3 originalPos;
    public float shakeAmount = 0.7f;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = Camera.main.transform;
        }
    }

    void Start()
    {
        // Runs after Awake, so camTransform is already resolved when the resting position is
        // captured.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shake)
        {
            Vector3 newPos = originalPos + Random.insideUnitSphere * shakeAmount;
            // Moving halfway toward a fresh random target each frame softens the jitter while it
            // stays near originalPos.
            camTransform.localPosition = Vector3.Lerp(camTransform.localPosition, newPos, 0.5f);
            Debug.Log("ShakeNow");
        }
        else
        {
            camTransform.localPosition = originalPos;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            PlayerController pc = other.transform.GetComponent<PlayerController>();
            if(pc.moving)
            {
                StartCoroutine(ShakeOnOut());
            }
        }
    }

    IEnumerator ShakeOnOut()
    {
        shake = true;
        yield return new WaitForSeconds(0.2f);
        shake = false;

    }
}
