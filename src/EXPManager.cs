/*
 * Awake loads XP from PlayerPrefs. AddXP changes only memory until SaveXPManager stores and saves
 * it.
 */
using UnityEngine;

/// <summary>The player's experience points, kept in PlayerPrefs.</summary>
public class EXPManager : MonoBehaviour
{
    public static EXPManager instance;
    public int XP;

    void Awake()
    {
        instance = this;
        XP = PlayerPrefs.GetInt("XP");
    }

    public void AddXP(int xp)
    {
        XP += xp;
    }

    public void SaveXPManager()
    {
        PlayerPrefs.SetInt("XP", XP);
        PlayerPrefs.Save();
    }
}
