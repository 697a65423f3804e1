/*
 * Holds serialized animation clip names, attack sound names, skin prefab names and a shadow path;
 * SceneMgr instantiates it and stores it on SettingMgr.
 */
using System;
using UnityEngine;

/// <summary>
/// Anim Name
/// </summary>
[Serializable]
public class AnimName
{
    public string[] atk;
    public string groggy;
    public string idle;
    public string lose;
    public string win;
    public string skill;
}

public class SettingAnimData : MonoBehaviour
{
    public AnimName _animName;
    public string[] atkSoundName;

    /// <summary>
    /// Prefab Name
    /// </summary>
    public string[] _skinName;
    public string _shadowCharPath;

}
