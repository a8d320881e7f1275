using System;
using System.IO;
using System.Linq;
using System.Text;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the program as the start example does (SceneTable.Launch: splash, then the landing page)
/// on a fresh engine, PlayerPrefs file and database tree, signed out, and drives it with the start's
/// commands.
/// </summary>
static class World
{
    public static void Launch()
    {
        StandInEngine.RunFrame(); // answers still due to the last test's game (a store's prices) arrive first
        StandInEngine.Reset();
        StandInEngine.LogEnabled = false;
        StandInEngine.PrefsFile = Path.Combine(Path.GetTempPath(), "cardgame-test-" + Guid.NewGuid().ToString("N") + ".json");
        FirebaseDatabase.StandInReset();
        LCFirebase.AuthLogOut();
        Restart();
    }

    /// <summary>Quits and starts the program again on the same PlayerPrefs file and database tree;
    /// as in a new process, the saved data and the chosen theme are read afresh.</summary>
    public static void Restart()
    {
        StandInEngine.Reset();
        Game.novaSystem = null;
        Game.curGame = null;
        Game.gameMode = Game.GameMode.LOCAL;
        Game.gameIsInProgress = false;
        LCFireService.queuedMsgs.Clear();
        BrateDor.Db.TablesPvt.clearExistingTableData();
        LCardsSetup.gameTypePlay = GamesDatabase.GameType.NONE;
        DeviceDataModel.curDeviceData = DeviceDataModel.LocalTempData = null;
        DeviceDataModel.ReloadAllDevicesDataFromStorage();
        LThemeBuilder.tempBaseTheme = LThemeBuilder.tempDeckBack = LThemeBuilder.tempDeckFront = -1;
        LThemeBuilder.ReloadThemeFromPrefs();
        SceneTable.Launch();
    }

    /// <summary>Runs the command lines as a user would type them; returns what they printed.</summary>
    public static string Run(params string[] lines)
    {
        var output = new StringBuilder();
        foreach (string line in lines)
        {
            output.AppendLine(Commands.Run(line));
        }
        return output.ToString();
    }

    public static void NoExceptions()
    {
        Assert.True(StandInEngine.Exceptions.Count == 0, string.Join("\n", StandInEngine.Exceptions.Select(e => e.ToString())));
    }
}
