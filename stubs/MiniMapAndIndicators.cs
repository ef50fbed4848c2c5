// Stand-ins for two small outside components: bl_MiniMapItem (a minimap marker, enabled or not) and
// Werewolf.StatusIndicators' Cone (a spell indicator whose Angle the demo sets).
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour { }

namespace Werewolf.StatusIndicators.Components
{
    public class Cone : MonoBehaviour
    {
        public float Angle { get; set; }
    }
}
