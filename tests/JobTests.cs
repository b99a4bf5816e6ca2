/*
 * Plays the scenes that Scenes builds and checks each job of the game by what the scripts leave in
 * fields, texts, sliders, animator flags and positions. Input and time go through the Play helpers
 * and Host. Each test begins with Play.Load. Host's state is static: Host.Load clears its objects,
 * coroutines, pending destroys and trigger contacts, but not Time.time or Application.hasQuit.
 * Timings are asserted on both sides of the expected moment, such as 0.9 s and 1.1 s for a 1 s
 * transition. Positions are compared as strings, which rounds each coordinate to two decimals.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, played through the scenes that example/ builds.</summary>
public class JobTests
{
    [Fact]
    public void RiverFlowEasesDownstreamAndKeyOneRaisesIt()
    {
        Play.Load(1);
        var river = Play.Get<RiverManager>("River");
        Play.Wait(0.02f);
        // The scene's starting flow of 20 reaches the first display within the first 0.02 s.
        Assert.Equal("20.0", river.CurrentFlowLevelDisplay[0].text);
        // The second reach lags: after that same 0.02 s it is above 0.01 but below 19, and 5 s
        // later its display also reads 20.0.
        Assert.InRange(river.CurrentFlowLevel[1], 0.01f, 19f);
        Play.Wait(5);
        Assert.Equal("20.0", river.CurrentFlowLevelDisplay[1].text);
        float overflow = river.OverFlow;
        Play.Key(KeyCode.Alpha1);
        Assert.Equal(30f, river.CurrentFlow);
        Play.Wait(0.02f);
        Assert.Equal("30.0", river.CurrentFlowLevelDisplay[0].text);
        Assert.True(river.OverFlow > overflow);
    }

    [Fact]
    public void FlowWearsADamDownALevel()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var river = Play.Get<RiverManager>("River");
        var dam = Play.Get<DamNode>("Dam0");
        river.CurrentFlow = 200f;
        dam.addHealth(30f);
        Assert.Equal("1", dam.myLevelDisplay.text);
        Play.Wait(1);
        // After 1 s the dam is still at level 1 with sprite dam1, but its HP is down near 10. 0.6
        // s later it has dropped to level 0 and shows no sprite.
        Assert.InRange(river.DamHP[0], 9.5f, 10.5f);
        Assert.Equal(1, river.DamLevels[0]);
        Assert.Equal("dam1", dam.myDamSprite.sprite.name);
        Play.Wait(0.6f);
        Assert.Equal("0", dam.myLevelDisplay.text);
        Assert.Equal(0, river.DamLevels[0]);
        Assert.Null(dam.myDamSprite.sprite);
    }

    [Fact]
    public void KeyPRepairsEveryDamAndTheSliderShowsTheBand()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        Play.Key(KeyCode.P);
        var dams = Object.FindObjectsOfType<DamNode>();
        // P brings all eight dams, which start at level 0, to level 1 with sprite dam1.
        Assert.All(dams, d => Assert.Equal("1", d.myLevelDisplay.text));
        Assert.All(dams, d => Assert.Equal("dam1", d.myDamSprite.sprite.name));
        Play.Wait(0.02f);
        // At level 1 the slider sits just under 5/35. Adding 31 health moves the dam to level 2,
        // and the slider sits just under 1/25.
        Assert.InRange(dams[0].myHealthDisplay.value, 4.9f / 35, 5f / 35);
        dams[0].addHealth(31f);
        Play.Wait(0.02f);
        Assert.Equal("2", dams[0].myLevelDisplay.text);
        Assert.InRange(dams[0].myHealthDisplay.value, 0.9f / 25, 1f / 25);
    }

    [Fact]
    public void EachPhaseTakesTheNextPressure()
    {
        Play.Load(1);
        var river = Play.Get<RiverManager>("River");
        var pressure = Play.Get<WaterPressureManager>("River").pressureState;
        // The waits add up to 9.9, 10.1, 20.1 and 75.1 s. The flow keeps the scene's 20 until just
        // before 10 s, then takes pressureState[1] (30), then [2] (50), and at 75.1 s it is [1]
        // again.
        Play.Wait(9.9f);
        Assert.Equal(20f, river.CurrentFlow);
        Play.Wait(0.2f);
        Assert.Equal(pressure[1], river.CurrentFlow);
        Play.Wait(10);
        Assert.Equal(pressure[2], river.CurrentFlow);
        Play.Wait(55);
        Assert.Equal(pressure[1], river.CurrentFlow);
    }

    [Fact]
    public void TheGaugeFollowsTheFlowAndItsMarkerOnlyRises()
    {
        Play.Load(1);
        var river = Play.Get<RiverManager>("River");
        var gauge = Play.Get<WaterLevelBar>("Gauge");
        var start = gauge.WaterBar.color;
        Play.Wait(0.02f);
        float total = river.GetTotalFlow();
        // HistoricalHighest starts at 1.5 times the first total flow, and both readouts show that
        // total as text.
        Assert.Equal(total * 1.5f, gauge.HistoricalHighest);
        Assert.Equal(total.ToString(), gauge.Readout.text);
        Assert.Equal(total.ToString(), gauge.PointerReadout.text);
        Play.Wait(2);
        total = river.GetTotalFlow();
        Assert.Equal(total / gauge.HistoricalHighest, gauge.WaterBar.fillAmount, 4);
        // The bar's colour starts at red 0.2 in the scene and has gained red after 2 s.
        Assert.True(gauge.WaterBar.color.r > start.r);
        string marker = gauge.PointerReadout.text;
        river.CurrentFlow = 0f;
        Play.Wait(1);
        Assert.Equal(river.GetTotalFlow().ToString(), gauge.Readout.text);
        // With the flow cut to 0, the main readout follows the total down, but the marker keeps
        // its earlier text.
        Assert.Equal(marker, gauge.PointerReadout.text);
    }

    [Fact]
    public void ThePlayerCarriesAWorkerAndALog()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var arms = Play.Get<PickUpItem>("Arms");
        var holder = Play.Get<ObjectHolder>("Player");
        var beaver = GameObject.Find("Beaver3");
        // This is Beaver3's starting spot in the scene, so Beaver3 is the object offered.
        Play.AimAt(0, 10);
        Assert.Equal("Pick up Beaver3?", arms.heldText.text);
        Play.Key(KeyCode.E);
        Assert.Equal("Drop Beaver3", arms.heldText.text);
        Assert.Equal(beaver, holder.HeldObjectGO);
        Assert.True(arms.myPlayerSpriteAnimator.GetBool("Holding"));
        Assert.True(beaver.GetComponent<Rigidbody>().isKinematic);
        Play.PressEAt(5, 5);
        // The worker is dropped where E was pressed, (5, 0, 5), and is no longer kinematic.
        Assert.Equal(new Vector3(5, 0, 5).ToString(), beaver.transform.position.ToString());
        Assert.Equal(5, holder.HeldObjectID);
        Assert.Null(holder.HeldObjectGO);
        Assert.False(arms.myPlayerSpriteAnimator.GetBool("Holding"));
        Assert.False(beaver.GetComponent<Rigidbody>().isKinematic);

        Play.NewLog(0, 20);
        Play.AimAt(0, 20);
        Assert.Equal("Pick up Log(Clone)?", arms.heldText.text);
        Host.Click();
        Play.Wait(0.02f);
        // The log is lifted with a click, and its ID of 1 matches the log prefab's ItemID.
        Assert.True(arms.myPlayerSpriteAnimator.GetBool("HoldingLog"));
        Assert.Equal(1, holder.HeldObjectID);
    }

    [Fact]
    public void AWorkerDroppedInAFreeStationWorksThereUntilLifted()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var mud = Play.Get<Station>("MudStation");
        var beaver = GameObject.Find("Beaver3");
        Play.PressEAt(0, 10);
        // The worker is dropped 1 unit from the mud station's centre at (0, -10), inside its
        // radius-2 trigger, and it is then moved to the holder at (0, -8).
        Play.PressEAt(0, -9);
        Assert.Equal(beaver, mud.AssignedBeaver);
        Assert.Equal(mud, beaver.GetComponent<PickUpObject>().myStation);
        Assert.Equal(mud.MyBeevHolder.transform.position.ToString(), beaver.transform.position.ToString());
        // Pressing E at the holder lifts the worker back out, which frees the station and puts its
        // brain in the Lifted state.
        Play.PressEAt(0, -8);
        Assert.False(mud.isOccupied);
        Assert.Null(beaver.GetComponent<PickUpObject>().myStation);
        Assert.IsType<Lifted>(beaver.GetComponent<FSMBrain>().CurrentState);
    }

    [Fact]
    public void AnOccupiedStationFillsAndSpawnsItsItem()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var mud = Play.Get<Station>("MudStation");
        Play.PressEAt(0, 10);
        Play.PressEAt(0, -9);
        Play.Wait(2);
        Assert.True(mud.myCanvas.gameObject.activeInHierarchy);
        // At 2.02 s the circle is about 0.41 full and nothing has spawned. By 5.12 s one log lies
        // within 1 unit of the station.
        Assert.InRange(mud.myCircleFill.fillAmount, 0.39f, 0.43f);
        Assert.Empty(Play.LogsNear(0, -10, 1));
        Play.Wait(3.1f);
        var log = Assert.Single(Play.LogsNear(0, -10, 1));
        Assert.Equal(23.7f, mud.GetComponent<AudioSource>().time);
        Assert.True(mud.GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(log.GetComponent<SpawnDrift>());
        Play.Wait(0.8f);
        // The log prefab's SpawnDrift is gone within 0.8 s, and after that the log stays where it
        // is.
        Assert.Null(log.GetComponent<SpawnDrift>());
        var rest = log.transform.position;
        Play.Wait(0.2f);
        Assert.Equal(rest, log.transform.position);
        // Lifting the worker out resets the circle to 0 and hides the canvas.
        Play.PressEAt(0, -8);
        Play.Wait(0.02f);
        Assert.Equal(0f, mud.myCircleFill.fillAmount);
        Assert.False(mud.myCanvas.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ADamStationTurnsALogIntoDamHealth()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var station = Play.Get<Station>("RiverStation");
        var worker = Play.Get<PickUpObject>("Beaver2");
        var log = Play.NewLog(0, 20);
        Play.PressEAt(0, 20);
        // The log is dropped 1 unit from the river station's centre at (10, 0), inside its
        // trigger.
        Play.PressEAt(10, -1);
        Play.Wait(0.04f);
        Assert.Equal(log, station.consumeWood);
        Assert.Null(log.GetComponent<PickUpObject>());
        Assert.True(log.GetComponent<Rigidbody>().constraints.HasFlag(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ));
        Assert.Null(Play.Get<PickUpItem>("Arms").HighlightedObject);
        Assert.True(worker.myAnimator.GetBool("Building"));
        Play.Wait(5);
        Assert.Equal("1", station.myDamNode.myLevelDisplay.text);
        Assert.InRange(Play.Get<RiverManager>("River").DamHP[0], 29.5f, 30f);
        // False here means the log has been destroyed, through Object's bool conversion.
        Assert.False(log);
        Assert.False(worker.myAnimator.GetBool("Building"));

        // A log dropped in the station after its worker is lifted out waits there until a worker is put back.
        log = Play.NewLog(0, 20);
        // (10, 2) is the river station's holder, so this lifts Beaver2 out, and (20, 20) sets it
        // down away from every station.
        Play.PressEAt(10, 2);
        Play.PressEAt(20, 20);
        var output = new StringWriter();
        var stdout = Console.Out;
        // Host reports exceptions thrown by scripts to the console through Debug.Log instead of
        // failing the test, so the output is captured to check that none was thrown.
        Console.SetOut(output);
        Play.PressEAt(0, 20);
        Play.PressEAt(10, -1);
        Play.Wait(0.04f);
        Console.SetOut(stdout);
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.Null(station.consumeWood);
        Play.PressEAt(20, 20);
        Play.PressEAt(10, -1);
        Play.Wait(0.04f);
        Assert.Equal(log, station.consumeWood);
        Assert.True(worker.myAnimator.GetBool("Building"));
    }

    [Fact]
    public void WorkersTakeTheirStationsAndWork()
    {
        Play.Load(1);
        var log = Play.NewLog(10, 3);
        Play.Wait(0.02f);
        // Beaver1 and Beaver2 start exactly 2.5 from their stations' centres, just touching the
        // radius-2 triggers. Beaver3 has no station in reach.
        Assert.IsType<Gathering>(Play.Get<FSMBrain>("Beaver1").CurrentState);
        Assert.Equal("Beaver1", Play.Get<Station>("TreeStation").AssignedBeaver.name);
        Assert.IsType<Building>(Play.Get<FSMBrain>("Beaver2").CurrentState);
        Assert.Equal("Beaver2", Play.Get<Station>("RiverStation").AssignedBeaver.name);
        Assert.IsType<Idling>(Play.Get<FSMBrain>("Beaver3").CurrentState);
        Assert.False(Play.Get<Station>("MudStation").isOccupied);
        // The total time waited reaches 2.42, 2.62, 4.82 and 5.22 s. The log is still there at
        // 2.42 s and used up by 2.62 s, with Dam0 at level 1. The tree station's log appears near
        // its holder between the last two.
        Play.Wait(2.4f);
        Assert.True(log);
        Play.Wait(0.2f);
        Assert.False(log);
        Assert.Equal("1", Play.Get<DamNode>("Dam0").myLevelDisplay.text);
        Play.Wait(2.2f);
        Assert.Empty(Play.LogsNear(-10, 2, 0.6f));
        Play.Wait(0.4f);
        Assert.Single(Play.LogsNear(-10, 2, 0.6f));
    }

    [Fact]
    public void ScenesFollowTheButtonsAndTheEndGoesBackToTheStart()
    {
        Play.Load(0);
        var loader = Play.Get<LevelLoader>("LevelLoader");
        loader.LoadNextLevel();
        Assert.Equal("Start", loader.transition.lastTrigger);
        // With the menu's 1 s transition, the scene is still 0 at 0.9 s and 1 at 1.1 s. After F1
        // the menu is back as soon as Play.Key returns.
        Play.Wait(0.9f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Wait(0.2f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play.Key(KeyCode.F1);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Get<LevelLoader>("LevelLoader").ExitGame();
        Assert.True(Application.hasQuit);

        Play.Load(2);
        // The end scene waits 2 s, checked at 1.9 s and 2.1 s.
        Play.Wait(1.9f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Play.Wait(0.2f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheMeshFacesTheCameraAndCopiesTheSprite()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var mesh = GameObject.Find("Mesh");
        var sprite = Play.Get<SpriteRenderer>("Sprite");
        GameObject.Find("Player").transform.position = new Vector3(3, 0, 4);
        sprite.sprite = new Sprite();
        Play.Wait(0.02f);
        // The mesh moved with the player to (3, 0, 4), so it should face along (-3, 0, -14),
        // normalised, toward the camera at (0, 0, -10).
        var toCamera = (Camera.main.transform.position - mesh.transform.position).normalized;
        Assert.Equal(toCamera.ToString(), mesh.transform.forward.ToString());
        Assert.Equal(sprite.sprite.texture, mesh.GetComponent<Renderer>().material.mainTexture);
        // The mesh's x scale is -1 while the sprite is not flipped and 1 once flipX is set.
        Assert.Equal(-1f, mesh.transform.localScale.x);
        sprite.flipX = true;
        Play.Wait(0.02f);
        Assert.Equal(1f, mesh.transform.localScale.x);
    }
}
