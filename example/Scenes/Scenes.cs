using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, each built in code with the real components, registered in build order. The helpers
/// below create the plain objects that the components' fields name.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Jungle", QuestMap);
        Host.RegisterScene("Farm", QuestMap);
        Host.RegisterScene("Snow", QuestMap);
        Host.RegisterScene("FreeMode", QuestMap);
        Host.RegisterScene("Platform", Platform);
        Host.RegisterScene("Multiplayer", Multiplayer);
        Host.RegisterScene("Tutorial", Tutorial);
        Host.RegisterScene("KidCare", KidCare);
    }

    static void Loading()
    {
        new GameObject("Loader").AddComponent<LevelLoader>();
    }

    /// <summary>An object, optionally under a parent and inactive.</summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    static Transform Canvas()
    {
        var canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    static Slider VolumeSlider(string name, Transform parent, UnityAction onChange)
    {
        var s = Add<Slider>(name, parent);
        s.onValueChanged.AddListener(v => onChange());
        return s;
    }

    static Camera MainCamera(string name = "Main Camera", Transform parent = null)
    {
        var cam = Add<Camera>(name, parent);
        cam.gameObject.tag = "MainCamera";
        return cam;
    }

    /// <summary>
    /// The "Music" source and the audio player, built first so the audio player wakes before the scripts that
    /// play through it. Entries 0 and 1 are the menu and gameplay music.
    /// </summary>
    static AudioPlayer Audio()
    {
        var music = Add<AudioSource>("Music");
        music.clip = new AudioClip("Music");
        music.volume = 0.8f;
        music.Play();
        var player = Add<AudioPlayer>("AudioPlayer");
        string[] names = { "MenuMusic", "GameMusic", "ButtonSound", "LevelUp", "LevelFail", "Countdown", "Go", "CougerRoar", "RaceWin", "Eating", "Hit" };
        player.AudioList = new AudioItem[names.Length];
        for (int i = 0; i < names.Length; i++)
            player.AudioList[i] = new AudioItem { name = names[i], volume = i < 2 ? 0.8f : 1f, clip = new AudioClip(names[i]) };
        return player;
    }
}
