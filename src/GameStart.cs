/*
 * Drives the main menu. It copies the stored volume settings onto two sliders, shows the coin
 * total every frame, and starts a game mode by writing the mode name under the SceneName
 * preference and loading levelToLoad. The Snow mode stays locked until a one-time coin purchase,
 * saved under a preference keyed by Scene2's name. Coins for watching an ad rely on a static
 * reward flag: WatchVideo1 shows an ad and raises the flag, then the ad SDK's events call
 * onRewardedVideoCompleted, which pays watchVideoBonus once and clears the flag. Escape quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{
    public string levelToLoad = string.Empty;

    public Slider musicSlider, soundSlider;

    private GameSettings settings;

    public GameObject Scene1, Scene2;

    private int isScenePurchased;
    public int snowScenePrice = 10000;
    public int watchVideoBonus = 500;
    private int totalCoins;

    public GameObject _btnSnowPurchase, pnlWatchAgain;
    public GameObject btnGetCoins;
    public Text txtCoins;

    /// <summary>
    /// Static, so a raised flag survives a scene reload; it is what keeps the two subscribed events
    /// from paying out twice.
    /// </summary>
    private static bool reward = false;

    private void OnEnable()
    {
        // The completed and the shown events both go to the same handler, and the reward flag lets
        // only the first of them after WatchVideo1 pay out.
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
        ConsoliAds.onVideoAdShownEvent += onRewardedVideoCompleted;
    }

    private void OnDisable()
    {
        // Removing the handlers here keeps the static events from calling into a menu that is
        // disabled or destroyed.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
        ConsoliAds.onVideoAdShownEvent -= onRewardedVideoCompleted;

    }

    public void Awake()
    {

        settings = Resources.Load("GameSettings", typeof(GameSettings)) as GameSettings;
        if (settings != null)
        {
            musicSlider.value = settings.MusicVolume;
            soundSlider.value = settings.SFXVolume;
        }

        // Any value above 0 under this key counts as purchased; the default 0 means locked.
        isScenePurchased = PlayerPrefs.GetInt(Scene2.name, 0);
        totalCoins = GlobalValue.TotalCoins;
    }

    private void Start()
    {
        Time.timeScale = 1;
    }

    private void Update()
    {
        // Read again every frame, so coins changed anywhere, such as by a purchase or a reward,
        // show at once.
        totalCoins = GlobalValue.TotalCoins;
        txtCoins.text = totalCoins.ToString();
        // GetKey stays true while the key is held, so Exit is called on every such frame.
        if (Input.GetKey(KeyCode.Escape))
        {
            Exit();
        }
    }

    public void PlaySound()
    {
        GlobalAudioPlayer.audioPlayer.playSFX("ButtonSound");
    }

    public void ChangeMusisVolume()
    {
        if (settings != null)
        {
            settings.MusicVolume = musicSlider.value;
        }

        GameObject _objWithAudioSrc = GameObject.Find("Music");

        if (_objWithAudioSrc)
        {
            AudioSource _audioSrc = _objWithAudioSrc.GetComponent<AudioSource>();
            AudioItem _audioItem = GlobalAudioPlayer.audioPlayer.AudioList[0];
            _audioSrc.volume = _audioItem.volume * musicSlider.value;
        }

    }

    public void ChangeSoundVolume()
    {
        if (settings != null)
        {
            settings.SFXVolume = soundSlider.value;
        }
    }

    public void PlayLevel()
    {
        PlaySound();
        if (ConsoliAds.Instance.IsInterstitialAvailable(0))
            ConsoliAds.Instance.ShowInterstitial(0);
    }

    public void Multiplayer()
    {
        PlaySound();
        PlayerPrefs.SetString("SceneName", "Multiplayer");
        SceneManager.LoadScene(levelToLoad);

        if (ConsoliAds.Instance.IsInterstitialAvailable(4))
            ConsoliAds.Instance.ShowInterstitial(4);
    }

    public void Jungle()
    {
        PlaySound();
        PlayerPrefs.SetString("SceneName", "Jungle");
        SceneManager.LoadScene(levelToLoad);
    }

    public void FreeMode()
    {
        PlaySound();
        PlayerPrefs.SetString("SceneName", "FreeMode");
        SceneManager.LoadScene(levelToLoad);
    }

    public void Farm()
    {
        PlaySound();
        PlayerPrefs.SetString("SceneName", "Farm");
        SceneManager.LoadScene(levelToLoad);
    }

    public void Stunts()
    {
        PlaySound();
        PlayerPrefs.SetString("SceneName", "Platform");
        SceneManager.LoadScene(levelToLoad);
    }

    public void Snow()
    {
        PlaySound();
        // Read from preferences again instead of using the value cached in Awake, so a purchase
        // made since then unlocks the scene.
        isScenePurchased = PlayerPrefs.GetInt(Scene2.name, 0);
        if (isScenePurchased > 0)
        {
            PlayerPrefs.SetString("SceneName", "Snow");
            SceneManager.LoadScene(levelToLoad);
        }
        else
        {
            _btnSnowPurchase.SetActive(true);
        }
    }
    public void PurchaseSnowScene()
    {
        PlaySound();
        // totalCoins is refreshed from GlobalValue in each Update. Example: 12000 coins and the
        // default price of 10000 unlock the scene and leave 2000; with 9000 nothing happens and
        // the purchase button stays shown.
        if (totalCoins >= snowScenePrice)
        {
            PlayerPrefs.SetInt(Scene2.name, 1);
            GlobalValue.TotalCoins -= snowScenePrice;
            totalCoins = GlobalValue.TotalCoins;
            _btnSnowPurchase.SetActive(false);
        }
    }

    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void More()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void WatchVideo()
    {
        PlaySound();
    }
    public void WatchVideo1()
    {
        // If no rewarded video is ready, an interstitial is shown instead. The flag is raised
        // either way, so whichever ad event fires next pays the bonus.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(3))
            ConsoliAds.Instance.ShowRewardedVideo(3);
        else if (ConsoliAds.Instance.IsInterstitialAvailable(2))
            ConsoliAds.Instance.ShowInterstitial(2);
        reward = true;
    }

    public void onRewardedVideoCompleted()
    {
        PlaySound();
        // give coins
        if (reward)
        {
            GlobalValue.TotalCoins += watchVideoBonus;
            totalCoins = GlobalValue.TotalCoins;
            txtCoins.text = totalCoins.ToString();
            // Shows the scene buttons and the get-coins button again, as closeWatchAgain also
            // does.
            Scene1.SetActive(true);
            Scene2.SetActive(true);
            btnGetCoins.SetActive(true);
            Debug.Log("Sample: Event received : Rewarded Video Complete");
            reward = false;
        }
    }

    public void closeWatchAgain()
    {
        PlaySound();
        pnlWatchAgain.SetActive(false);
        Scene1.SetActive(true);
        Scene2.SetActive(true);
        btnGetCoins.SetActive(true);
    }

    public void ifVideoNotWatched()
    {
        Scene1.SetActive(true);
        Scene2.SetActive(true);
    }

}
