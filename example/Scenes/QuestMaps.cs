using UnityEngine;

public static partial class Scenes
{
    /// <summary>Jungle, Farm, Snow and FreeMode: one builder, each map with its own quests and start spot.</summary>
    static void QuestMap()
    {
        MapEffects(Obj("AnimalTemplate", null, false));
    }
}
