using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The tests share the stand-in's one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes of example/Scenes.cs the way a player does, a frame being 0.02 s.</summary>
static class Play
{
    static Play() => Scenes.Register();

    public static void Load(int scene)
    {
        Host.Hold(0, 0);
        Host.Load(scene);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < MathF.Round(seconds / 0.02f); i++) Host.Step(0.02f);
    }

    public static void Key(KeyCode key)
    {
        Host.Press(key);
        Host.Step(0.02f);
    }

    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>Walks the player away, then one unit short of (x, z), aims the arms at it and lets the triggers see it.</summary>
    public static void AimAt(float x, float z)
    {
        var player = GameObject.Find("Player").transform;
        player.position = new Vector3(100, 0, 100);
        Wait(0.02f);
        player.position = new Vector3(x, 0, z - 1);
        Host.Hold(0, 1);
        Wait(0.04f);
    }

    /// <summary>Presses E with the arms at (x, z): lifts what is offered there, or sets down what the hands hold.</summary>
    public static void PressEAt(float x, float z)
    {
        AimAt(x, z);
        Key(KeyCode.E);
    }

    public static GameObject NewLog(float x, float z) =>
        Object.Instantiate(Get<Station>("TreeStation").Wood, new Vector3(x, 0, z), Quaternion.identity);

    public static GameObject[] LogsNear(float x, float z, float distance) => Object.FindObjectsOfType<Rigidbody>()
        .Where(r => r.CompareTag("wood") && Vector3.Distance(r.transform.position, new Vector3(x, 0, z)) <= distance)
        .Select(r => r.gameObject).ToArray();
}
