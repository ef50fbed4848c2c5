/*
 * Tracks a player's health and stamina, regenerates each by one point at a time, and mirrors the
 * values to the UI bars' fill amounts and, for health, to the Animal component's life. In scenes
 * whose name contains "Multi", health changes go through Photon RPCs, and OnPhotonSerializeView
 * streams current and max health. Offline, the changes are applied directly. DamagePlayer plays an
 * optional hit sound and handles death: online it removes the networked object and reconnects,
 * offline it fails the level or destroys the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon;
using MalbersAnimations;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class PlayerHealth : Photon.MonoBehaviour
{
    public float currentHealth = 100;
    public float maxHealth = 100;
    /// <summary>
    /// Points regained per second of timer: with 1.5, the timer reaches 1 after about 0.67 s, and
    /// then one point is added and the timer is reset.
    /// </summary>
    public float healthRegen = 1.5f;
    public Image healthBar;

    public float currentStamina = 100;
    public float maxStamina = 100;
    public float staminaRegen = 1.5f;
    public Image staminaBar;

    public List<AudioClip> hitSounds = new List<AudioClip>();
    public List<bool> foldOutListHit = new List<bool>();
    public bool useHitSounds = false;

    public bool destroyPlayerOnDeath = false;
    public int hitSoundSize;
    /// <summary>
    /// Set only on the offline death path where the player is not destroyed; once set, both
    /// regeneration and further damage stop.
    /// </summary>
    bool isDead = false;
    AudioSource _audioSource;

    float healthTimer = 0;
    float staminaTimer = 0;
    Animal animal;

    bool isOnline;

    void Awake()
    {
        animal = GetComponent<Animal>();
        // Overwrites any inspector value of currentHealth and currentStamina with the maximums.
        currentHealth = maxHealth;
        currentStamina = maxStamina;

        // Falls back to finding the bar by scene object name when none is assigned.
        if (healthBar == null)
        {
          var healthBarObject = GameObject.Find("ImgHealthBar");
          if(healthBarObject != null)
            healthBar = healthBarObject.GetComponent<Image>();
        }

        if (staminaBar == null)
        {
          var staminaBarObject = GameObject.Find("ImgStaminaBar");
          if(staminaBarObject != null)
            staminaBar = staminaBarObject.GetComponent<Image>();
        }

        if (healthBar != null)
            healthBar.fillAmount = currentHealth / maxHealth;

        if (staminaBar != null)
            staminaBar.fillAmount = currentStamina / maxStamina;

        _audioSource = GetComponent<AudioSource>();

        isOnline = SceneManager.GetActiveScene().name.Contains("Multi");
    }

    void Update()
    {
        healthTimer += Time.deltaTime * healthRegen;
        staminaTimer += Time.deltaTime * staminaRegen;

        // The timer keeps growing while health is full, so the first regeneration after taking
        // damage happens on the next frame.
        if (healthTimer >= 1f)
        {
            if (currentHealth < maxHealth)
            {
                if(!isDead)
                {
                    if (isOnline)
                    {
                      // Only the owner sends the RPC; AllViaServer makes every client, including
                      // the owner, apply the +1.
                      if (photonView.isMine)
                        photonView.RPC("HealthRegenerate", PhotonTargets.AllViaServer);
                    }
                    else
                    {
                      HealthRegenerate();
                    }

                    healthTimer = 0;
                }
            }
        }

        if (healthBar != null)
            healthBar.fillAmount = currentHealth / maxHealth;

        if (staminaTimer >= 1f)
        {
            if (currentStamina < maxStamina)
            {
                if (!isDead)
                {
                    // Stamina is not regained while running, but the timer keeps accumulating.
                    if (!GetComponent<MalbersInput>().IsRunning)
                    {
                        currentStamina += 1;
                        staminaTimer = 0;
                    }
                }   
            }
        }
        if (staminaBar != null)
            staminaBar.fillAmount = currentStamina / maxStamina;
    }

    [PunRPC]
    void HealthRegenerate()
    {
        currentHealth += 1;
        animal.life = currentHealth;
    }

    public void Heal(float healValue)
    {
      if(isOnline)
      {
        photonView.RPC("PlayerHeal", PhotonTargets.AllViaServer, healValue);
      }
      else
      {
        PlayerHeal(healValue);
      }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Values are read in the same order they are written, so health and max must stay in this
        // sequence.
        if (stream.isWriting)
        {
            stream.SendNext(currentHealth);
            stream.SendNext(maxHealth);
        }
        else
        {
            currentHealth = (float)stream.ReceiveNext();
            maxHealth = (float)stream.ReceiveNext();
        }
    }

    public void DamagePlayer(float damageTaken)
    {
      if (isDead == false)
      {
        if(isOnline)
        {
          // PhotonTargets.All runs the RPC locally at once, so the health check below sees the
          // reduced value.
          photonView.RPC("PlayerDamage", PhotonTargets.All, damageTaken);
        }
        else
        {
          PlayerDamage(damageTaken);
        }

        if(useHitSounds && _audioSource != null)
            _audioSource.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Count)]);

        if (currentHealth <= 0)
        {
            if (isOnline)
            {
                ConsoliAds.Instance.ShowInterstitial(4);
                PhotonNetwork.Destroy(photonView);
                PhotonNetwork.Disconnect ();
                PhotonNetwork.Reconnect();
            }
            else
            {
                if (destroyPlayerOnDeath == false)
                {
                    Debug.Log("Player has died");
                    isDead = true;
                    GamePlay.ins.LevelFail(4);
                }

                if (destroyPlayerOnDeath)
                {
                    Destroy(gameObject);
                }
            }
        }
      }
    }
    [PunRPC]
    void PlayerDamage(float damage) {
      // The cast truncates, so 12.7 damage removes 12 points.
      currentHealth -= (int)damage;
      animal.life = currentHealth;
    }

    [PunRPC]
    void PlayerHeal(float amount)
    {
        currentHealth += (int)amount;
        // Clamps overheal so health never exceeds maxHealth.
        if (currentHealth >= maxHealth) currentHealth = maxHealth;
        animal.life = currentHealth;
    }
}
