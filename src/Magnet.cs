/*
 * Per-side flags that ObjectPositionCheck reads to decide which approach directions are blocked.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
    public bool right;
    public bool left;
    public bool up;
    public bool down;
}
