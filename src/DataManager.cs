using System.IO;
using UnityEngine;

/// <summary>
/// Static access to the save file; every setter writes to disk straight away. LoadData must run
/// before any getter, since most do not check data for null.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static SaveData data;

    private static string filePath;
    private static string fileName;

    void Awake()
    {
        LoadData();
    }

    public static void LoadData()
    {
        fileName = "_Data";
        filePath = Path.Combine(Application.persistentDataPath, fileName + SaveData.extension);
        if (File.Exists(filePath))
        {
            data = SaveData.Load(filePath);
        }
        else
        {
            // We're starting fresh
            CreateNewDatafile();
        }
    }

    /// <summary>
    /// A fresh save unlocks only the first level and the endless start scene.
    /// </summary>
    private static void CreateNewDatafile()
    {
        data = new SaveData(fileName);
        data["Level_1"] = true;
        data["Start_Endless"] = true;
        data.Save(filePath);
    }

    /// <summary>
    /// Sets a certian level to be unlocked
    /// </summary>
    /// <param name="level">The level's name</param>
    public static void UnlockLevel(string level)
    {
        // Unlocking a level not seen before resets best distance to 0, so it tracks only the
        // newest stage.
        if (data.HasKey(level) == false)
        {
            SetBestDistance(0);
        }
        data[level] = true;
        data.Save(filePath);
    }

    /// <summary>
    /// Checks whether a certian level is unlocked
    /// </summary>
    /// <param name="level">The level's name</param>
    public static bool LevelUnlocked(string level)
    {
        if (data.HasKey(level))
        {
            return data.GetValue<bool>(level);
        }
        return false;
    }

    /// <summary>
    /// Set the value of best distance
    /// </summary>
    /// <param name="distance"></param>
	public static void SetBestDistance(int distance)
    {
		data["Best_Distance"] = distance;
        data.Save(filePath);
    }

    /// <summary>
    /// Get the value of best distance
    /// </summary>
    /// <returns>The best distance</returns>
	public static int GetBestDistance()
    {
		if (data.HasKey("Best_Distance"))
		{
            return data.GetValue<int>("Best_Distance");
        }
        return 0;
    }

    /// <summary>
    /// Set best score (infinate score) for a level
    /// </summary>
    /// <param name="scene">The string name of the scene/level</param>
    /// <param name="distance">The score to save for the level scene</param>
    public static void SetBestScore(string scene, int distance)
    {
        // Key is the scene name with "score" appended, e.g. "Level_2_Endlessscore".
        data[scene + "score"] = distance;
        data.Save(filePath);
    }

    /// <summary>
    /// Get infinate score for a level, 0 is the defualt if there is no score set yet
    /// </summary>
    /// <param name="scene">The string name of the scene/level</param>
    /// <returns>Returns the saved score off the level scene</returns>
    public static int GetBestScore(string scene)
    {
        if (data.HasKey(scene + "score"))
        {
            return data.GetValue<int>(scene + "score");
        }
        return 0;
    }

	public static void SetVolume(float volume)
	{
        data["Volume"] = volume;
        data.Save(filePath);
    }

    public static float GetVolume()
    {
        if (data.HasKey("Volume"))
        {
            return data.GetValue<float>("Volume");
        }
        // Defaults: volume 0.5; vibration and music on when unset or not yet loaded.
        return 0.5f;
    }

	public static void SetVibrating(bool isVibrating)
	{
        data["Vibrating"] = isVibrating;
        data.Save(filePath);
	}

	public static bool GetVibrating()
	{
		if (data != null)
		{
			if (data.HasKey("Vibrating"))
			{
                return data.GetValue<bool>("Vibrating");
            }
		}
		return true;
	}

	public static void SetMusicToggle(bool toggle)
	{
        data["Music_On"] = toggle;
        data.Save(filePath);
    }

    public static bool IsMusicEnabled()
    {
        if (data != null)
        {
            if (data.HasKey("Music_On"))
            {
                return data.GetValue<bool>("Music_On");
            }
        }
        return true;
    }
}
