/*
 * Draws a full-screen texture whose alpha moves by fadeDir × fadeSpeed per unscaled second, so
 * fades run even at time scale 0. BeginFade(1) darkens and -1 clears; OnEnable starts a fade-in.
 * At the default speed, a full fade takes 1.25 seconds.
 */
using UnityEngine;

public class Fading : MonoBehaviour {

    public Texture2D fadeOutTexture;
    public float fadeSpeed = 0.8f;

    int drawDepth = -1000;
    float alpha = 1f;  // strarts fully black
    int fadeDir = -1; // fade in

    void OnGUI()
    {
        alpha += fadeDir * fadeSpeed * Time.unscaledDeltaTime;
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), fadeOutTexture);

    }

    public void BeginFade(int direction)
    {
        fadeDir = direction;
    }

    private void OnEnable()
    {
        BeginFade(-1);
    }
}
