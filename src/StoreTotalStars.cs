using UnityEngine;

/// <summary>
/// Copies the saved star total into the TextMesh every frame.
/// </summary>
public class StoreTotalStars : MonoBehaviour {
    public TextMesh text;
	
	// Update is called once per frame
	void Update () {
        text.text = PlayerPrefs.GetInt("TotalStars").ToString();
	}
}
