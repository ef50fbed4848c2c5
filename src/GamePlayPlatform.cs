/*
 * Runs one timed level of the platform mode. Awake turns on the level object chosen by the saved
 * level number and picks a random time limit. Update counts the limit down on the on-screen clock,
 * and when it runs out the fail sequence starts. The win and fail coroutines both hide the play
 * panels, stop the Music object's audio, add a random coin reward to the saved total and then fire
 * an inspector event. NextLevel moves the saved level number forward, or wraps it back to 0 after
 * the last level. The static ins, IsComplete and levelScore let other scripts reach this state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class GamePlayPlatform : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the active instance; a later Awake replaces it.
    /// </summary>
    public static GamePlayPlatform ins;
    /// <summary>
    /// Static, so it survives scene loads. Start resets it to false, and Update sets it true when
    /// the clock runs out so the fail sequence starts only once.
    /// </summary>
    public static bool IsComplete { get; set; }
    /// <summary>
    /// While true, ConvertTimer neither counts down nor redraws the clock; Pause and ILevelUp set
    /// it at once, ILevelFailed after its delay.
    /// </summary>
    public bool TimeStop { get; set; }
    public bool levelComplete { get; set; }

    public static int levelScore;
    private int totalScore;

    public static int levelNo = 1;
    [FoldoutGroup("Events")] public UnityEvent EventGameStart;
    [FoldoutGroup("Events")] public UnityEvent EventGamePause;
    [FoldoutGroup("Events")] public UnityEvent EventGameResume;
    [FoldoutGroup("Events")] public UnityEvent EventGameOver;
    [FoldoutGroup("Events")] public UnityEvent EventLevelUp;
    [FoldoutGroup("Events")] public UnityEvent EventSpecialOffer;
    
    public bool setCustomData;
    public int levelIndex;

    [TabGroup("Tabs", "GamePlay")] public GameObject player;
    [TabGroup("Tabs", "GamePlay")] public GameObject mainCam;
    [TabGroup("Tabs", "GamePlay")] [Range(15, 90)] public float minTime;
    [TabGroup("Tabs", "GamePlay")] [Range(60, 180)] public float maxTime;
    [TabGroup("Tabs", "Panels")] public GameObject pnlMain, pnlControls, CnvsRateUs;
    [TabGroup("Tabs", "Sliders")] public Slider musicSlider, soundSlider;
    [TabGroup("Tabs", "Text")] public Text txtLevelUpScore, txtFailScore, txtCoins, txtTime;
    [FoldoutGroup("Arrays")] public GameObject[] levelUpParticles;
    public GameObject[] levelFailParticles;
    /// <summary>
    /// Indexed directly by GlobalValue.LevelNo, whose default is 0, so every saved level number
    /// needs an entry; with two entries only levels 0 and 1 can be played.
    /// </summary>
    [FoldoutGroup("Arrays")] public Levels[] levels = new Levels[2];

    private string Message;

    private float myTimer;

    private GameSettings settings;

    public void Awake()
    {
        ins = this;
        levelNo = GlobalValue.LevelNo;
        Debug.Log("Level : " + levelNo);
        levels[levelNo].item.SetActive(true);
        // The float Random.Range can return either bound, so with minTime 30 and maxTime 90 the
        // limit is any value from 30 to 90 seconds.
        myTimer = Random.Range(minTime, maxTime);

        // ########### adding settings ###########

        settings = Resources.Load("GameSettings", typeof(GameSettings)) as GameSettings;
        // The sliders start from the stored volumes only when the GameSettings asset is found
        // under Resources; otherwise they keep their scene values.
        if (settings != null)
        {
            musicSlider.value = settings.MusicVolume;
            soundSlider.value = settings.SFXVolume;
        }
    }
    private void Start()
    {
        // Time.timeScale persists across scene loads, so it is set back to 1 here.
        Time.timeScale = 1;

        levelScore = 0;
        totalScore = GlobalValue.TotalCoins;
        txtCoins.text = totalScore.ToString();

        IsComplete = false;
        TimeStop = false;
        EventGameStart.Invoke();
    }
    private void Update()
    {
        // myTimer is never refilled, so once it reaches 0 the else branch runs every frame, and
        // the IsComplete check stops LevelFail from starting more than once.
        if (myTimer > 0)
        {
            ConvertTimer();
        }
        else if (myTimer <= 0 && IsComplete == false)
        {
            txtTime.text = "00:00";
            IsComplete = true;
            // The fail screen comes 3 seconds later, and the clock stays at 00:00 because
            // ConvertTimer is no longer called.
            LevelFail(3f);
        }
    }

    public void ConvertTimer()
    {
        if (!TimeStop)
        {
            myTimer -= Time.deltaTime;
            // Example: myTimer 125.3 gives minutes floor(2.09) = 02 and seconds floor(5.3) = 05,
            // shown as 02:05.
            string minutes = Mathf.Floor(myTimer / 60).ToString("00");
            // The seconds are floored like the minutes, so 59.6 seconds shows as "59".
            string seconds = Mathf.Floor(myTimer % 60).ToString("00");
            txtTime.text = minutes + ":" + seconds;
        }
    }

    public IEnumerator ILevelUp(float time)
    {
        TimeStop = true;

        pnlMain.SetActive(false);
        pnlControls.SetActive(false);

        yield return new WaitForSeconds(time);

        GameObject.Find("Music").GetComponent<AudioSource>().Stop();

        GlobalAudioPlayer.audioPlayer.playSFX("LevelUp");
        // Replaces any score gathered so far, so the reward is 100 plus 30 to 49, which is 130 to
        // 149 coins; the int Random.Range leaves out its upper bound.
        levelScore = 100;
        yield return new WaitForSeconds(4f);

        var randomValue = levelScore + Random.Range(30, 50);
        txtLevelUpScore.text = randomValue.ToString();

        GlobalValue.TotalCoins += randomValue;
        totalScore = GlobalValue.TotalCoins;

        // Odd level numbers show the rate panel, and its buttons fire EventLevelUp later; even
        // numbers, 0 included, fire it at once. Example: level 1 shows the panel, level 2 does
        // not.
        if (levelNo % 2 != 0 && levelNo != 0)
        {
            CnvsRateUs.SetActive(true);
        }
        else
        {
            EventLevelUp.Invoke();
        }
    }
    public IEnumerator ILevelFailed(float time)
    {
        yield return new WaitForSeconds(time);
        TimeStop = true;
        pnlMain.SetActive(false);
        pnlControls.SetActive(false);

        GameObject.Find("Music").GetComponent<AudioSource>().Stop();

        yield return new WaitForSeconds(1.5f);
        // With levelScore still at the 0 that Start set, the fail reward is 30 to 49 coins.
        var randomValue = levelScore + Random.Range(30, 50);
        txtFailScore.text = randomValue.ToString();

        GlobalValue.TotalCoins += randomValue;
        totalScore = GlobalValue.TotalCoins;

        GlobalAudioPlayer.audioPlayer.playSFX("LevelFail");

        EventGameOver.Invoke();
    }

    public void LevelUP(float time)
    {
        StartCoroutine(ILevelUp(time));
    }

    public void LevelFail(float time)
    {
        StartCoroutine(ILevelFailed(time));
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
            // Gameplay scales AudioList entry 1, where the menu uses entry 0; the clip's base
            // volume is multiplied by the slider, so 0.8 and 0.5 give 0.4.
            AudioItem _audioItem = GlobalAudioPlayer.audioPlayer.AudioList[1];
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

    public void Pause()
    {
        PlaySound();
        // Only the clock freezes; Time.timeScale stays the same, so anything else that should halt
        // has to react to EventGamePause.
        TimeStop = true;
        EventGamePause.Invoke();
    }

    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    /// <summary>
    /// Both rate panel buttons end by firing EventLevelUp, which carries on the flow that ILevelUp
    /// held back for odd levels.
    /// </summary>
    public void CancelRate()
    {
        PlaySound();
        CnvsRateUs.SetActive(false);
        EventLevelUp.Invoke();
    }

    public void LvlUpRate()
    {
        Rate();
        CnvsRateUs.SetActive(false);
        EventLevelUp.Invoke();
    }

    public void Resume()
    {
        PlaySound();
        TimeStop = false;
        EventGameResume.Invoke();
    }

    public void Restart()
    {
        PlaySound();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        if (ConsoliAds.Instance.IsInterstitialAvailable(2))
            ConsoliAds.Instance.ShowInterstitial(2);
    }

    public void Home()
    {
        PlaySound();
        SceneManager.LoadScene("MainMenu");
        if (ConsoliAds.Instance.IsInterstitialAvailable(0))
            ConsoliAds.Instance.ShowInterstitial(0);
    }

    public void NextLevel()
    {
        PlaySound();
        levelComplete = true;
        MarkLevelCompleted();
        if (ConsoliAds.Instance.IsInterstitialAvailable(1))
            ConsoliAds.Instance.ShowInterstitial(1);
    }

    #region Custom Methods
    private void MarkLevelCompleted()
    {
        // Moves forward while a later entry exists in levels, otherwise wraps to 0 and goes to the
        // main menu. With two entries, level 0 goes to 1 through the Loading scene and level 1
        // resets to 0.
        if (levelNo < levels.Length - 1)
        {
            GlobalValue.LevelNo++;
            // Writes Platform under SceneName, the same key the menu's mode buttons set before
            // they load a scene.
            PlayerPrefs.SetString("SceneName", "Platform");
            SceneManager.LoadScene("Loading");
        }
        else
        {
            GlobalValue.LevelNo = 0;
            SceneManager.LoadScene("MainMenu");
        }
    }
    #endregion

    /// <summary>
    /// Serializable so that each entry's name and level root object can be set in the inspector;
    /// Awake uses only item.
    /// </summary>
    [System.Serializable]
    public class Levels
    {
        public string name;
        public GameObject item;
    }
}
