/*
 * Shows an ad through Unity Ads when ButtonCanvas asks for one. Once the ad has been watched, a
 * pending "VideoForPlane" request from VideoToNextLevel is paid with one plane power-up.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Rewards : MonoBehaviour
{
    public void ShowAd()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (PlayerPrefs.GetInt("VideoForPlane") == 1)
            {
                PlayerPrefs.SetInt("PlanePowerUp", PlayerPrefs.GetInt("PlanePowerUp") + 1);
                PlayerPrefs.SetInt("VideoForPlane", 0);
            }
        }
    }
}
