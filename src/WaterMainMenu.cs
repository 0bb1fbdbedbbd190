/*
 * Moves an object along x at scrollSpeed units per second and puts it back at startPosition once
 * it passes snapAfter.x, so the strip loops without end. With reverse set, it moves left and the
 * test is flipped.
 */
using UnityEngine;

public class WaterMainMenu : MonoBehaviour {
    public float scrollSpeed;
    public Vector3 startPosition;
    Transform newPos;
    public Vector3 snapAfter;
    public bool reverse;
	// Use this for initialization
	void Start () {
        // Only y is taken from the scene; x and z of the reset point stay as set in the inspector.
        startPosition.y = transform.localPosition.y;
    }
	
	// Update is called once per frame
	void Update () {

        if (reverse == false)
        {
            if (transform.localPosition.x > snapAfter.x)
            {
                transform.localPosition = startPosition;
                Debug.Log("BacktoStart");
            }
            transform.localPosition += Vector3.right * scrollSpeed * Time.deltaTime;
        }
        else
        {
            if (transform.localPosition.x < snapAfter.x )
            {
                transform.localPosition = startPosition;
                Debug.Log("BacktoStart");
            }
            transform.localPosition -= Vector3.right * scrollSpeed * Time.deltaTime;

        }
        



    }
}
