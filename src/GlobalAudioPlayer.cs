/// <summary>
/// Static access to the scene's audio player, which registers itself in its Awake.
/// </summary>
public static class GlobalAudioPlayer
{
    public static AudioPlayer audioPlayer;

    public static void PlaySFX(string name)
    {
        if (audioPlayer != null)
        {
            audioPlayer.playSFX(name);
        }
    }
}
