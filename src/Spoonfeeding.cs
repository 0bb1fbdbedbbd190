/*
 * Plays the "Instruction" state on the assigned animator when called.
 */
using UnityEngine;

public class Spoonfeeding : MonoBehaviour
{
    public Animator instructionAnim;

    public void Show()
    {
        instructionAnim.Play("Instruction");
    }
}
