/*
 * Clicking the object plays the parent's audio source and opens an external web page.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour
{
    private void OnMouseDown()
    {
        GetComponentInParent<AudioSource>().Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
}
