/*
 * Animates a Cone on the same GameObject, sweeping its Angle back and forth every frame.
 */
using UnityEngine;
using Werewolf.StatusIndicators.Components;

namespace Werewolf.StatusIndicators.Demo
{
    public class DemoConeExpand : MonoBehaviour
    {
        private Cone spellIndicator;

        private void Start()
        {
            this.spellIndicator = GetComponent<Cone>();
        }

        /// <summary>
        /// PingPong climbs 100 per second, so the angle takes 3.2 seconds each way between its
        /// limits.
        /// </summary>
        private void Update()
        {
            //angle equals 40-360
            this.spellIndicator.Angle = Mathf.PingPong(Time.time * 100, 320) + 40;
        }
    }
}
