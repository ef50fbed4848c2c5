/*
 * Survives scene loads and, every 5 seconds, asks the ad SDK to load rewarded slot 3 when none is
 * ready. Start resets interval to 5, overriding any Inspector value.
 */
using UnityEngine;

public class LoadRewarded : MonoBehaviour
{
    public float interval = 10;
    static bool hide = false;
    // Start is called before the first frame update
    void Start()
    {
        interval = 5;
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

        if (interval > 0)
        {
            ConvertTimer();
        }
        else if (interval <= 0)
        {
            interval = 5;  
            if (!ConsoliAds.Instance.IsRewardedVideoAvailable(3))
            {
                ConsoliAds.Instance.LoadRewarded(3);
            }
        }
        // Because the flag is static, hideAllAds runs only once per session after "no_ads" is
        // purchased.
        if (SIS.DBManager.isPurchased("no_ads")&& !hide)
        {
            ConsoliAds.Instance.hideAllAds();
            hide = true;
        }
    }

    public void ConvertTimer()
    {
        interval -= Time.deltaTime;
    }
}
