/*
 * Tracks the player's hunger, draining it every frame while play is not stopped and showing it on
 * a fill bar. Eating refills hunger and also restores health and stamina on the sibling
 * PlayerHealth component. Start reads the current quest from GamePlay, so GamePlay.ins must
 * already be set, and Awake publishes this instance as ins.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public static PlayerController ins;

    /// <summary>
    /// Hunger lost per second this frame, which is hungerSpeed or half of it while resting.
    /// </summary>
    private float deltaHunger;

    private float hunger = 100f;

    private float maxHunger = 100f;

    [Range(.05f, .5f)]
    public float hungerSpeed = 1f;

    public GameObject btnAttack, pointingArrow;

    public Image hungerBar;
    public Image healthBar;
    public Image staminaBar;

    public float Hunger
    {
        get
        {
            return hunger;
        }
        set
        {
            hunger = value;
        }
    }

    public float MaxHunger
    {
        get
        {
            return maxHunger;
        }
        set
        {
            maxHunger = value;
        }
    }

    public void Eat(float eatValue)
    {
        // Hunger is capped at maxHunger, so 90 plus 20 gives 110, which is stored as 100.
        hunger += eatValue;
        if (hunger > maxHunger)
        {
            hunger = maxHunger;
        }

        // Health and stamina each gain a flat 30 whatever eatValue is, capped at their maxima.
        GetComponent<PlayerHealth>().currentHealth += 30;
        if (GetComponent<PlayerHealth>().currentHealth >= GetComponent<PlayerHealth>().maxHealth)
        {
            GetComponent<PlayerHealth>().currentHealth = GetComponent<PlayerHealth>().maxHealth;
        }

        GetComponent<PlayerHealth>().currentStamina += 30;
        if (GetComponent<PlayerHealth>().currentStamina >= GetComponent<PlayerHealth>().maxStamina)
        {
            GetComponent<PlayerHealth>().currentStamina = GetComponent<PlayerHealth>().maxStamina;
        }
    }

    public void Awake()
    {
        ins = this;
    }

    private void Start()
    {
        if (GamePlay.ins.quests[GamePlay._questNo]._questType == GamePlay.QuestType.Race)
        {
            btnAttack.SetActive(false);
        }

        // Quests after the first carry hunger over from the saved "Hunger" key, and fall back to
        // full if nothing is saved.
        if (GamePlay._questNo > 0)
        {
            hunger = PlayerPrefs.GetFloat("Hunger", maxHunger);
        }
        else
        {
            hunger = maxHunger;
        }
    }

    private void Update()
    {
        if (!GamePlay.ins.IsGameStop)
        {
            // Resting animations halve the drain, so with hungerSpeed 0.2 sleeping costs 0.1
            // hunger per second.
            if (GetComponent<MalbersAnimations.Animal>().CurrentAnimState.IsName("Sleep") || GetComponent<MalbersAnimations.Animal>().CurrentAnimState.IsName("Seat Idle"))
            {
                deltaHunger = hungerSpeed / 2f;
            }
            else
            {
                deltaHunger = hungerSpeed;
            }

            hunger -= Time.deltaTime * deltaHunger;
            hungerBar.fillAmount = hunger / maxHunger;
        }
    }
}
