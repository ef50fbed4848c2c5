/*
 * Mirrors a target's PlayerHealth onto two UI Image fill bars. SetTarget caches the component and
 * its maximums, and Update then copies current health and stamina each frame and sets each fill to
 * current divided by maximum. Update does nothing until SetTarget has been called. The two color
 * functions tint the inspector progress bars.
 */
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class HealthEnergy : MonoBehaviour
{
    [SerializeField] public GameObject targetPlayer;

    [ProgressBar(0, 100, 0.15f, 0.47f, 0.74f, ColorMember = "GetHealthBarColor")]
    public float _currentHealth = 100f;

    [ProgressBar(0, 125, 0.15f, 0.47f, 0.74f, ColorMember = "GetStaminaBarColor")]
    public float _currentEnergy = 100f;

    public Image healthSlider, energySlider;
    private PlayerHealth healthMana;
    private float _maxHealth, _maxEnergy;

    private Color GetHealthBarColor(float value)
    {
        // Blends twice: red to yellow over 0 to 30, then toward green over 0 to 100. At 15 the
        // inner color is halfway to yellow and the result is 15 percent of the way to green.
        return Color.Lerp(Color.Lerp(Color.red, Color.yellow, MathUtilities.LinearStep(0, 30, value)),
            Color.green, MathUtilities.LinearStep(0, 100, value));
    }

    private Color GetStaminaBarColor(float value)
    {
        return Color.Lerp(Color.Lerp(Color.red, Color.yellow, MathUtilities.LinearStep(0, 30, value)),
            Color.cyan, MathUtilities.LinearStep(0, 125, value));
    }

    private void Start()
    {
    }

    public void SetTarget(GameObject target)
    {
        targetPlayer = target;
        healthMana = targetPlayer.GetComponent<PlayerHealth>();
        // The maximums are read only here, so a later change to PlayerHealth's maxima shows only
        // after SetTarget runs again.
        _maxHealth = healthMana.maxHealth;
        _maxEnergy = healthMana.maxStamina;
        print(_maxEnergy);
    }

    private void Update()
    {
        if (!targetPlayer) return;
        if (healthMana)
        {
            _currentHealth = healthMana.currentHealth;
            _currentEnergy = healthMana.currentStamina;

            // Example: 75 health out of 150 fills the bar to 0.5.
            if (healthSlider) healthSlider.fillAmount = _currentHealth / _maxHealth;
            if (energySlider) energySlider.fillAmount = _currentEnergy / _maxEnergy;
        }
    }
}
