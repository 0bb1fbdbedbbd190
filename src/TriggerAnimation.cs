/*
 * Fires the named Animator trigger on a parent whenever any 2D collider enters.
 */
using UnityEngine;

public class TriggerAnimation : MonoBehaviour
{
    public string triggerName;
    private void OnTriggerEnter2D(Collider2D other)
    {
        GetComponentInParent<Animator>().SetTrigger(triggerName);
    }
}
