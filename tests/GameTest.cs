using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new player's first run: an empty scene, new PlayerPrefs, new singletons.
/// </summary>
public abstract class GameTest
{
    protected readonly string PrefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneBuilder.RegisterScenes();
        // Unloading the last test's scene unsubscribes its views from the singletons it used.
        Engine.RegisterScene("Empty", () => { });
        Run("load Empty");
        Time.timeScale = 1;
        NewRun(PrefsFile);
        // Store's guns are static, so only the process's first run saved the M24 as unlocked.
        PlayerPrefs.SetInt("Gun_IsUnlocked_" + GunInfor.GunType.M24Rifle, 1);
    }

    /// <summary>The next run of the program: PlayerPrefs read from the file, singletons made anew.</summary>
    protected static void NewRun(string prefsFile)
    {
        Engine.UsePlayerPrefsFile(prefsFile);
        foreach (Type type in new[] { typeof(Store), typeof(GameController) })
        {
            type.GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    /// <summary>Store takes a new amount only once it has loaded the saved one, as play always does first.</summary>
    protected static void SetMoney(int money)
    {
        Assert.True(Store.Manager.Money >= 0);
        Store.Manager.Money = money;
    }

    /// <summary>Host commands, as typed; returns what they print.</summary>
    protected static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands) Host.Execute(command, output);
        return output.ToString();
    }

    protected static int Count(string shown, string part)
    {
        return shown.Split('\n').Count(line => line.Contains(part));
    }

    protected static T Find<T>(int n = 1) where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>()[n - 1];
    }
}
