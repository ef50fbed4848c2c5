/*
 * Handles the player reaching the platform level's end point or failing it. Reaching the end
 * triggers the level-up once and plays a celebration with a separate camera and particle bursts.
 * Failed plays a hit sound and a fail effect, then reports the loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControllerPlatform : MonoBehaviour
{
    public static bool isDead { get; set; }

    public GameObject levelUpCam;
    public Transform particlePos, failParticlePos;

    private void Start()
    {
        isDead = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        // IsComplete is set after the first hit, so any later entry into the end trigger does
        // nothing.
        if (other.CompareTag("EndPoint") && !GamePlayPlatform.IsComplete)
        {
            GamePlayPlatform.ins.LevelUP(4f);
            StartCoroutine(Celebration());
            GamePlayPlatform.IsComplete = true;
        }
    }

    private IEnumerator Celebration()
    {
        yield return new WaitForSeconds(0.5f);
        GamePlayPlatform.ins.mainCam.SetActive(false);
        levelUpCam.SetActive(true);
        // Spawns as many bursts as the array holds, each picked at random, lasting 3 seconds and
        // spaced 2 seconds apart.
        for (int i = 0; i < GamePlayPlatform.ins.levelUpParticles.Length; i++)
        {
            Destroy(Instantiate(GamePlayPlatform.ins.levelUpParticles[Random.Range(0, GamePlayPlatform.ins.levelUpParticles.Length)], particlePos.position, particlePos.rotation), 3f);
            yield return new WaitForSeconds(2f);
        }
        yield return new WaitForSeconds(2f);
        if (levelUpCam.GetComponent<RotateCameraAround>())
            levelUpCam.GetComponent<RotateCameraAround>().enabled = false;
    }

    public void Failed()
    {
        GlobalAudioPlayer.PlaySFX("Hit");
        Destroy(Instantiate(GamePlayPlatform.ins.levelFailParticles[Random.Range(0, GamePlayPlatform.ins.levelFailParticles.Length)], failParticlePos.position, failParticlePos.rotation), 3f);
        GamePlayPlatform.ins.LevelFail(1f);
    }
}
