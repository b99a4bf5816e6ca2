// The host's part: loads the menu, runs the frames, passes on the typed keys and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Length in seconds of each simulated frame. "wait S" runs S divided by this, rounded, as
    /// frames, so "wait 1" runs 50.
    /// </summary>
    const float Frame = 0.02f;

    public static void Main()
    {
        // Scenes must be registered before Host.Load(0), which calls the builder at that index.
        Scenes.Register();
        Host.Load(0);
        Print();
        string line;
        // Reads commands until input ends or a script has called Application.Quit.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            float Arg(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            // Looked up before each command. It is null where no LevelLoader exists, as in the end
            // scene, so play and quit do nothing there.
            var loader = Object.FindObjectsOfType<LevelLoader>().FirstOrDefault();
            try
            {
                switch (words[0])
                {
                    case "wait": for (int i = 0; i < MathF.Round(Arg(1) / Frame); i++) Host.Step(Frame); break;
                    // A key or click is followed by one frame so that scripts see it, and
                    // Host.Step clears both at the end of that frame.
                    case "key": Host.Press(Enum.Parse<KeyCode>(words[1])); Host.Step(Frame); break;
                    case "click": Host.Click(); Host.Step(Frame); break;
                    // Aim sets the axes without running a frame, and they stay set until the next
                    // aim.
                    case "aim": Host.Hold(Arg(1), Arg(2)); break;
                    // Places the player in the x–z plane. Find gives null outside the level, which
                    // the catch below reports.
                    case "move": GameObject.Find("Player").transform.position = new Vector3(Arg(1), 0, Arg(2)); break;
                    case "play": loader?.LoadNextLevel(); break;
                    case "quit": loader?.ExitGame(); Print(); return;
                    // Anything else prints the command list and skips the screen print.
                    default: Console.WriteLine("commands: wait S, key K, click, aim H V, move X Z, play, quit"); continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                // Reached for a bad number or key name, a missing argument, or a command that
                // needs an object the scene lacks.
                Console.WriteLine("cannot do '" + line + "' here");
                continue;
            }
            Print();
        }
    }

    static void Print()
    {
        Console.WriteLine($"-- scene {SceneManager.GetActiveScene().buildIndex}{(Application.hasQuit ? ": the game has quit" : "")}");
        foreach (var loader in Object.FindObjectsOfType<LevelLoader>())
            Console.WriteLine($"buttons: play, quit; transition {loader.transition.lastTrigger ?? "waiting"}");
        foreach (var back in Object.FindObjectsOfType<ReturnToStart>())
            Console.WriteLine($"the end; back to the start in {back.transitionTime} s; transition {back.transition.lastTrigger ?? "waiting"}");
        // The rest applies only to the level, since the menu and end scenes have no RiverManager.
        var river = Object.FindObjectsOfType<RiverManager>().FirstOrDefault();
        if (river == null) return;
        Console.WriteLine($"flow {string.Join(" ", river.CurrentFlowLevelDisplay.Select(t => t.text))} | CurrentFlow {river.CurrentFlow} OverFlow {river.OverFlow:F1}");
        var gauge = Object.FindObjectsOfType<WaterLevelBar>()[0];
        Console.WriteLine($"gauge {gauge.Readout.text} fill {gauge.WaterBar.fillAmount:F2} marker {gauge.PointerReadout.text} colour {gauge.WaterBar.color}");
        // For each dam: its level text, its HP read from the river's DamHP by the dam's ID, its
        // slider value and its sprite name.
        Console.WriteLine("dams " + string.Join(" ", Object.FindObjectsOfType<DamNode>().Select(d =>
            $"L{d.myLevelDisplay.text}/{river.DamHP[d.myDamID]:F1}hp/{d.myHealthDisplay.value:F2}/{(d.myDamSprite.sprite ? d.myDamSprite.sprite.name : "-")}")));
        var holder = Object.FindObjectsOfType<ObjectHolder>()[0];
        var animator = holder.myArms.myPlayerSpriteAnimator;
        Console.WriteLine($"player {holder.transform.position}: \"{holder.myArms.heldText.text}\" holds {(holder.HeldObjectGO ? holder.HeldObjectGO.name : "nothing")} (ID {holder.HeldObjectID}) Holding {animator.GetBool("Holding")} HoldingLog {animator.GetBool("HoldingLog")}");
        foreach (var s in Object.FindObjectsOfType<Station>())
            Console.WriteLine($"{s.name}: worker {(s.AssignedBeaver ? s.AssignedBeaver.name : "none")} progress {s.myCircleFill.fillAmount:F2} canvas {(s.myCanvas.gameObject.activeInHierarchy ? "shown" : "hidden")}{(s.consumeWood ? " using " + s.consumeWood.name : "")}");
        foreach (var brain in Object.FindObjectsOfType<FSMBrain>())
            Console.WriteLine($"{brain.name}: {brain.CurrentState?.GetType().Name} at {brain.transform.position}{(brain.GetComponent<PickUpObject>().myAnimator.GetBool("Building") ? " building" : "")}");
        // Logs are the rigidbodies tagged wood. The log prefab is not listed, because Host.Prefab
        // takes it out of the scene's objects.
        Console.WriteLine("items " + string.Join(" ", Object.FindObjectsOfType<Rigidbody>().Where(r => r.CompareTag("wood")).Select(r => r.name + " " + r.transform.position)));
    }
}
