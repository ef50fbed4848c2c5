using UnityEngine;

/// <summary>
/// A named clip and its base volume. Entries 0 and 1 of the list are the menu and gameplay music.
/// </summary>
[System.Serializable]
public class AudioItem
{
    public string name;
    [Range(0.0f, 1.0f)]
    public float volume = 1f;
    public AudioClip clip;
}

/// <summary>
/// Plays named sound effects through its AudioSource at the item's volume times the SFX volume setting.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
    public AudioItem[] AudioList;

    private AudioSource source;
    private GameSettings settings;

    void Awake()
    {
        GlobalAudioPlayer.audioPlayer = this;
        source = GetComponent<AudioSource>();
        settings = Resources.Load("GameSettings", typeof(GameSettings)) as GameSettings;
    }

    public void playSFX(string name)
    {
        foreach (AudioItem item in AudioList)
        {
            if (item.name == name)
            {
                float sfxVolume = settings != null ? settings.SFXVolume : 1f;
                source.PlayOneShot(item.clip, item.volume * sfxVolume);
                return;
            }
        }
    }
}
