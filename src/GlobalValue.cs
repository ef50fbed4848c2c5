/*
 * Gives static, named access to saved player data. Each property reads or writes a PlayerPrefs
 * entry directly on every access, so nothing is cached and values last across scenes and sessions.
 * Coins are the exception: they go through SIS.DBManager funds under the currency id held in
 * Coins. The key strings are declared at the bottom, and the second argument of each getter is the
 * value returned before anything has been saved.
 */
using UnityEngine;

public class GlobalValue : MonoBehaviour
{
    /// <summary>
    /// Currency id passed to the funds database by TotalCoins.
    /// </summary>
    public static string Coins = "coins";
    public static string Gems = "gems";

    #region Player Data

    static string Name = "PlayerName";
    public static string PlayerName
    {
        get { return PlayerPrefs.GetString(Name); }
        set { PlayerPrefs.SetString(Name, value); }
    }


    public static int TotalCoins
    {
        get { return SIS.DBManager.GetFunds(Coins); }
        set
        {
            SIS.DBManager.SetFunds(Coins, value);
        }
    }

    public static int PlayerLevel
    {
        get { return PlayerPrefs.GetInt(PlayerCurrentLevel, 1); }
        set { PlayerPrefs.SetInt(PlayerCurrentLevel, value); }
    }

    /// <summary>
    /// Its default of 0 is also the first index GamePlayPlatform uses into its levels array.
    /// </summary>
    public static int LevelNo
    {
        get { return PlayerPrefs.GetInt(LevelNum, 0); }
        set { PlayerPrefs.SetInt(LevelNum, value); }
    }

    public static int Xp
    {
        get { return PlayerPrefs.GetInt(PlayerXp, 0); }
        set { PlayerPrefs.SetInt(PlayerXp, value); }
    }

    public static int LevelUpXp
    {
        // Before anything is saved, the getters give level 1, 0 xp, 70 xp to level up, 150 health
        // and 200 stamina.
        get { return PlayerPrefs.GetInt(NextLevelXp, 70); }
        set { PlayerPrefs.SetInt(NextLevelXp, value); }
    }

    public static int MaxHealth
    {
        get { return PlayerPrefs.GetInt(Health, 150); }
        set { PlayerPrefs.SetInt(Health, value); }
    }

    public static int MaxStamina
    {
        get { return PlayerPrefs.GetInt(Stamina, 200); }
        set { PlayerPrefs.SetInt(Stamina, value); }
    }

    public static int MeshId
    {
        get { return PlayerPrefs.GetInt(MeshIndex, 0); }
        set { PlayerPrefs.SetInt(MeshIndex, value); }
    }

    public static int MatId
    {
        get { return PlayerPrefs.GetInt(MatIndex, 0); }
        set { PlayerPrefs.SetInt(MatIndex, value); }
    }

    public static int HatId
    {
        get { return PlayerPrefs.GetInt(HatIndex, 0); }
        set { PlayerPrefs.SetInt(HatIndex, value); }
    }

    public static int GlassesId
    {
        get { return PlayerPrefs.GetInt(GlassesIndex, 0); }
        set { PlayerPrefs.SetInt(GlassesIndex, value); }
    }
    #endregion

    #region Player Data
    static string MeshIndex = "PlayerActiveMesh";
    static string MatIndex = "PlayerMat";
    static string HatIndex = "PlayerHat";
    static string GlassesIndex = "PlayerGlasses";

    static string PlayerCurrentLevel = "CurrentLevel";
    static string PlayerXp = "xp";
    static string NextLevelXp = "LevelUpXp";
    static string Health = "Health";
    /// <summary>
    /// MaxStamina is stored under the key Mana, so changing this string makes saved stamina read
    /// back as the default 200.
    /// </summary>
    static string Stamina = "Mana";

    static string LevelNum = "LevelNumber";
    #endregion
}
