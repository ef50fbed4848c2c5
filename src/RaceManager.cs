/*
 * Runs one race. Awake keeps a single static instance, fires eventRace and counts the MWayPoint
 * children of WaypointHolder as checkpoints. StartRace shows a countdown, points every AI runner
 * at the start checkpoint and fires eventRaceStart. RaceWin and RaceLost spawn an effect from
 * GamePlay's particles, hand off to GamePlay and fire their events. CountCheckpoints and
 * IsCompleted are only set from outside this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine.Events;
using UnityEngine.UI;

public class RaceManager : MonoBehaviour
{
    public static RaceManager ins;
    public int totalCheckpoints { get; private set; }

    int _countCheckpoints;
    public int CountCheckpoints
    {
        get { return _countCheckpoints; }
        set { _countCheckpoints = value; }
    }
    bool isCompleted;
    public bool IsCompleted
    {
        get { return isCompleted; }
        set { isCompleted = value; }
    }

    MWayPoint[] wayPoints;

    public GameObject WaypointHolder;
    public Transform startCheckPoint;
    public Transform EndPoint;
    public AnimalAIControl[] animalAI;

    public UnityEvent eventRace, eventRaceStart, eventRaceLose, eventRaceWin;
    public Text txtMsg;

    void Awake()
    {
        // Destroy takes effect at the end of the frame, so the rest of Awake still runs on a
        // duplicate instance.
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(gameObject);
        }
        eventRace.Invoke();
        wayPoints = WaypointHolder.GetComponentsInChildren<MWayPoint>();
        totalCheckpoints = wayPoints.Length;
        CountCheckpoints = 0;

    }

    /// <summary>
    /// This is a coroutine and must be started with StartCoroutine. With four 1.51 s waits, "Go.
    /// RUN!!" appears about 6.04 s in, and the text hides about 7.55 s in.
    /// </summary>
    public IEnumerator StartRace()
    {
        txtMsg.text = "Ready";
        txtMsg.gameObject.SetActive(true);
        GlobalAudioPlayer.audioPlayer.playSFX("Countdown");
        yield return new WaitForSeconds(1.51f);
        ShowText("1");
        yield return new WaitForSeconds(1.51f);
        ShowText("2");
        yield return new WaitForSeconds(1.51f);
        ShowText("3");
        yield return new WaitForSeconds(1.51f);
        ShowText("Go. RUN!!");

        for (int i = 0; i < animalAI.Length; i++)
        {
            animalAI[i].target = startCheckPoint;
        }

        GlobalAudioPlayer.audioPlayer.playSFX("CougerRoar");
        eventRaceStart.Invoke();
        yield return new WaitForSeconds(1.51f);
        txtMsg.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void RaceWin()
    {
        print("RaceWon");
        // The win effect lives for destroyTime, and PerformAction receives destroyTime + 1, that
        // is 4.5 s, together with the quest number and EndPoint.
        float destroyTime = 3.5f;

        GlobalAudioPlayer.audioPlayer.playSFX("RaceWin");
        Destroy(Instantiate(GamePlay.ins.particles[1], GamePlay.ins.playerParticlPos.position, GamePlay.ins.playerParticlPos.rotation), destroyTime);

        StartCoroutine(GamePlay.ins.ActionGO.GetComponent<ActionControl>().PerformAction(GamePlay._questNo, EndPoint, destroyTime + 1f));
        eventRaceWin.Invoke();
    }

    public void RaceLost()
    {
        print("RaceLost");
        Destroy(Instantiate(GamePlay.ins.particles[2], GamePlay.ins.playerParticlPos.position, GamePlay.ins.playerParticlPos.rotation), 3.5f);

        GamePlay.ins.LevelFail(10f);
        eventRaceLose.Invoke();
    }

    void ShowText(string s)
    {
        txtMsg.gameObject.SetActive(false);
        txtMsg.text = s;
        txtMsg.gameObject.SetActive(true);
        // "1" to "3" play the countdown sound. "Go. RUN!!" contains "Go" and plays the Go sound
        // instead.
        if (s.Contains("Go") == false)
        {
            GlobalAudioPlayer.audioPlayer.playSFX("Countdown");
        }
        else
        {
            GlobalAudioPlayer.audioPlayer.playSFX("Go");
        }
    }
}
