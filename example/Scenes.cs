// The scenes, built as the editor would: each inspector field holds a plain object of its name, and
// only the child layouts that the scripts read are built by hand.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each public method builds one scene as a callback for Engine.Register; Engine.Load runs it while
/// building is set, so nothing it creates is woken until the whole scene exists.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Makes an object under parent, or at the root when parent is null; the SetActive call wakes
    /// nothing during a scene build.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The tagged objects are the ones that touch others, so each has a collider.
        if (tag != "Untagged") g.AddComponent<Collider>();
        g.transform.SetParent(parent?.transform);
        g.SetActive(active);
        return g;
    }

    // Fills the still empty inspector fields: objects start hidden, components and transforms shown.
    static T Fill<T>(T script, params string[] leftEmpty) where T : Component
    {
        // Only public instance fields without HideInInspector and not named in leftEmpty are
        // filled; arrays, numbers and strings are left as they are.
        foreach (var f in typeof(T).GetFields().Where(f => !f.IsStatic && !f.IsDefined(typeof(HideInInspector), false) && !leftEmpty.Contains(f.Name)))
        {
            // Fields the scene builder set by hand are kept, so Fill must run after that wiring,
            // as Game and Bike call it last.
            if (f.GetValue(script) != null) continue;
            // A GameObject field gets a hidden root object of the field's name, which Host.Find
            // cannot reach until something activates it.
            if (f.FieldType == typeof(GameObject)) f.SetValue(script, New(f.Name, active: false));
            else if (f.FieldType == typeof(Material)) f.SetValue(script, new Material { name = f.Name });
            else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform)) f.SetValue(script, New(f.Name).transform);
            else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(script, New(f.Name).AddComponent(f.FieldType));
        }
        return script;
    }

    public static void Home()
    {
        // MainMenu is filled first so that its settingsPanel and levelSelectionPanel objects exist
        // before scripts are added to them.
        var menu = Fill(New("mainPanel").AddComponent<MainMenu>());
        Fill(menu.settingsPanel.AddComponent<Setting>());
        var selection = menu.levelSelectionPanel.AddComponent<LevelSelection>();
        selection.mainPanel = menu.gameObject;
        // Twenty buttons under the selection panel: button i shows i + 1, so level0 shows "1", and
        // has its hidden lock as child 1 after the number.
        selection.levelButtons = Enumerable.Range(0, 20).Select(i =>
        {
            var button = New("level" + i, menu.levelSelectionPanel);
            New("number", button).AddComponent<Text>().text = (i + 1).ToString();
            New("lock", button, false);
            return button.AddComponent<Button>();
        }).ToArray();
        Fill(selection);
        New("SoundManager").AddComponent<SoundManager>();
        var logo = New("logo");
        logo.AddComponent<Animation>();
        logo.AddComponent<PlayAnimation>().animName = "logoLoop";
        // The app-catalog buttons: each picture stays hidden until it has loaded.
        for (int i = 0; i < 2; i++)
        {
            var button = New("catalogButton" + i);
            button.AddComponent<Image>().enabled = false;
            button.AddComponent<JSONDemo>().num = i;
        }
    }

    public static void Game()
    {
        var game = New("GameManager").AddComponent<GameManager>();
        // The prefabs hang under a hidden root, so they are never active in the hierarchy;
        // Instantiate copies only their own active flag and no parent, so the clones are active.
        var prefabs = New("prefabs", active: false);
        game.mudPrefab = New("mudPrefab", prefabs);
        game.gravelPrefab = New("gravelPrefab", prefabs);
        game.rain = New("rain", prefabs);
        // The bar itself is active, but its hidden parent keeps it out of the hierarchy until
        // progress is shown.
        game.progressBar = New("progressBar", New("progress", active: false)).AddComponent<Image>();
        game.levels = new GameObject[20];
        game.levelVehicles = new GameObject[20];
        game.vehiclePos = New("vehiclePos").transform;
        for (int i = 0; i < 20; i++)
        {
            game.levels[i] = New("level", active: false);
            var zone = New("dropZone", game.levels[i]).AddComponent<MissionTrigger>();
            // The crane's one load completes missions 2; three stones the others.
            zone.target = i % 10 == 1 ? 1 : 3;
            New("stonePile", zone.gameObject, false);
            // Spawn i sits at x = 50 i, so spawn3 is at (150, 0, 0).
            New("spawn" + i, game.vehiclePos.gameObject).transform.position = new Vector3(i * 50, 0, 0);
            var vehicle = game.levelVehicles[i] = New("vehicle", active: false);
            var bed = New("bed", New("body", vehicle));
            bed.AddComponent<BoxCollider>();
            bed.AddComponent<Animator>();
            New("transport", vehicle).AddComponent<Transport>();
            var crane = New("crane", vehicle).AddComponent<CraneController>();
            crane.stones = New("stones", crane.gameObject);
            // The hook's Crane tag gives it a collider through New.
            New("hook", crane.gameObject, tag: "Crane");
            New("arrow", vehicle, false).AddComponent<ArrowLookAt>();
        }
        game.constructionRoad1 = Road("constructionRoad1", 0);
        game.constructionRoad2 = Road("constructionRoad2", 100);
        game.dropButton = New("dropButton", active: false);
        New("dropReady", game.dropButton, false);
        game.craneControls = New("craneControls", active: false);
        // The cast holds because every GameObject's transform is a RectTransform in this engine.
        game.hand = (RectTransform)New("hand", game.craneControls).transform;
        // The callbacks are bound here, before Fill, so the sliders are not replaced.
        game.firstSlider = Slider("firstSlider", game.craneControls, game.FristSliderValueChange);
        game.secondSlider = Slider("secondSlider", game.craneControls, game.SecondSliderValueChange);
        game.thirdSlider = Slider("thirdSlider", game.craneControls, game.ThirdSliderValueChange);
        game.fourthSlider = Slider("fourthSlider", game.craneControls, game.FourthSliderValueChange);
        game.waterShower = New("waterShower", active: false);
        game.waterShower.AddComponent<WaterShower>();
        game.dumperDropPos = New("dumperDropPos").transform;
        game.dumperDropPos.position = new Vector3(10, 0, 30);
        New("dropMarker", tag: "MC");
        // Three tagged stones, matching the target of 3 set for most drop zones.
        for (int i = 1; i <= 3; i++) New("stone" + i, tag: "Stone");
        game.missioninstructions = new[]
        {
            "Load the truck with stones and drop them at the site.", "Lift the stones with the crane onto the site.",
            "Drive the dumper to the marked place and drop its load.", "Spread sand along the road.",
            "Level the sand with the roller.", "Wet the road with the water shower.", "Lay asphalt along the road.",
            "Spread gravel along the road.", "Roll the gravel flat.", "Paint the road's lines.",
        };
        game.contractString = new[] { "Contract: build the new village road.", "Contract: build the highway." };
        Fill(game);
    }

    // 22 segments, each with a hidden trigger as its first child.
    static Transform Road(string name, float x)
    {
        var road = New(name);
        // Segments run along z at 0, 10, …, 210; the 22 triggers match the count of 22 that
        // ChangeMaterial waits for before completing a mission.
        for (int i = 0; i < 22; i++)
        {
            var segment = New("segment" + i, road);
            segment.transform.position = new Vector3(x, 0, i * 10);
            // Every segment gets its own material, so covering one changes no other.
            segment.AddComponent<Renderer>().material = new Material { name = "ground" };
            // Each trigger is hidden, tagged Trigger and, through New, given a collider.
            New("trigger" + i, segment, false, "Trigger");
        }
        return road.transform;
    }

    static Slider Slider(string name, GameObject parent, System.Action changed)
    {
        var slider = New(name, parent).AddComponent<Slider>();
        slider.onValueChanged = changed;
        return slider;
    }

    public static void Bike()
    {
        var game = New("GameController").AddComponent<GameController>();
        // Twenty levels, as the unlocking counts: each with three rings, a start point further on,
        // and more time and cash than the one before.
        game.levels = new GameObject[20];
        game.playerPositions = new Transform[20];
        game.cashReward = new int[20];
        game.levelTime = new int[20];
        for (int l = 0; l < 20; l++)
        {
            game.levels[l] = New("level" + l, active: false);
            var rings = New("rings", game.levels[l]);
            for (int i = 0; i < 3; i++) New("ring" + i, rings);
            game.playerPositions[l] = New("start" + l).transform;
            // Start l lies at z = 10 l, e.g. start5 at (0, 0, 50).
            game.playerPositions[l].position = new Vector3(0, 0, 10 * l);
            // Rewards run from 500 for level 0 to 2400 for level 19, and times from 60 to 79.
            game.cashReward[l] = 500 + 100 * l;
            game.levelTime[l] = 60 + l;
        }
        var bicycle = New("bicycle", active: false);
        bicycle.AddComponent<Rigidbody>();
        New("char_anim", New("bicycle_body", bicycle));
        New("ringArrow", bicycle);
        New("bikeCamera", bicycle, false);
        game.bicycles = new[] { bicycle };
        game.timerText = New("timerText", New("timer")).AddComponent<Text>();
        game.complimentaryText = New("complimentaryText").AddComponent<Text>();
        game.complimentaryText.gameObject.AddComponent<Animator>();
        game.missionCompletePanel = Panel("missionCompletePanel");
        game.missionfailPanel = Panel("missionfailPanel");
        game.gameplayPanel = New("gameplayPanel");
        game.complimentaryStrings = new[] { "Great!", "Awesome!", "Perfect!" };
        // bike, player and currentRingToLookAt stay null after the build; every other unset field
        // gets a placeholder.
        Fill(game, "bike", "player", "currentRingToLookAt");
    }

    // A result panel: its child 0 holds a title and the message.
    static GameObject Panel(string name)
    {
        var panel = New(name, active: false);
        var box = New("box", panel);
        New("title", box).AddComponent<Text>();
        New("message", box).AddComponent<Text>();
        return panel;
    }
}
