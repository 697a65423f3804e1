using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Loads a table, a JSON array of rows in a Resources TextAsset, and appends its rows to a list.
/// </summary>
public static class RbJsonLoader<T>
{
    public static void Load(string resourcesPath, List<T> target, bool isEncrypted)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(resourcesPath);
        if (textAsset == null)
        {
            Debug.LogError("Invalid table path : " + resourcesPath);
            return;
        }
        string json = isEncrypted ? SafeSaveUtil.GetString(textAsset.text) : textAsset.text;
        target.AddRange(JsonReader.Deserialize<T[]>(json));
    }
}
