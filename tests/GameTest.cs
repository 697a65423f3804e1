// Base of the tests: each starts as the game's own InitScene does, on fresh data and server
// folders, and drives the scene through the player's own commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    protected readonly GamePlayer Player;
    protected readonly string DataDir = Directory.CreateTempSubdirectory("game-data").FullName;
    protected readonly string ServerDir = Directory.CreateTempSubdirectory("game-server").FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", ServerDir);
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_ID", null);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
        UnityEngine.Random.InitState(1);
        Player = new GamePlayer(Log.Add);
        // A user who went through the tutorials, unless the test saves its own: no step covers the screen.
        CompleteTutorials(id => true);
    }

    /// <summary>The scene stays until the next test starts, as the game's own InitScene finds it.</summary>
    public void Dispose()
    {
        Directory.Delete(DataDir, true);
        Directory.Delete(ServerDir, true);
    }

    /// <summary>Runs the commands; a tap that the screen refuses fails the test.</summary>
    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            string refusal = Refusal(command);
            Assert.True(refusal == null, refusal);
        }
    }

    /// <summary>Runs one command and gives the reason the screen refused its tap, if it did.</summary>
    protected string Refusal(string command)
    {
        int before = Log.Count;
        Player.Run(command);
        Assert.DoesNotContain(Log.Skip(before), line => line.StartsWith("Error: "));
        return Log.Skip(before).FirstOrDefault(line => line.StartsWith("click ") && line.Contains(" refused: "));
    }

    protected static T Find<T>(int n = 0) where T : Component
    {
        return (T)GamePlayer.Find(typeof(T).Name + "#" + n);
    }

    /// <summary>Saves these tutorials, and only these, as completed before the game starts.</summary>
    protected static void CompleteTutorials(params int[] ids)
    {
        CompleteTutorials(id => Array.IndexOf(ids, id) >= 0);
    }

    static void CompleteTutorials(Func<int, bool> isComplete)
    {
        TutorialData data = new TutorialData();
        data.Init();
        data._tutorialList.ForEach(item => item._isComplete = isComplete(item._id));
        SaveMgr.SaveTutorialData(data);
    }

    /// <summary>The OK of the tutorial step that shows, once its buttons come after their delay.</summary>
    protected void ConfirmTutorial()
    {
        Run("wait 0.6", "click TutorialPopUpCtrl.OnClickConfirm");
    }

    protected static string LastToast()
    {
        ToastCtrl[] toasts = GameObject.FindWithTag("PopUp").GetComponentsInChildren<ToastCtrl>();
        return toasts.Length == 0 ? null : toasts[toasts.Length - 1]._msgLb.text;
    }

    /// <summary>The way to the login screen: the agreement where it shows (a new user).</summary>
    protected void StartLogin()
    {
        Player.Start("BattleScene");
        if (Find<LogoUiCtrl>().AgreeGo.activeSelf)
        {
            Run("click LogoUiCtrl.OnClickAgree");
        }
        Run("wait 2");
    }

    /// <summary>The way to the battle screen: login, then start, then the OK of the gift where it shows (a new user).</summary>
    protected void StartGame()
    {
        StartLogin();
        Run("click LoginUiCtrl.OnClickStart", "wait 2");
        if (UnityEngine.Object.FindObjectOfType<RewardTakePopUpCtrl>() != null)
        {
            Run("click RewardTakePopUpCtrl.OnClickConfirm");
        }
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
    }
}
