/*
 * Holds four direction flags and three z-rotation vectors of 90, -90 and 180 degrees. On trigger
 * entry by a Player-tagged collider it looks up that object's PlayerController.
 */
using UnityEngine;

public class OutPuff : MonoBehaviour
{
    public bool right;
    public bool left;
    public bool up;
    public bool down;

    Vector3 rotateRight = new Vector3(0f, 0f, 90f);
    Vector3 rotateleft = new Vector3(0f, 0f, -90f);
    Vector3 rotateUp = new Vector3(0f, 0f, 180f);


    // Start is called before the first frame update
    void Start()
    {    
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            PlayerController playerController = other.transform.GetComponent<PlayerController>();
        }
    }
}
