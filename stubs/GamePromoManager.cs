/*
 * Stand-in for GamePromoManager, the cross-promotion ad service that QuitPanel and MainMenuCanvas
 * call. It is not rebuilt: placed in a scene, it sets the static _GamePromoManager when it wakes,
 * and ShowPromoAdvertisement prints what it does.
 */
using UnityEngine;

public class GamePromoManager : MonoBehaviour
{
    public static GamePromoManager _GamePromoManager;

    void Awake()
    {
        _GamePromoManager = this;
    }

    public void ShowPromoAdvertisement()
    {
        Debug.Log("Promotion stand-in: showing the cross-promotion ad");
    }
}
