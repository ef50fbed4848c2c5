using UnityEngine;

public static partial class Scenes
{
    /// <summary>The menu's animal showcase and its effects (called by MainMenu).</summary>
    static void MenuEffects()
    {
    }

    /// <summary>The quest maps' effects (called by QuestMap); animalTemplate is one of the map's animal templates.</summary>
    static void MapEffects(GameObject animalTemplate)
    {
    }
}
