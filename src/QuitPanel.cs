/*
 * Click handler for the quit dialog's buttons: yes calls the promo advertisement and quits the
 * application, while no hides the panel and its blocking layer.
 */
using UnityEngine;

public class QuitPanel : MonoBehaviour {

    public bool yes, no;
    public GameObject quitPanel, blockingLayer;

	void OnMouseDown () {
        GetComponentInParent<AudioSource>().Play();
        if (yes) {
            GamePromoManager._GamePromoManager.ShowPromoAdvertisement();
            Application.Quit();
            Debug.Log("Quit");
        } else if (no) {
            blockingLayer.SetActive(false);
            quitPanel.SetActive(false);
        }
		
	}
	
}
