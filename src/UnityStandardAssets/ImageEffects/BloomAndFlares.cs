/*
 * Option sets for bloom and lens flare effects: how detailed the tweaking is, how HDR is handled,
 * how bloom blends onto the screen, and which flare style to use.
 */
using UnityEngine;
namespace UnityStandardAssets.ImageEffects
{
    public enum TweakMode34
    {
        Basic,
        Complex
    }
    public enum HDRBloomMode
    {
        Auto,
        On,
        Off
    }
    public enum BloomScreenBlendMode
    {
        Screen,
        Add
    }
    public enum LensflareStyle34
    {
        Ghosting,
        Anamorphic,
        Combined
    }
}
