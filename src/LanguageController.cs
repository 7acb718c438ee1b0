using System.Collections.Generic;
using UnityEngine;

public class LanguageController
{
    // English first, then Russian.
    static Dictionary<string, string[]> strings = new Dictionary<string, string[]>
    {
        { "yes", new[] { "Yes", "Да" } },
        { "no", new[] { "No", "Нет" } },
        { "video", new[] { "Watch a video to unlock this skin?", "Посмотреть видео, чтобы открыть этот скин?" } },
    };

    /// <summary>
    /// Russian on a Russian system, English on any other.
    /// </summary>
    public static string GetString(string key)
    {
        return strings[key][Application.systemLanguage == SystemLanguage.Russian ? 1 : 0];
    }
}
