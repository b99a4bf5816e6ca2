/*
 * Each test loads scene 1 and plays it through the Play helpers, one 0.02 s frame at a time, then
 * checks the components' public state. The tests cover carrying mistakes, a dam station's single
 * log, dam level thresholds, each level's share of the river flow, and a worker beside a taken
 * station.
 */
using UnityEngine;
using Xunit;

/// <summary>The harmless mistakes that the code checks for, and the rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void CarryingMistakesChangeNothing()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var arms = Play.Get<PickUpItem>("Arms");
        var holder = Play.Get<ObjectHolder>("Player");
        // Pressing E where nothing is offered leaves the hands empty.
        Play.PressEAt(0, 30);
        Assert.Null(arms.HeldObject);
        Assert.Equal(5, holder.HeldObjectID);

        var beaver = GameObject.Find("Beaver3");
        Play.PressEAt(0, 10);
        Play.Wait(0.02f);
        // A log placed right on the arms while a beaver is held gets no highlight, and the held
        // text still names the beaver.
        Play.NewLog(0, 10).transform.position = arms.transform.position;
        Play.Wait(0.04f);
        Assert.Null(arms.HighlightedObject);
        Assert.Equal("Drop Beaver3", arms.heldText.text);

        var tree = Play.Get<Station>("TreeStation");
        // Setting Beaver3 down at the tree station, which Beaver1 already works, leaves Beaver1
        // assigned and Beaver3 stationless at the drop point.
        Play.PressEAt(-10, -1);
        Assert.Equal("Beaver1", tree.AssignedBeaver.name);
        Assert.Null(beaver.GetComponent<PickUpObject>().myStation);
        Assert.Equal(new Vector3(-10, 0, -1).ToString(), beaver.transform.position.ToString());
    }

    [Fact]
    public void ADamStationTakesNoLogWhileUsingOne()
    {
        Play.Load(1);
        Play.Wait(0.02f);
        var station = Play.Get<Station>("RiverStation");
        var first = Play.NewLog(0, 20);
        var second = Play.NewLog(0, 25);
        Play.PressEAt(0, 20);
        // The first log goes to the station at (10, -1), and the second goes beside it while the
        // first is still in use.
        Play.PressEAt(10, -1);
        Play.PressEAt(0, 25);
        Play.PressEAt(11, -1);
        Play.Wait(0.04f);
        Assert.Equal(first, station.consumeWood);
        Assert.NotNull(second.GetComponent<PickUpObject>());
        Assert.Equal(RigidbodyConstraints.None, second.GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void DamBandsRiseAndFallAtTheirEdgesAndStopAtLevelFour()
    {
        Play.Load(1);
        var river = Play.Get<RiverManager>("River");
        river.CurrentFlow = 0f;
        Play.Wait(0.02f);
        var dam = Play.Get<DamNode>("Dam0");
        // Levels rise only above a threshold: 35 HP stays at level 1, and 35.5 reaches level 2.
        dam.addHealth(35f);
        Assert.Equal(1, river.DamLevels[0]);
        dam.addHealth(0f);
        Assert.Equal(1, river.DamLevels[0]);
        dam.addHealth(0.5f);
        Assert.Equal(2, river.DamLevels[0]);

        // Falling edges are inclusive: 35 keeps level 2 and 34.9 drops to 1, while 1 keeps level 1
        // and 0.9 drops to 0.
        foreach (var (hp, level) in new[] { (35f, 2), (34.9f, 1), (1f, 1), (0.9f, 0) })
        {
            river.DamHP[0] = hp;
            Play.Wait(0.02f);
            Assert.Equal(level, river.DamLevels[0]);
        }

        // Six more 30 HP steps would pass level 4, so the level caps there.
        for (int i = 0; i < 6; i++) dam.addHealth(30f);
        Assert.Equal(4, river.DamLevels[0]);
        Assert.Equal("4", dam.myLevelDisplay.text);
        Assert.Equal("dam4", dam.myDamSprite.sprite.name);
        river.DamHP[0] = 84.9f;
        Play.Wait(0.02f);
        Assert.Equal(3, river.DamLevels[0]);
    }

    [Fact]
    public void EachDamLevelPassesItsShareOfTheFlow()
    {
        Play.Load(1);
        var river = Play.Get<RiverManager>("River");
        (river.CurrentFlow, river.FlowTransition, river.TargetFlowTransition) = (100f, 1f, 1f);
        Play.Wait(0.02f);
        // Each value is the flow reaching dam i, and levels 0–4 pass 1, 0.5, 0.3, 0.15 and 0.1 of
        // it. Dam1 at level 2 gets 50, and 50 × 0.3 gives 15 for dam2.
        int[] levels = { 1, 2, 3, 4, 0, 0, 1, 0 };
        for (int i = 0; i < 8; i++)
        {
            var dam = Play.Get<DamNode>("Dam" + i);
            while (dam.myDamLevel < levels[i]) dam.addHealth(30f);
        }
        float overflow = river.OverFlow;
        Play.Wait(0.02f);
        float[] expected = { 100f, 50f, 15f, 2.25f, 0.225f, 0.225f, 0.225f, 0.1125f };
        for (int i = 0; i < 8; i++) Assert.Equal(expected[i], river.CurrentFlowLevel[i], 4);
        // In one frame, overflow grows by half the flow reaching the last dam.
        Assert.Equal(0.1125f * 0.5f, river.OverFlow - overflow, 3);
    }

    [Fact]
    public void AWorkerBesideAnOccupiedStationIdles()
    {
        Play.Load(1);
        // This spot is next to the tree station that Beaver1 already holds.
        GameObject.Find("Beaver3").transform.position = new Vector3(-10, 0, -2.5f);
        Play.Wait(0.02f);
        Assert.IsType<Idling>(Play.Get<FSMBrain>("Beaver3").CurrentState);
        Assert.Equal("Beaver1", Play.Get<Station>("TreeStation").AssignedBeaver.name);
    }
}
