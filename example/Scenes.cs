// The host's part: the scenes, built in code, that Unity would load from its scene files,
// with the values set in the inspector and the links between the scripts.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Registers the scenes in build order: 0 menu, 1 level, 2 end.</summary>
    public static void Register()
    {
        // Host.Load(n) runs the nth builder added, so this order is also what the indices given to
        // SceneManager.LoadScene refer to.
        Host.AddScene(Menu);
        Host.AddScene(Level);
        Host.AddScene(End);
    }

    /// <summary>
    /// Sets the world position before parenting, so a child's x and z are world coordinates, not
    /// offsets from its parent.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 0, z);
        if (parent) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// The host sends trigger messages only for pairs where at least one collider is a trigger. Two
    /// spheres touch when their centres are no farther apart than the sum of their radii.
    /// </summary>
    static Collider Sphere(GameObject go, float radius, bool trigger = false)
    {
        var collider = go.AddComponent<Collider>();
        (collider.radius, collider.isTrigger) = (radius, trigger);
        return collider;
    }

    /// <summary>The menu's buttons, with the transition that plays for 1 s before the next scene.</summary>
    static void Menu()
    {
        // The menu test sees scene 0 at 0.9 s and scene 1 at 1.1 s with this 1 s.
        var loader = Make("LevelLoader").AddComponent<LevelLoader>();
        (loader.transition, loader.transitionTime) = (loader.gameObject.AddComponent<Animator>(), 1f);
    }

    static void End()
    {
        // The end scene returns to the start after 2 s, which the scene test checks at 1.9 s and
        // 2.1 s.
        var back = Make("ReturnToStart").AddComponent<ReturnToStart>();
        (back.transition, back.transitionTime) = (back.gameObject.AddComponent<Animator>(), 2f);
    }

    static void Level()
    {
        // Camera.main looks for the MainCamera tag. The player's mesh turns to face this camera at
        // (0, 0, -10).
        Make("Main Camera", 0, -10, tag: "MainCamera").AddComponent<Camera>();
        Menu(); // the same LevelLoader as the menu: its buttons and F1

        // One set of four sprites, dam1 to dam4, is shared by every dam, and a dam at level 1
        // shows dam1.
        var sprites = Enumerable.Range(1, 4).Select(i => new Sprite { name = "dam" + i }).ToArray();
        var river = Make("River");
        var manager = river.AddComponent<RiverManager>();
        manager.DamNodes = new GameObject[8];
        manager.CurrentFlowLevelDisplay = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            // Dams stand 5 apart along z = 20, from x = 0 to x = 35, with each flow text 2 further
            // along z.
            var dam = Make("Dam" + i, 5 * i, 20);
            var node = dam.AddComponent<DamNode>();
            (node.myHealthDisplay, node.myLevelDisplay) = (dam.AddComponent<Slider>(), dam.AddComponent<Text>());
            (node.myDamSprite, node.mySprites) = (dam.AddComponent<SpriteRenderer>(), sprites);
            node.myLevelDisplay.text = "0";
            manager.DamNodes[i] = dam;
            manager.CurrentFlowLevelDisplay[i] = Make("Flow" + i, 5 * i, 22, river).AddComponent<Text>();
        }
        (manager.DamStartingLevels, manager.DamLevels, manager.DamHP) = (new int[8], new int[8], new float[8]);
        (manager.InterflowLevels, manager.CurrentFlowLevel) = (new float[8], new float[8]);
        (manager.CurrentFlow, manager.FlowTransition, manager.TargetFlowTransition) = (20f, 0.05f, 0.05f);
        // The phase test reads entries 1 and 2 of these values, 30 and 50.
        river.AddComponent<WaterPressureManager>().pressureState = new float[] { 20f, 30f, 50f, 80f, 40f, 20f };

        var gauge = Make("Gauge", -20, 20).AddComponent<WaterLevelBar>();
        (gauge.Manager, gauge.WaterBar, gauge.Readout) = (manager, gauge.gameObject.AddComponent<Image>(), gauge.gameObject.AddComponent<Text>());
        gauge.WaterBar.color = new Color(0.2f, 0.4f, 1f);
        gauge.Pointer = Make("Pointer", parent: gauge.gameObject);
        // As a child of the gauge, the marker moves with it. Its local y of -188.8 sets it below
        // the gauge's centre.
        gauge.Pointer.transform.localPosition = new Vector3(0, -188.8f, 0);
        gauge.PointerReadout = gauge.Pointer.AddComponent<Text>();
        (gauge.DangerFlashRate, gauge.BossFlashRate) = (1f, 2f);

        // The wood that stations and workers spawn.
        var log = Host.Prefab(Make("Log", tag: "wood"));
        log.AddComponent<PickUpObject>().ItemID = 1;
        log.AddComponent<Rigidbody>();
        Sphere(log, 0.5f);
        log.AddComponent<SpawnDrift>().decel = 0.05f;

        // Each station's worker stands at its holder, on the edge of the station.
        foreach (var (name, tag, x, z) in new[] { ("TreeStation", "tree", -10f, 0f), ("MudStation", "mud", 0f, -10f), ("RiverStation", "river", 10f, 0f) })
        {
            var station = Make(name, x, z, tag: tag).AddComponent<Station>();
            // A radius-2 trigger touches a radius-0.5 worker within 2.5. So Beaver1 at (-10, 2.5)
            // is exactly in reach of the tree station at (-10, 0), while Beaver3 at (0, 10)
            // touches no station.
            Sphere(station.gameObject, 2f, true);
            station.gameObject.AddComponent<AudioSource>();
            station.myCanvas = Make("Canvas", x, z, station.gameObject).AddComponent<Canvas>();
            station.myCircleFill = station.myCanvas.gameObject.AddComponent<Image>();
            // The worker's spot lies 2 toward +z from the station's centre, inside its trigger.
            station.MyBeevHolder = Make("Holder", x, z + 2, station.gameObject);
            station.Wood = log;
            // Only the river station needs wood, and it is linked to the first dam.
            if (tag == "river") (station.needsWood, station.myDamNode) = (true, manager.DamNodes[0].GetComponent<DamNode>());
        }

        // One worker within reach of the tree station, one of the river station, one of none.
        foreach (var (name, x, z) in new[] { ("Beaver1", -10f, 2.5f), ("Beaver2", 10f, 2.5f), ("Beaver3", 0f, 10f) })
        {
            var worker = Make(name, x, z);
            var item = worker.AddComponent<PickUpObject>();
            item.myAnimator = worker.AddComponent<Animator>();
            worker.AddComponent<FSMBrain>().SearchRadius = 1f;
            var resources = worker.AddComponent<ResourceManager>();
            (resources.GatherSpeed, resources.RefineSpeed, resources.BuildSpeed, resources.Wood) = (2f, 1f, 4f, log);
            worker.AddComponent<Rigidbody>();
            Sphere(worker, 0.5f);
        }

        var player = Make("Player", tag: "Player");
        var holder = player.AddComponent<ObjectHolder>();
        Sphere(player, 0.5f);
        var arms = Make("Arms", parent: player);
        holder.myArms = arms.AddComponent<PickUpItem>();
        // The arms' trigger sits on the player's position. Because it is a child of the player, it
        // never triggers against the player's own collider, since the host skips pairs where one
        // is under the other.
        Sphere(arms, 0.5f, true);
        holder.myArms.heldText = Make("HeldText", parent: player).AddComponent<Text>();
        var sprite = Make("Sprite", parent: player).AddComponent<SpriteRenderer>();
        sprite.sprite = new Sprite { name = "beaver" };
        holder.myArms.myPlayerSpriteAnimator = sprite.gameObject.AddComponent<Animator>();
        var mesh = Make("Mesh", parent: player);
        mesh.AddComponent<Renderer>();
        mesh.AddComponent<MaterialCopyImage>().targetSprite = sprite;
        mesh.AddComponent<FaceCamera>();
    }
}
