using System;
using System.IO;
using System.Linq;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene and drives the stand-in input and frame step.
public class GameTests
{
    static GameObject[] Load(params string[] names)
    {
        Input.Hold();
        Input.axes.Clear();
        Time.deltaTime = 0.1f;
        Screen.fullScreen = false;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Game.Load(names.Length > 0 ? names : new[] { "Alice", "Bob", "Carol" });
        return Game.players;
    }

    static void Frame(params string[] held)
    {
        Input.Hold(held);
        Engine.Frame();
    }

    static float Health(GameObject player) => player.GetComponent<Infection>().Infected;

    static void Browser(string json) => File.WriteAllText(Path.Combine(Application.persistentDataPath, "browser.json"), json);

    [Fact]
    public void PistolTakesFourFromThePlayerInViewAtMostEveryTenthOfASecond()
    {
        var p = Load();
        var flash = p[0].GetComponent<weapon_pistol>().muzzleFlash;
        Time.deltaTime = 0.05f;
        Frame("Fire1");
        Assert.Equal(96, Health(p[1]));
        Assert.True(flash.activeSelf);
        Frame();
        Frame("Fire1");
        Assert.Equal(96, Health(p[1]));
        Assert.False(flash.activeSelf);
        Frame();
        Frame("Fire1");
        Assert.Equal(92, Health(p[1]));
        p[1].tag = "Untagged";
        Frame();
        Frame();
        Frame();
        Frame("Fire1");
        Assert.Equal(92, Health(p[1]));
    }
}
