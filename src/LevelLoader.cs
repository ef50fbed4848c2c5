using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading scene's loader: opens the scene saved under "SceneName".
/// </summary>
public class LevelLoader : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene(PlayerPrefs.GetString("SceneName"));
    }
}
