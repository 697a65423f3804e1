// The scenes that the Unity project held, built as their objects were: BattleScene with its five
// tagged roots, its scene manager and the logo; NetworkScene, the admin tool.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("BattleScene", BuildBattleScene);
        Engine.RegisterScene("NetworkScene", BuildNetworkScene);
    }

    static GameObject Root(string tag)
    {
        return new GameObject(tag + "Root") { tag = tag };
    }

    static void BuildBattleScene()
    {
        GameObject ui = Root("Ui");
        Root("Setting");
        Root("PopUp").AddComponent<ToastMgr>()._delayTime = 0.5f;
        Root("Audio");
        Root("Effect");
        new GameObject("BattleSceneMgr").AddComponent<BattleSceneMgr>();
        PrefabFunc.InstantiatePrefab(UiId.LogoUi, ui);
    }

    static void BuildNetworkScene()
    {
        new GameObject("NetworkSceneMgr").AddComponent<NetworkSceneMgr>();
    }
}
