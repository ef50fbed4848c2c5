/*
 * Holds inspector-editable defaults for time scale, frame rate, an FPS counter toggle, and music
 * and effect volumes.
 */
using UnityEngine;

public class GameSettings : ScriptableObject
{
    public bool showFPSCounter = false;
    [Header("Application Settings")]
    public float timeScale = 1.0f;
    public int framerate = 60;

    [Header("Audio Settings")]
    [Range(0.0f, 1.0f)]
    public float MusicVolume = 0.7f;
    [Range(0.0f, 1.0f)]
    public float SFXVolume = 0.9f;
}
