/*
 * Value type that bundles spiral parameters; it has no behaviour of its own and is copied on
 * assignment.
 */
using UnityEngine;


public struct SpiralSettings {
    public int numArms;
    public int numPPA;
    public float partSep;
    public float turnDist;
    public float vertDist;
    public float originOffset;
    public float turnSpeed;
    public float fade;
    public float size;
}
