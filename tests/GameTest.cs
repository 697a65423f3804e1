// Base of the tests: each starts as the game's own InitScene does, on fresh data and server
// folders, and drives the scene through the player's own commands.
using System;
using System.Collections.Generic;
using System.IO;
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
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(DataDir, true);
        Directory.Delete(ServerDir, true);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Run(command);
        }
    }

    protected static T Find<T>(int n = 0) where T : Component
    {
        return (T)GamePlayer.Find(typeof(T).Name + "#" + n);
    }

    /// <summary>A new user's way to the battle screen: agreement, login, start.</summary>
    protected void StartGame()
    {
        Player.Start("BattleScene");
        Run("click LogoUiCtrl.OnClickAgree", "wait 2", "click LoginUiCtrl.OnClickStart", "wait 2");
        Assert.Empty(Engine.Errors);
    }
}
