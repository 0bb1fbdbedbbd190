/*
 * Clicking this object hides both it and the block object, then plays this object's sound.
 */
using UnityEngine;

public class SettingsClose : MonoBehaviour
{
    public GameObject block;

    AudioSource aS;

    // Use this for initialization
    void Start()
    {
        aS = GetComponent<AudioSource>();
    }

    void OnMouseDown()
    {
        gameObject.SetActive(false);
        block.SetActive(false);
        aS.Play();
    }
}
