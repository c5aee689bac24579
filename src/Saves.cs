using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps The.progress in a file under Application.persistentDataPath.
/// </summary>
public static class Saves
{
    private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    private static string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, "progress.json");
    }

    /// <summary>
    /// A progress already in memory is kept, so a reset made before a scene reload survives it.
    /// </summary>
    public static void LoadSaveOrCreateNew()
    {
        if (The.progress != null)
        {
            return;
        }
        if (File.Exists(GetPath()))
        {
            The.progress = JsonSerializer.Deserialize<Progress>(File.ReadAllText(GetPath()), options);
        }
        else
        {
            The.progress = Progress.CreateDefaultSave();
            SaveProgress();
        }
    }

    public static void SaveProgress()
    {
        File.WriteAllText(GetPath(), JsonSerializer.Serialize(The.progress, options));
    }

    public static void CheckProgress()
    {
        LoadSaveOrCreateNew();
    }
}
