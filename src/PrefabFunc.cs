using UnityEngine;

/// <summary>
/// Instantiates prefabs from Resources under a parent, by id through ResourcesPath or by path.
/// </summary>
public static class PrefabFunc
{
    public static GameObject InstantiatePrefab(UiId uiId, GameObject parent)
    {
        return InstantiatePrefab(ResourcesPath.GetPrefabPath(uiId), parent);
    }

    public static GameObject InstantiatePrefab(PopUpId popUpId, GameObject parent)
    {
        return InstantiatePrefab(ResourcesPath.GetPrefabPath(popUpId), parent);
    }

    public static GameObject InstantiatePrefab(SfxId sfxId, GameObject parent)
    {
        return InstantiatePrefab(ResourcesPath.GetPrefabPath(sfxId), parent);
    }

    public static GameObject InstantiatePrefab(SpineId spineId, GameObject parent)
    {
        return InstantiatePrefab(ResourcesPath.GetPrefabPath(spineId), parent);
    }

    public static GameObject InstantiateSettingPrefab(string name, GameObject parent)
    {
        return InstantiatePrefab(ResourcesPath.GetSettingPrefabPath(name), parent);
    }

    /// <summary>
    /// The prefab keeps its own local position; it takes the parent's layer, as NGUI children do.
    /// </summary>
    public static GameObject InstantiatePrefab(string resourcesPath, GameObject parent)
    {
        GameObject prefab = Resources.Load<GameObject>(resourcesPath);
        if (prefab == null)
        {
            Debug.LogError("Invalid prefab path : " + resourcesPath);
            return null;
        }
        GameObject go = Object.Instantiate(prefab, parent == null ? null : parent.transform);
        if (parent != null)
        {
            go.layer = parent.layer;
        }
        return go;
    }
}
