using UnityEngine;

/// <summary>
/// Shows the pressed sprite while the mouse is held down, then restores the sprite captured at
/// Start.
/// </summary>
public class SpriteChange : MonoBehaviour
{
    SpriteRenderer sr;
    Sprite currentSprite;

    public Sprite pressedSprite;

	// Use this for initialization
	void Start () {

        sr = GetComponent<SpriteRenderer>();

        currentSprite = sr.sprite;
	}
	
    void OnMouseDown()
    {
        sr.sprite = pressedSprite;
    }

    void OnMouseUp()
    {
        sr.sprite = currentSprite;
    }
}
