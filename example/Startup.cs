using SIS;
using UnityEngine;

/// <summary>
/// What the start sets up before the first scene: scenes, the GameSettings resource, the product catalog,
/// PlayerPrefs kept in a file, and the ad loader that lives across scenes.
/// </summary>
public static class Startup
{
    public const string PrefsFile = "playerprefs.txt";

    /// <summary>
    /// Registers everything and loads "Tutorial" while the "Tutorial" key is 0, else "MainMenu", or the
    /// scene given. A null prefsFile keeps PlayerPrefs in memory.
    /// </summary>
    public static void Boot(string prefsFile, string scene = null)
    {
        if (prefsFile != null) Host.UsePrefsFile(prefsFile);
        Scenes.Register();
        Host.RegisterResource("GameSettings", ScriptableObject.CreateInstance<GameSettings>());
        IAPManager.AddProduct(new IAPObject
        {
            id = "no_ads",
            description = "All ads removed. Thank you!",
            icon = new Sprite { name = "no_ads icon" },
            realPrice = "$1.99"
        });
        Host.LoadSceneNow(scene ?? (PlayerPrefs.GetInt("Tutorial", 0) == 0 ? "Tutorial" : "MainMenu"));
        // Created after the first load; its own Start keeps it across scenes.
        new GameObject("AdLoader").AddComponent<LoadRewarded>();
    }
}
