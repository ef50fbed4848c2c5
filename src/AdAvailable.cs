/*
 * Each frame, enables the attached Button while either ad query reports a rewarded video or
 * interstitial ready, and otherwise disables it and logs.
 */
using UnityEngine;
using UnityEngine.UI;
public class adAvailable : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(3) || ConsoliAds.Instance.IsInterstitialAvailable(2))
        {

            GetComponent<Button>().interactable = true;

        }
        else if (!ConsoliAds.Instance.IsRewardedVideoAvailable(3))
        {
            print("not available");
            GetComponent<Button>().interactable = false;

        }

    }
}
