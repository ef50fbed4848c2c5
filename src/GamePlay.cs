/*
 * Runs one quest of a level scene. Awake reads the quest index for the scene from PlayerPrefs,
 * places the player from saved or tagged coordinates, brings in the mate and cub, and scatters
 * food. Start then builds the HUD for the quest type, spawns animals, and either plays a cutscene
 * or types out the instruction. The level stays stopped through IsGameStop until Ok clears it, or
 * until Start or StartGame does when no instruction is shown; while it runs, Update checks the
 * quest's win or lose condition each frame. A finished quest runs ILevelUp or ILevelFailed, which
 * award coins and raise UnityEvents, and the button handlers pause, resume, save the player's
 * position and move to the next quest index, while the static ins, _questNo, _countFoodEat and
 * _questScore are reachable from other scripts and outlive scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Set to the newest instance in Awake, so other scripts reach the running level through it
    /// from that point on.
    /// </summary>
    public static GamePlay ins;

    [Space(15)]
    [Header("\t ==  Quest ==")]
    [Space(15)]
    public bool setPrefs;

     [System.Serializable]
        public class Quest{
            public string name;
            public GameObject item;
            public QuestType _questType;
            [ShowIf("_questType", QuestType.Distance)]
            public Distance dist;
            [ShowIf("_questType", QuestType.Distance)]
            public GameObject distanceOf;
            [ShowIf("_questType", QuestType.Distance)]
            public GameObject distanceFrom;
            [ShowIf("_questType", QuestType.Distance)]
            public float distance = 30;                    // distance
            [ShowIf("_questType", QuestType.Food)]
            public int totalEating = 1;                    // For food eating quest
            [ShowIf("_questType", QuestType.Food)]
            public int totalDrinking = 1;                   // For water drinking quest
            [ShowIf("_questType", QuestType.Enemy)]
            public QuestEnemy[] questEnemies;
            /// <summary>
            /// When set, Start spawns animals, unless a cutscene runs, in which case only StartGame
            /// does.
            /// </summary>
            public bool spawnEnemy = true;                   // For Enemy
            [ShowIf("spawnEnemy", true)]
            public bool _Limit;
            [ShowIf("_Limit", true)]
            public int Min= 10;
            [ShowIf("_Limit", true)]
            public int Max= 20;
            [ShowIf("_questType", QuestType.Time)]
            public int minTime = 60;                    // Minimum time for game over timer
            [ShowIf("_questType", QuestType.Time)]
            public int maxTime = 120;                     // Maximum Time for game over timer
            public bool spawnFood = true;
            public bool haveMate;
            public bool haveCub;
            /// <summary>
            /// When set, Awake places the player at the object tagged "Position" instead of the
            /// saved coordinates, and NextLevel and Home then skip SavePrefs.
            /// </summary>
            public bool startPos;
            public bool haveCutScene;
            [ShowIf("haveCutScene", true)]
            public GameObject cutScene;                     //cutScene  animation
            /// <summary>
            /// Only checked in a Distance quest with less: reaching the target starts
            /// ActionControl.PerformAction on ActionGO with the quest index instead of calling
            /// LevelUp.
            /// </summary>
            public bool hasAction;
            [ShowIf("hasAction",true)]
            public float actionWait;
            [ShowIf("hasAction",true)]
            public string actionMessage;
            public Transform otherCamPos;
            [Space(10)]
            [TextArea]
            public string instruction;
        }

        [System.Serializable]
        public class Enemy
        {
            public EnemyId _enemyId;
            public GameObject enemyObject;
            public Sprite _iconImg;
        }

        [System.Serializable]
        public class QuestEnemy
        {
            public EnemyId _id;
            public int _total;
        }
        public enum EnemyId
        {
            Rat,
            Rabbit,
            Capybara,
            Deer,   
            SwanDuck,
            PonyHorse,
            Scorpion,
            ViperSnake,
            Boar,
            Fox,
            Ibex,
            Moose,
            Horse,
            Elephant,
            Bear,
            IceBear,
            Wolf,
            Couger,
            Jaguar,
            Leopard,
            Panther,
            Tiger,
            Cat,
            Chicken,
            Cow,
            Dog,
            Goat,
            Pig,
            Sheep,
        }
        public enum QuestType
        {
            Food,
            Race,
            Time,
            Enemy,
            Distance,
            FreeMode
        }
        public enum Distance
        {
            greater,
            less,
        }
    private bool isComplete;
     /// <summary>
     /// Starts true, so Update does nothing until Start, StartGame or Ok clears it.
     /// </summary>
     private bool isGameStop = true;
    public bool IsGameStop
    {
        get
        {
            return isGameStop;
        }

        set
        {
            isGameStop = value;
        }
    }
     void Awake()
    {
        // Awake runs before any Start, so ins, _questNo and the player's placement are ready when
        // other components start.
        ins = this;
        tutorial = PlayerPrefs.GetInt("Tutorial", 0);
        // GameSettings comes from a Resources asset; when it loads, the sliders show its stored
        // volumes.
        settings = Resources.Load("GameSettings", typeof(GameSettings)) as GameSettings;
        if (settings != null)
        {
            musicSlider.value = settings.MusicVolume;
            soundSlider.value = settings.SFXVolume;
        }

        string activeSceneName = SceneManager.GetActiveScene().name;
        // The first matching name part wins. A missing key reads as 0, the first quest, and a
        // scene name with none of these parts leaves _questNo at the value it already holds, since
        // the field is static.
        if (activeSceneName.Contains("Jungle"))
        {

            _questNo = PlayerPrefs.GetInt("Quest");
        }
        else if (activeSceneName.Contains("Snow"))
        {

            _questNo = PlayerPrefs.GetInt("SnowQuest");
        }
        else if (activeSceneName.Contains("Farm"))
        {

            _questNo = PlayerPrefs.GetInt("FarmQuest");
        }
        else if (activeSceneName.Contains("Free"))
        {

            _questNo = PlayerPrefs.GetInt("FreeMode");
        }

        // The quest's item is optional; an unset one is simply not activated.
        if (quests[_questNo].item)
        {
            quests[_questNo].item.SetActive(true);
        }

        print("Quest : " + (_questNo + 1));

        if (quests[_questNo].startPos)
        {
            lastPos = GameObject.FindGameObjectWithTag("Position").transform.position;
            lastRot = GameObject.FindGameObjectWithTag("Position").transform.rotation;
        }
        else
        {
            // GetLastPos fills lastPos and lastRot from this scene's saved keys, or from default
            // coordinates when none are saved.
            GetLastPos();
        }
        player.transform.position = lastPos;
        player.transform.rotation = lastRot;


        // The mate and cub are moved to their markers before they are activated.
        if (quests[_questNo].haveMate == true)
        {
            Mate.transform.position = matePos.position;
            Mate.transform.rotation = matePos.rotation;
            Mate.SetActive(true);
        }
        if (quests[_questNo].haveCub == true)
        {
            Cub.transform.position = cubPos.position;
            Cub.transform.rotation = cubPos.rotation;
            Cub.SetActive(true);
        }

        if (quests[_questNo]._questType == QuestType.Distance)
        {
            if (quests[_questNo].dist == Distance.less)
            {
                player.GetComponent<PlayerController>().pointingArrow.SetActive(true);
                player.GetComponentInChildren<LookAtStraight>().target = quests[_questNo].distanceFrom.transform;
            }
        }

        // Food is placed here in Awake, before Start spawns animals.
        if (quests[_questNo].spawnFood)
        {
            SpawnFood();
        }





    }

    void Start()
    {

        // Time.timeScale is global and survives scene loads, so a level entered from the pause
        // menu would otherwise still run almost frozen.
        Time.timeScale = 1;
        IsGameStop = true;
        totalCoins = GlobalValue.TotalCoins;
        // The static counters keep their values across scene loads, so each level start clears
        // them; the enemy counts go through their setters.
        _questScore
            = _countFoodEat
            = CountEnemy1
            = CountEnemy2
            = CountEnemy3
            = 0;

        if (quests[_questNo]._questType == QuestType.Enemy)
        {
            // Slots beyond the quest's list keep a total of 0, which Update's check 0 >= 0 already
            // meets, so a quest with one animal completes on that animal's count alone.
            _totalEnemy1 = _totalEnemy2 = _totalEnemy3 = 0;
            _totalEnemy1 = quests[_questNo].questEnemies[0]._total;
            txtTotal1.text = _totalEnemy1.ToString();
             // quest1 to quest3 hold indexes into enemies, found by QuestSetting, and select both
             // the HUD icon and the prefab SpawnEnemies uses.
             quest1 = QuestSetting(0);
            icon1.sprite = enemies[quest1]._iconImg;
            item1.SetActive(true);

            int qLength = quests[_questNo].questEnemies.Length;



            if (qLength > 1)
            {
                _totalEnemy2 = quests[_questNo].questEnemies[1]._total;
                txtTotal2.text = _totalEnemy2.ToString();
                quest2 = QuestSetting(1);
                icon2.sprite = enemies[quest2]._iconImg;

                item2.SetActive(true);

            }

            if (qLength > 2)
            {
                _totalEnemy3 = quests[_questNo].questEnemies[2]._total;

                txtTotal3.text = _totalEnemy3.ToString();
                quest3 = QuestSetting(2);
                icon3.sprite = enemies[quest3]._iconImg;
                item3.SetActive(true);

            }
        }
        else
        {
            // Other quest types show their instruction text in the quest panel instead of
            // counters.
            questIns.SetActive(true);
            txtIns.text = quests[_questNo].instruction;
        }

        if (quests[_questNo]._questType == QuestType.Race)
        {
            imgCheckPoints.SetActive(true);
            // The checkpoint total comes from RaceManager.ins, which must already exist when Start
            // runs.
            txtTotalCheckpoints.text = RaceManager.ins.totalCheckpoints.ToString();

        }
        else
        if (quests[_questNo]._questType == QuestType.Time)
        {
            imgTime.SetActive(true);
            // Random.Range with ints leaves out the maximum, so the timer is a whole number of
            // seconds from minTime to maxTime - 1, for example 60 to 119 with the defaults.
            myTimer = Random.Range(quests[_questNo].minTime, quests[_questNo].maxTime);
        }

        // With a cutscene, the level stays stopped and no animals are spawned here; StartGame
        // holds the same spawning and instruction steps for a later call.
        if (quests[_questNo].haveCutScene == true && quests[_questNo].cutScene != null)
        {
            quests[_questNo].cutScene.SetActive(true);
        }
        else
        {
            if (quests[_questNo].spawnEnemy)
            {
                SpawnEnemies();
            }
            // With an instruction, the game stays stopped while Wait_String types it and until Ok
            // runs; with none, or in FreeMode, play starts at once.
            if (quests[_questNo].instruction != string.Empty
            && quests[_questNo]._questType != QuestType.FreeMode)
            {
                pnlIns.SetActive(true);
                StartCoroutine(Wait_String(quests[_questNo].instruction));
            }
            else
            {
                IsGameStop = false;
                EventGameStart.Invoke();
            }
        }

    }

    /// <summary>
    /// Searches enemies for the entry whose id matches the questIndex-th target of the current
    /// quest and returns its position in that array, or -1 when none matches. Example: a Tiger
    /// target with Tiger at position 4 of enemies gives 4.
    /// </summary>
    int QuestSetting(int questIndex)
    {
        int index = -1;
        for (int i = 0; i < enemies.Length; i++)
        {
            if (quests[_questNo].questEnemies[questIndex]._id == enemies[i]._enemyId)
            {
                index = i;
                break;
            }
        }
        return index;
    }


    void Update()
    {
        // Coins are shown every frame, even while stopped; everything below runs only while a
        // player exists and the game isn't stopped.
        txtCash.text = totalCoins.ToString();
        if (player == null || IsGameStop)
            return;

        if (quests[_questNo]._questType == QuestType.Distance)
        {
            float dist = Vector3.Distance(quests[_questNo].distanceFrom.transform.position, quests[_questNo].distanceOf.transform.position);
            // IsComplete guards each branch, and ILevelUp sets IsGameStop at once, so a condition
            // that stays true triggers only one level-up.
            if (quests[_questNo].dist == Distance.greater && dist >= quests[_questNo].distance && IsComplete == false)
            {
                print("Quest Complete");
                IsComplete = true;
                LevelUp(2f);
            }
            else if (quests[_questNo].dist == Distance.less && dist <= quests[_questNo].distance && IsComplete == false)
            {
                // Example: with a distance of 30, a gap of 29.5 units meets less, and hasAction
                // then hands the outcome to the ActionControl coroutine.
                if (quests[_questNo].hasAction == true)
                {
                    StartCoroutine(ActionGO.GetComponent<ActionControl>().PerformAction(_questNo));
                }
                else
                {
                    LevelUp(2f);
                }
                print("Quest Complete");
                IsComplete = true;
            }

        }
        else if (quests[_questNo]._questType == QuestType.Food)
        {
            // Completes once _countFoodEat, raised by EatFood, reaches totalEating; the level-up
            // sequence then starts after 7 seconds.
            if (_countFoodEat < quests[_questNo].totalEating || IsComplete == true) return;

            print("Quest Complete");
            IsComplete = true;
            LevelUp(7);
        }
        else if (quests[_questNo]._questType == QuestType.Enemy)
        {
            txtCount1.text = _countEnemy1.ToString();
            txtCount2.text = _countEnemy2.ToString();
            txtCount3.text = _countEnemy3.ToString();
            // Example: totals of 3, 2 and 0 complete when the first two counts reach 3 and 2; the
            // labels refresh every frame.
            if (_countEnemy1 >= _totalEnemy1 &&
                 _countEnemy2 >= _totalEnemy2 &&
                _countEnemy3 >= _totalEnemy3 &&
                IsComplete == false)
            {
                print("Quest Complete");
                IsComplete = true;
                LevelUp(12);
            }
        }
        else if (quests[_questNo]._questType == QuestType.Time)
        {
            // Counts down only while above zero; the first frame at or below zero shows 00:00,
            // marks the quest done and starts LevelFail.
            if (myTimer > 0)
            {
                ConvertTimer();
            }
            else if (isComplete == false)
            {
                txtTime.text = "00:00";
                isComplete = true;
                LevelFail(5);
            }
        }
    }
    public bool IsComplete
    {
        get
        {
            return isComplete;
        }


        set
        {
            isComplete = value;
        }
    }
    /// <summary>
    /// Subtracts the frame time and writes minutes and seconds. Example: 75.4 seconds gives 75.4 /
    /// 60 = 1.26, floored to "01", and 75.4 % 60 = 15.4, floored to "15", so "01:15".
    /// </summary>
    public void ConvertTimer()
    {
        if (!IsGameStop)
        {
            myTimer -= Time.deltaTime;
            string min = Mathf.Floor(myTimer / 60).ToString("00");
            // The seconds are floored like the minutes, so 59.6 shows as "59".
            string sec = Mathf.Floor(myTimer % 60).ToString("00");
            txtTime.text = min + ":" + sec;
        }
    }
    /// <summary>
    /// Runs the spawning and instruction steps that Start skips when a cutscene plays.
    /// </summary>
    public void StartGame()
    {
        if (quests[_questNo].spawnEnemy)
        {
            SpawnEnemies();
        }
        if (quests[_questNo].instruction != string.Empty)
        {
            pnlIns.SetActive(true);
            StartCoroutine(Wait_String(quests[_questNo].instruction));
        }
        else
        {
            IsGameStop = false;
            EventGameStart.Invoke();
        }
    }
    /// <summary>
    /// Static, so it keeps the quest index across scene loads; MarkLevelCompleted advances it and
    /// Awake reloads it from PlayerPrefs.
    /// </summary>
    public static int _questNo = 1;
    /// <summary>
    /// Static food counter that EatFood raises and Start resets.
    /// </summary>
    public static int _countFoodEat;
    private int _countEnemy1;
    private int _countEnemy2;
    private int _countEnemy3;
    public int CountEnemy1
    {
        get
        {
            return _countEnemy1;
        }

        set
        {
            _countEnemy1 = value;
        }
    }
    public int CountEnemy2
    {
        get
        {
            return _countEnemy2;
        }

        set
        {
            _countEnemy2 = value;
        }
    }
    public int CountEnemy3
    {
        get
        {
            return _countEnemy3;
        }

        set
        {
            _countEnemy3 = value;
        }
    }

    private int _totalEnemy1;
    private int _totalEnemy2;
    private int _totalEnemy3;
    /// <summary>
    /// Indexes into enemies for targets one to three, set by QuestSetting in Start and read by
    /// SpawnEnemies.
    /// </summary>
    private int quest1;
    private int quest2;
    private int quest3;
    /// <summary>
    /// Static bonus added to the random coin award in both ILevelUp and ILevelFailed; Start resets
    /// it to 0.
    /// </summary>
    public static int _questScore;


    private int totalCoins;

    [FoldoutGroup("Player, Allies")]
    public GameObject player;
    [FoldoutGroup("Player, Allies")]
    public GameObject Mate;
    [FoldoutGroup("Player, Allies")]
    public GameObject Cub;
    [FoldoutGroup("Player, Allies")]
    public Transform matePos;
    [FoldoutGroup("Player, Allies")]
    public Transform cubPos;

    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject pnlMain;

    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject pnlLevelUp;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject pnlFailed;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject pnlPause;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject pnlIns;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject pnlLvlUpRate;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject pnlMsg;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject map;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject Controls;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject btnOK;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject imgTime;
    [TabGroup("Quest", "Pop ups", false, 0)]
    public GameObject imgCheckPoints;

    [TabGroup("Quest", "Sliders", false, 0)]
    public Slider musicSlider;
    [TabGroup("Quest", "Sliders", false, 0)]
    public Slider soundSlider;

    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txt_LvlUp;
    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txt_LvlFail;
    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txt_Ins;
    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txt_Msg;
    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txtTime;
    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txtCash;
    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txtCountCheckpoints;
    [TabGroup("Quest", "PopUps Text", false, 0)]
    public Text txtTotalCheckpoints;

    [TabGroup("Quest", "QuestText", false, 0)]
    public Text txtCount1;
    [TabGroup("Quest", "QuestText", false, 0)]
    public Text txtCount2;
    [TabGroup("Quest", "QuestText", false, 0)]
    public Text txtCount3;
    [TabGroup("Quest", "QuestText", false, 0)]
    public Text txtTotal1;
    [TabGroup("Quest", "QuestText", false, 0)]
    public Text txtTotal2;
    [TabGroup("Quest", "QuestText", false, 0)]
    public Text txtTotal3;
    [TabGroup("Quest", "QuestText", false, 0)]
    public Text txtIns;

    [TabGroup("Quest", "Quest UI", false, 0)]
    public GameObject pnlQuest;
    [TabGroup("Quest", "Quest UI", false, 0)]
    public GameObject questIns;
    [TabGroup("Quest", "Quest UI", false, 0)]
    public GameObject item1;
    [TabGroup("Quest", "Quest UI", false, 0)]
    public GameObject item2;
    [TabGroup("Quest", "Quest UI", false, 0)]
    public GameObject item3;
    [TabGroup("Quest", "Quest UI", false, 0)]
    public Image icon1;
    [TabGroup("Quest", "Quest UI", false, 0)]
    public Image icon2;
    [TabGroup("Quest", "Quest UI", false, 0)]
    public Image icon3;

    [FoldoutGroup("\t == Other ==")]
    public GameObject Pooled;
    [FoldoutGroup("\t == Other ==")]
    public GameObject mainCam;
    [FoldoutGroup("\t == Other ==")]
    public GameObject ActionGO;

    [FoldoutGroup("\t == Other ==")]
    public Transform foodPos;
    [FoldoutGroup("\t == Other ==")]
    public Transform enemyPos;

    [FoldoutGroup("\t == Other ==")]
    public Transform playerParticlPos;

    /// <summary>
    /// Each food spot gets a prefab picked at random from this array.
    /// </summary>
    [FoldoutGroup("\t == Other ==")]
    public GameObject[] foodZones;
    [FoldoutGroup("\t == Other ==")]
    public GameObject[] particles;
    [FoldoutGroup("\t == Other ==")]
    public Enemy[] enemies;
    /// <summary>
    /// SpawnFood draws a count from minFood up to the spot array length minus one, and minEnemy
    /// does the same for animals when a quest has no limit.
    /// </summary>
    [FoldoutGroup("\t == Other ==")]
    public int minFood = 15;
    [FoldoutGroup("\t == Other ==")]
    public int minEnemy = 13;

    string Message;
    /// <summary>
    /// Remaining seconds of a Time quest, kept as a float so Time.deltaTime can be subtracted each
    /// frame.
    /// </summary>
    private float myTimer;
    private Vector3 lastPos;
    private Quaternion lastRot;

    GameSettings settings;

    /// <summary>
    /// Indexed by _questNo; MarkLevelCompleted wraps back to 0 after the last entry.
    /// </summary>
    [ListDrawerSettings(ShowIndexLabels = true, ListElementLabelName = "name")]
    public Quest[] quests = new Quest[2];

    /// <summary>
    /// Start, StartGame and Ok raise EventGameStart; Pause, Resume and ILevelFailed raise the
    /// pause, resume and game-over events, and ILevelUp or ILevelUpRate raises EventLevelUp.
    /// </summary>
    [FoldoutGroup("\t == Events ==")]
    public UnityEvent EventGameStart, EventGamePause, EventGameResume, EventGameOver, EventLevelUp, EventHideGUI, EventShowGUI;

    int tutorial;
    public int qNo = 1;
    
    /// <summary>
    /// Starts true, so the first QuestShowHide call plays the hide animation "QuestShowHideR".
    /// </summary>
    private bool isVisible = true;
   
    
    /// <summary>
    /// Reads this scene's saved position and Euler angles with per-scene defaults; GetFloat returns
    /// the given default for a missing key, and 0 for the rotation keys that have none.
    /// </summary>
    void GetLastPos()
    {
        string activeSceneName = SceneManager.GetActiveScene().name;
        if (activeSceneName.Contains("Jungle"))
        {
                lastPos.x = PlayerPrefs.GetFloat("PosX", 370.7f);
                lastPos.y = PlayerPrefs.GetFloat("PosY", 2.65f);
                lastPos.z = PlayerPrefs.GetFloat("PosZ", 892.3f);
                // Until the last line, lastRot's x, y and z hold Euler degrees, not quaternion
                // parts, and Quaternion.Euler then builds the real rotation. Example: no saved
                // Jungle keys give (0, 180, 0), a half turn about y.
                lastRot.x = PlayerPrefs.GetFloat("RotX");
                lastRot.y = PlayerPrefs.GetFloat("RotY", 180);
                lastRot.z = PlayerPrefs.GetFloat("RotZ");
                
        }
        else
        if (activeSceneName.Contains("Snow"))
        {
                lastPos.x = PlayerPrefs.GetFloat("SnowPosX", 339.8f);
                lastPos.y = PlayerPrefs.GetFloat("SnowPosY", 14.872f);
                lastPos.z = PlayerPrefs.GetFloat("SnowPosZ", 90.141f);
                lastRot.x = PlayerPrefs.GetFloat("SnowRotX");
                lastRot.y = PlayerPrefs.GetFloat("SnowRotY");
                lastRot.z = PlayerPrefs.GetFloat("SnowRotZ");
               
        }
        else
        if (activeSceneName.Contains("Farm"))
        {
                lastPos.x = PlayerPrefs.GetFloat("FarmPosX", -43);
                lastPos.y = PlayerPrefs.GetFloat("FarmPosY", 37.3f);
                lastPos.z = PlayerPrefs.GetFloat("FarmPosZ", 433.48f);
                lastRot.x = PlayerPrefs.GetFloat("FarmRotX");
                lastRot.y = PlayerPrefs.GetFloat("FarmRotY",180);
                lastRot.z = PlayerPrefs.GetFloat("FarmRotZ");
              
        }
        else
        if (activeSceneName.Contains("Free"))
        {
                lastPos.x = PlayerPrefs.GetFloat("FreePosX", 370.7f);
                lastPos.y = PlayerPrefs.GetFloat("FreePosY", 2.65f);
                lastPos.z = PlayerPrefs.GetFloat("FreePosZ", 892.3f);
                lastRot.x = PlayerPrefs.GetFloat("FreeRotX");
                
                lastRot.y = PlayerPrefs.GetFloat("FreeRotY",180);
                lastRot.z = PlayerPrefs.GetFloat("FreeRotZ");
               

        }
        lastRot = Quaternion.Euler(lastRot.x, lastRot.y, lastRot.z);
    }

    /// <summary>
    /// Stops the game at once, waits the given seconds, stops the object named "Music", plays the
    /// level-up sound and waits one more second before awarding coins.
    /// </summary>
    public IEnumerator ILevelUp(float time)
    {
        print("LevelUp");
        IsGameStop = true;
        yield return new WaitForSeconds(time);
        GameObject.Find("Music").GetComponent<AudioSource>().Stop();
        GlobalAudioPlayer.audioPlayer.playSFX("LevelUp");
        yield return new WaitForSeconds(1);
        // Random.Range with ints leaves out 350, so with _questScore 0 the award is 250 to 349
        // coins, added to GlobalValue.TotalCoins and shown in the level-up text.
        int earn = _questScore + Random.Range(250, 350);
        GlobalValue.TotalCoins += earn;
        txt_LvlUp.text = earn.ToString();
        // Every third quest index, except 0, shows the rate panel instead of the normal level-up.
        // The coins are awarded and shown only here; ILevelUpRate shows the level-up when that
        // panel closes.
        if ((_questNo % 3 == 0) && _questNo != 0)
        {
            pnlMain.SetActive(false);
            Controls.SetActive(false);
            map.GetComponentInChildren<Canvas>().enabled = false;
            pnlLvlUpRate.SetActive(true);
        }
        else
        {
            EventLevelUp.Invoke();
        }
    }
    public IEnumerator ILevelFailed(float time)
    {
        // The game keeps running for the given time before it stops, so the failure moment stays
        // visible.
        yield return new WaitForSeconds(time);
        IsGameStop = true;
        GameObject.Find("Music").GetComponent<AudioSource>().Stop();
        GlobalAudioPlayer.audioPlayer.playSFX("LevelFail");
        yield return new WaitForSeconds(1.5f);
        // Same scheme as the level-up: 50 to 74 coins, plus _questScore.
        int earn = _questScore + Random.Range(50, 75);
        GlobalValue.TotalCoins += earn;
        txt_LvlFail.text = earn.ToString();
        EventGameOver.Invoke();
    }
    /// <summary>
    /// Waits half a second of scaled time, then raises EventLevelUp; CancelRate and LvlUpRate both
    /// start it.
    /// </summary>
    public IEnumerator ILevelUpRate()
    {
        yield return new WaitForSeconds(0.5f);
        EventLevelUp.Invoke();
    }
    /// <summary>
    /// Types the text one character per 0.05 seconds of scaled time, so 40 characters take 2
    /// seconds, then shows btnOK.
    /// </summary>
    IEnumerator Wait_String(string s)
    {
        Message = s;
        txt_Ins.text = string.Empty;
        foreach (char letter in Message)
        {
            txt_Ins.text += letter;
            yield return new WaitForSeconds(0.05f);
        }

        btnOK.SetActive(true);

    }

    #region Buttons

    /// <summary>
    /// LevelUp and LevelFail run their coroutines on this component, so the sequences stop if it is
    /// disabled or destroyed.
    /// </summary>
    public void LevelUp(float time)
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
    /// <summary>
    /// The time scale is near zero, not zero, so WaitForSeconds and scaled animations still
    /// advance, about a thousand times slower.
    /// </summary>
    public void Pause()
    {

        PlaySound();
        IsGameStop = true;
        Time.timeScale = 0.00099f;
        EventGamePause.Invoke();
    }
    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.evrebex.leopard.simulator.fantasy.jungle");
    }
    /// <summary>
    /// Restores normal speed before raising the resume event, then shows the interstitial ad for
    /// slot 1 when one is ready.
    /// </summary>
    public void Resume()
    {
        PlaySound();
        Time.timeScale = 1;
        IsGameStop = false;
        EventGameResume.Invoke();
        if (ConsoliAds.Instance.IsInterstitialAvailable(1))
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
    }
    /// <summary>
    /// Reloads the current scene by build index; Start then resets the time scale and the static
    /// counters.
    /// </summary>
    public void Restart()
    {
        PlaySound();
        if (ConsoliAds.Instance.IsInterstitialAvailable(2))
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// The position is saved only when leaving from the pause or level-up panel, and only if the
    /// quest doesn't use startPos.
    /// </summary>
    public void Home()
    {
        PlaySound();
        if (pnlPause.activeInHierarchy || pnlLevelUp.activeInHierarchy)
        {
            if (!quests[_questNo].startPos)
            {
                SavePrefs();
            }
        }
        // LoadScene finishes on a later frame, so the ad check below still runs.
        SceneManager.LoadScene("MainMenu");
        if (ConsoliAds.Instance.IsInterstitialAvailable(4))
        {
            ConsoliAds.Instance.ShowInterstitial(4);
        }
    }
    /// <summary>
    /// Saves the position unless startPos applies, then advances the quest index and loads the
    /// Loading scene.
    /// </summary>
    public void NextLevel()
    {
        PlaySound();
        if (ConsoliAds.Instance.IsInterstitialAvailable(1))
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        if (!quests[_questNo].startPos)
            SavePrefs();
        MarkLevelCompleted();
    }
    void MarkLevelCompleted()
    {

        // Example: with 10 quests, index 4 becomes 5 and index 9 wraps to 0.
        if ((_questNo + 1) < quests.Length)
        {
            _questNo += 1;
            print(_questNo);
        }
        else
        {
            _questNo = 0;
            print(_questNo);
        }
        // Any scene that is neither Jungle nor Farm writes to SnowQuest, except the Free scene,
        // which writes "FreeMode", where Awake reads its index.
        string activeSceneName = SceneManager.GetActiveScene().name;
        if (activeSceneName.Contains("Jungle"))
        {
            PlayerPrefs.SetInt("Quest", _questNo);
        }
        else
        if (activeSceneName.Contains("Farm"))
        {
            PlayerPrefs.SetInt("FarmQuest", _questNo);
        }
        else
        {
            PlayerPrefs.SetInt(activeSceneName.Contains("Free") ? "FreeMode" : "SnowQuest", _questNo);
        }

        SceneManager.LoadScene("Loading");
    }
    /// <summary>
    /// Both close the rate panel and show the level-up half a second later; LvlUpRate first opens
    /// the store page through Rate.
    /// </summary>
    public void CancelRate()
    {
        pnlLvlUpRate.SetActive(false);
        StartCoroutine(ILevelUpRate());
    }
    public void LvlUpRate()
    {
        Rate();
        pnlLvlUpRate.SetActive(false);
        StartCoroutine(ILevelUpRate());
    }
    /// <summary>
    /// Raises the start event before clearing IsGameStop; a Race quest also starts RaceManager's
    /// race here.
    /// </summary>
    public void Ok()
    {
        EventGameStart.Invoke();
        IsGameStop = false;
        if (quests[_questNo]._questType == QuestType.Race)
        {
            StartCoroutine(RaceManager.ins.StartRace());
        }
    }

    /// <summary>
    /// Stores the slider value in GameSettings and sets the Music object's volume to the second
    /// AudioList entry's base volume times the slider, so a base of 0.8 and a slider at 0.5 give
    /// 0.4.
    /// </summary>
    public void ChangeMusisVolume()
    {
        if (settings != null)
        {
            settings.MusicVolume = musicSlider.value;
        }
        GameObject music = GameObject.Find("Music");
        if (music)
        {
            AudioSource musicSource = music.GetComponent<AudioSource>();
            AudioItem item = GlobalAudioPlayer.audioPlayer.AudioList[1];
            musicSource.volume = item.volume * musicSlider.value;
        }

    }
    /// <summary>
    /// Only stores the value; no audio source is changed here.
    /// </summary>
    public void ChangeSoundVolume()
    {
        if (settings != null)
        {
            settings.SFXVolume = soundSlider.value;
        }
    }
    public void QuestShowHide()
    {
        Animator anim = pnlQuest.GetComponent<Animator>();
        isVisible = !isVisible;
        if (isVisible)
        {
            anim.Play("QuestShowHide");
        }
        else
        {
            anim.Play("QuestShowHideR");
        }
    }
    /// <summary>
    /// Turns the given camera off and the main camera on; the panels that iCamSwitchOff hid stay
    /// hidden.
    /// </summary>
    public void iCamSwitchOn(GameObject camOff)
    {
        camOff.SetActive(false);
        mainCam.SetActive(true);
    }
    /// <summary>
    /// Hides the main camera, the main panel and the controls, then turns the given camera on.
    /// </summary>
    public void iCamSwitchOff(GameObject camera)
    {
        mainCam.SetActive(false);
        pnlMain.SetActive(false);
        Controls.SetActive(false);
        camera.SetActive(true);

    }
    /// <summary>
    /// Each eaten item raises the static counter by 1 and passes 50 to the player's Eat.
    /// </summary>
    public void EatFood()
    {
        GlobalAudioPlayer.audioPlayer.playSFX("Eating");
        _countFoodEat += 1;
        player.GetComponent<PlayerController>().Eat(50f);
    }
    /// <summary>
    /// The food spots are the Transforms under foodPos. Random.Range with ints leaves out
    /// foods.Length, so the drawn count always fits the spots, given at least minFood child spots.
    /// Example: 20 spots give foods.Length 21 and a count of 15 to 20.
    /// </summary>
    public void SpawnFood()
    {
        Transform[] foods = foodPos.GetComponentsInChildren<Transform>();
         int rand = Random.Range(minFood, foods.Length);
        int firstItem = 1;


        // Shuffled spot indexes 1 to rand, so no two items share a spot and index 0 is never used;
        // the array also holds foodPos's own Transform.
        int[] indexes = UniqueRandomNumbers(firstItem, rand);
        for (int i = 0; i < rand; i++)
        {
            GameObject food = Instantiate(foodZones[Random.Range(0, foodZones.Length)], foods[indexes[i]].position, foods[indexes[i]].rotation);
            food.SetActive(true);
            food.transform.parent = Pooled.transform;
            // In a Food quest, each item also turns on its minimap marker.
            if (quests[_questNo]._questType == QuestType.Food)
                food.GetComponent<bl_MiniMapItem>().enabled = true;
        }
    }
     /// <summary>
     /// A quest with _Limit draws a count from Min to Max - 1, and others from minEnemy to the spot
     /// count minus one; the spots are the Transforms under enemyPos, shuffled as in SpawnFood.
     /// </summary>
     public void SpawnEnemies()
        {
            Transform[] enemy = enemyPos.GetComponentsInChildren<Transform>();
            int rand;
            if(quests[_questNo]._Limit)
            {
                rand = Random.Range(quests[_questNo].Min,quests[_questNo].Max);
            }else{
                rand = Random.Range(minEnemy, enemy.Length);
            }
            int firstItem = 1;
            int[] indexes = UniqueRandomNumbers(firstItem, rand);

            print("limit : "+rand);

            int loopLength= quests[_questNo].questEnemies.Length;

            // In an Enemy quest, the inner loop fills the next positions with target animals while
            // i is below each running threshold, and then one random animal takes the next
            // position. Example: one target with a total of 3 fills positions 0 to 3, and random
            // animals fill every later one. Totals of 3 and 2 put the second target at 4 to 6,
            // provided enemies has at least 7 entries, since each inner pass places at most one
            // animal per entry.
            for (int i = 0; i < rand; i++)
            {
                if (quests[_questNo]._questType == QuestType.Enemy)
                {
                    for (int j = 0; j < enemies.Length && i < rand; j++)
                    {
                        if (i < _totalEnemy1 + 1)
                        {
                            GameObject enemyQ = Instantiate(enemies[quest1].enemyObject, enemy[indexes[i]].position, enemy[indexes[i]].rotation, Pooled.transform);
                            enemyQ.SetActive(true);
                            i++;
                        }
                        else
                        if (loopLength > 1 && i < _totalEnemy1 + _totalEnemy2 + 2)
                        {
                            GameObject enemyQ = Instantiate(enemies[quest2].enemyObject, enemy[indexes[i]].position, enemy[indexes[i]].rotation, Pooled.transform);
                            enemyQ.SetActive(true);
                            i++;
                        }
                        else
                        if (loopLength > 2 && i < _totalEnemy1 + _totalEnemy2 + _totalEnemy3 + 3)
                        {
                            GameObject enemyQ = Instantiate(enemies[quest3].enemyObject, enemy[indexes[i]].position, enemy[indexes[i]].rotation, Pooled.transform);
                            enemyQ.SetActive(true);
                            i++;
                        }
                    }

                    // The inner loop may have advanced i up to rand, where no spot is left for the
                    // random animal.
                    if (i >= rand) break;
                    GameObject enemyQrd = Instantiate(enemies[Random.Range(0, enemies.Length)].enemyObject, enemy[indexes[i]].position, enemy[indexes[i]].rotation, Pooled.transform);
                    enemyQrd.SetActive(true);
                }
                else
                {
                    // Other quest types fill every spot with an animal picked at random from
                    // enemies.
                    GameObject enemyQ = Instantiate(enemies[Random.Range(0, enemies.Length)].enemyObject, enemy[indexes[i]].position, enemy[indexes[i]].rotation, Pooled.transform);
                    enemyQ.SetActive(true);
                }



            }
        }
         /// <summary>
         /// FindGameObjectsWithTag counts only active objects. Fewer than 5 animals tagged
         /// "Respawn" or 5 items tagged "Food" triggers a whole new batch, not just the missing
         /// ones.
         /// </summary>
         public void CheckRespawn()
    {
        GameObject[] enemy = GameObject.FindGameObjectsWithTag("Respawn");
        if (enemy.Length < 5)
        {
            SpawnEnemies();
        }
        GameObject[] food = GameObject.FindGameObjectsWithTag("Food");
        if (food.Length < 5)
        {
            SpawnFood();
        }
    }

    /// <summary>
    /// Inside-out Fisher–Yates shuffle that returns the numbers min to min + limit - 1, each once,
    /// in random order. Example with min 1 and limit 3: i = 0 gives [1,0,0], i = 1 with randIndex 0
    /// gives [2,1,0], and i = 2 with randIndex 1 gives [2,3,1]. A limit of 0 returns an empty
    /// array.
    /// </summary>
    public int[] UniqueRandomNumbers(int min, int limit)
        {
            int[] numbers = new int[limit];

            for (int i = 0; i < limit; i++)
            {
                int randIndex = Random.Range(0, i + 1);
                numbers[i] = numbers[randIndex];
                numbers[randIndex] = min + i;
            }
            return numbers;
        }
    #endregion

    /// <summary>
    /// Writes the player's position and Euler angles under this scene's key names, the ones
    /// GetLastPos reads, and then the hunger value.
    /// </summary>
    public void SavePrefs()
    {
        float posX = player.transform.position.x;
        float posY = player.transform.position.y;
        float posZ = player.transform.position.z;
        // These are the Euler angles in degrees, as GetLastPos's defaults are. GetLastPos turns
        // them back into a rotation.
        float rotX = player.transform.eulerAngles.x;
        float rotY = player.transform.eulerAngles.y;
        float rotZ = player.transform.eulerAngles.z;


        string activeSceneName = SceneManager.GetActiveScene().name;
        if (activeSceneName.Contains("Jungle"))
        {
            PlayerPrefs.SetFloat("PosX", posX);
            PlayerPrefs.SetFloat("PosY", posY);
            PlayerPrefs.SetFloat("PosZ", posZ);
            PlayerPrefs.SetFloat("RotX", rotX);
            PlayerPrefs.SetFloat("RotY", rotY);
            PlayerPrefs.SetFloat("RotZ", rotZ);
           
        }
        else
        if (activeSceneName.Contains("Farm"))
        {
            PlayerPrefs.SetFloat("FarmPosX", posX);
            PlayerPrefs.SetFloat("FarmPosY", posY);
            PlayerPrefs.SetFloat("FarmPosZ", posZ);
            PlayerPrefs.SetFloat("FarmRotX", rotX);
            PlayerPrefs.SetFloat("FarmRotY", rotY);
            PlayerPrefs.SetFloat("FarmRotZ", rotZ);
         
        }
        else
        if (activeSceneName.Contains("Snow"))
        {
            PlayerPrefs.SetFloat("SnowPosX", posX);
            PlayerPrefs.SetFloat("SnowPosY", posY);
            PlayerPrefs.SetFloat("SnowPosZ", posZ);
            PlayerPrefs.SetFloat("SnowRotX", rotX);
            PlayerPrefs.SetFloat("SnowRotY", rotY);
            PlayerPrefs.SetFloat("SnowRotZ", rotZ);
            
        }
        else
        if (activeSceneName.Contains("FreeMode"))
        {
            PlayerPrefs.SetFloat("FreePosX", posX);
            PlayerPrefs.SetFloat("FreePosY", posY);
            PlayerPrefs.SetFloat("FreePosZ", posZ);
            PlayerPrefs.SetFloat("FreeRotX", rotX);
            PlayerPrefs.SetFloat("FreeRotY", rotY);
            PlayerPrefs.SetFloat("FreeRotZ", rotZ);
            
        }

        // Hunger is read from PlayerController.ins and written whichever scene branch ran above.
        PlayerPrefs.SetFloat("Hunger", PlayerController.ins.Hunger);
       
    }
}
