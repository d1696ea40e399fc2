// The host's part that Unity plays: builds scene "main", feeds typed input to the stand-in engine and prints the view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Main()
    {
        Start();
        Console.WriteLine(View());
        for (string line; (line = Console.ReadLine()) != null;)
            if (Run(line)) Console.WriteLine(View());
    }

    public static void Start()
    {
        Engine.loaders["main"] = BuildMain;
        Application.LoadLevel("main");
    }

    /// <summary>`N [Key ...] [Axis=value ...]` runs N frames holding those; `click Name` clicks that HUD button.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return false;
        if (words[0] == "click" && words.Length == 2)
        {
            var button = Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.gameObject.name == words[1]);
            if (button == null) { Console.WriteLine("no button " + words[1] + " on the screen"); return false; }
            button.gameObject.SendMessage("OnClick");
            return true;
        }
        int frames;
        var keys = new List<KeyCode>();
        var axes = new Dictionary<string, float>();
        foreach (var word in words.Skip(1))
        {
            string[] pair = word.Split('=');
            KeyCode key;
            float value;
            if (pair.Length == 2 && float.TryParse(pair[1], out value)) axes[pair[0]] = value;
            else if (Enum.TryParse(word, out key)) keys.Add(key);
            else { Console.WriteLine("unknown key " + word); return false; }
        }
        if (!int.TryParse(words[0], out frames)) { Console.WriteLine("a line starts with a frame count or click"); return false; }
        Input.Hold(keys, axes);
        for (int i = 0; i < frames; i++) Engine.Frame();
        return true;
    }

    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

    static GameObject Make(string name, Vector3 localPosition, Transform parent = null, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    static void Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        var c = go.AddComponent<Collider>();
        c.size = size;
        c.center = center;
        c.isTrigger = trigger;
    }

    static GameObject Person(string name, bool tourist)
    {
        var go = Engine.Prefab(Make(name, Vector3.zero, null, Chopper.LAYER_CITIZENS));
        Box(go, V(1, 2, 1), V(0, 1, 0), true);
        go.AddComponent<NavMeshAgent>();
        var c = go.AddComponent<Citizen>();
        c.Tourist = tourist;
        c.mesh = Make("Body", Vector3.zero, go.transform).AddComponent<MeshRenderer>();
        c.mesh.sharedMaterial = new Material { name = name };
        c.exclamationPoint = Make("Exclamation", V(0, 2.5f, 0), go.transform);
        c.exclamationPoint.SetActive(false);
        return go;
    }

    static GameObject Walker(string name, float speed)
    {
        var go = Engine.Prefab(Make(name, Vector3.zero));
        Box(go, V(1, 1, 1), V(0, 0.5f, 0), true);
        go.AddComponent<NavMeshAgent>().speed = speed;
        return go;
    }

    static MissionZone Zone(string name, MissionZone.MissionType type, int tier, Vector3 position, int amount, string instructions)
    {
        var go = Make(name, position);
        Box(go, V(20, 20, 20), V(0, 10, 0), true);
        var zone = go.AddComponent<MissionZone>();
        zone.missionType = type;
        zone.Tier = tier;
        zone.MissionAmount = amount;
        zone.missionTime = 90;
        zone.missionTitle = name;
        zone.missionInstructions = instructions + " Release Space to start.";
        zone.Marker = Make("Marker", Vector3.zero, go.transform);
        zone.Spawner = Make("Spawner", Vector3.zero, go.transform);
        return zone;
    }

    static UILabel Label(GameObject screen, string name)
    {
        return Make(name, Vector3.zero, screen.transform).AddComponent<UILabel>();
    }

    static UIButton Button(GameObject screen, string name, Action onClick)
    {
        var button = Make(name, Vector3.zero, screen.transform).AddComponent<UIButton>();
        button.onClick = onClick;
        return button;
    }

    static void BuildMain()
    {
        Box(Make("Ground", Vector3.zero, null, Chopper.LAYER_TERRAIN), V(1000, 1, 1000), V(0, -0.5f, 0), false);
        Box(Make("Building", V(30, 0, -25), null, Chopper.LAYER_BUILDINGS), V(10, 10, 10), V(0, 5, 0), false);
        var empty = new Material { name = "empty" };
        var citizen = Person("Citizen", false);
        var tourist = Person("Tourist", true);
        var critter = Walker("Critter", 4);
        critter.AddComponent<AudioSource>();
        critter.AddComponent<Critter>().randomSounds = new[] { new AudioClip() };
        var runner = Walker("Runner", 3);
        runner.AddComponent<ChaseCharacter>();

        var body = Make("Chopper", Vector3.zero, null, Chopper.LAYER_CHOPPER);
        body.tag = "Player";
        var rb = body.AddComponent<Rigidbody>();
        rb.drag = 1;
        rb.angularDrag = 2;
        Box(body, V(24, 6, 24), V(0, 1, 0), true);
        body.AddComponent<AudioSource>();
        var chopper = body.AddComponent<Chopper>();
        chopper.blades = Make("Blades", V(0, 2, 0), body.transform).transform;
        chopper.rearBlades = Make("RearBlades", V(0, 1.5f, -4), body.transform).transform;
        chopper.bladeRPS = 5;
        chopper.bladeBlur = Make("BladeBlur", V(0, 2, 0), body.transform);
        chopper.bladeBlur.SetActive(false);
        chopper.forceUp = 15;
        chopper.forceFwd = 8;
        chopper.forceStrafe = 8;
        chopper.maxPassengers = 4;
        chopper.maxAbsoluteAltitude = 30;
        chopper.chopSound = chopper.blades.gameObject.AddComponent<AudioSource>();
        chopper.whirSound = chopper.rearBlades.gameObject.AddComponent<AudioSource>();
        chopper.groundWashProjector = Make("GroundWash", Vector3.zero, body.transform).AddComponent<Projector>();
        chopper.rotorWashObj = Make("RotorWash", Vector3.zero, body.transform).AddComponent<ParticleSystem>();
        chopper.navDangerZone = body.AddComponent<NavMeshObstacle>();
        chopper.pickupSound = new AudioClip();
        chopper.cashSound = new AudioClip();
        chopper.CheckPointArrow = Make("Arrow", V(0, 3, 0), body.transform);
        chopper.CheckPointArrow.SetActive(false);
        for (int i = 0; i < 4; i++) Make("Seat " + (i + 1), V(i % 2 - 0.5f, 0.5f, i / 2 - 0.5f), body.transform);

        var pivot = Make("CameraPivot", Vector3.zero);
        var look = pivot.AddComponent<PlayerCamera>();
        look.pivot = pivot.transform;
        look.chopperT = body.transform;
        look.mouseLookSpeed = 3;
        chopper.targetRotationTransform = pivot.transform;
        var main = Make("Main Camera", V(0, 4, -12), pivot.transform);
        main.tag = "MainCamera";
        var camera = main.AddComponent<Camera>();
        main.AddComponent<AudioSource>();

        var hud = Make("HUD", Vector3.zero);
        var ui = hud.AddComponent<UIManager>();
        ui.audio = hud.AddComponent<AudioSource>();
        ui.chopper = chopper;
        chopper.uiManager = ui;
        ui.mainMenuScreen = Make("MainMenuScreen", Vector3.zero, hud.transform);
        ui.hudScreen = Make("HudScreen", Vector3.zero, hud.transform);
        ui.hudScreen.SetActive(false);
        Button(ui.mainMenuScreen, "Start", ui.OnClickStartGame);
        Button(ui.mainMenuScreen, "Fullscreen", ui.OnClickFullscreen);
        Button(ui.hudScreen, "MainMenu", ui.OnClickedMainMenu);
        ui.restartBtn = Button(ui.hudScreen, "Restart", ui.OnClickedRestart);
        ui.scoreLabel = Label(ui.hudScreen, "Score");
        ui.scoreLabel.gameObject.AddComponent<UIButton>(); // the receiver of the score's OnClick
        ui.timer = Label(ui.hudScreen, "Timer");
        ui.majorMsg = Label(ui.hudScreen, "MajorMessage");
        ui.minorMsg = Label(ui.hudScreen, "MinorMessage");
        ui.MissionFeedback = Label(ui.hudScreen, "MissionFeedback");
        ui.mouseSensitivityLabel = Label(ui.hudScreen, "Sensitivity");
        ui.noPassengerMaterial = empty;
        ui.passengerGrid = Make("Seats", Vector3.zero, ui.hudScreen.transform).AddComponent<UIGrid>();
        for (int i = 0; i < 4; i++)
            Make("Seat " + (i + 1), Vector3.zero, ui.passengerGrid.transform).AddComponent<MeshRenderer>().sharedMaterial = empty;

        var uiCamera = Make("UI Camera", Vector3.zero);
        uiCamera.AddComponent<Camera>().orthographicSize = 1;
        var viewport = uiCamera.AddComponent<UIViewport>();
        viewport.sourceCamera = camera;
        viewport.topLeft = Make("Inset TopLeft", V(2.5f, 3, 6), main.transform).transform;
        viewport.bottomRight = Make("Inset BottomRight", V(5.5f, 1.5f, 6), main.transform).transform;

        var cm = Make("CitizenManager", Vector3.zero).AddComponent<CitizenManager>();
        cm.citizenPrefab = new[] { citizen.GetComponent<Citizen>() };
        cm.chopper = chopper;
        cm.citizensPerZone = 6;
        cm.ChaseTargets = new[] { Make("ChaseTarget 1", V(-40, 0, -50)).transform, Make("ChaseTarget 2", V(-80, 0, -50)).transform };
        chopper.citizenManager = cm;
        var town = Make("Town", V(80, 0, 0));
        Box(town, V(30, 10, 30), V(0, 5, 0), true);
        var zoneManager = town.AddComponent<ZoneManager>();
        zoneManager.zoneName = "Town";
        cm.zoneInfo = new[] { new ZoneColorInfo { targetZone = zoneManager } };
        var spawnPoint = Make("SpawnPoint", Vector3.zero, town.transform);
        Box(spawnPoint, V(1, 1, 1), V(0, 0.5f, 0), true);
        spawnPoint.AddComponent<CitizenSpawnPoint>().CitizenPFB = citizen;

        foreach (var target in new[] { Make("Target A", V(50, 0, -50)), Make("Target B", V(-50, 0, 70)) })
        {
            var mt = target.AddComponent<MissionTarget>();
            mt.missionRadius = 5;
            mt.projector = target.AddComponent<Projector>();
            mt.text = Make("Price", V(0, 3, 0), target.transform).AddComponent<TextMesh>();
        }

        var transportZones = new[] {
            Zone("Transport 1", MissionZone.MissionType.Transport, 1, V(0, 0, 30), 50, "Land by the passenger, then land at its target."),
            Zone("Transport 2", MissionZone.MissionType.Transport, 2, V(-40, 0, 30), 60, "Carry the four passengers to their targets.") };
        for (int i = 0; i < 2; i++)
        {
            var point = transportZones[i].Spawner.AddComponent<CitizenSpawnPoint>();
            point.CitizenPFB = citizen;
            point.citizenCount = i == 0 ? 1 : 4;
            point.mz = transportZones[i];
        }

        var tour = Zone("Tour 1", MissionZone.MissionType.Tour, 1, V(40, 0, 30), 75, "Pick up the tourist and fly through the checkpoints.");
        tour.Tour = true;
        var guide = tour.Spawner.AddComponent<CitizenSpawnPoint>();
        guide.CitizenPFB = tourist;
        guide.citizenCount = 1;
        guide.mz = tour;
        tour.CP = new[] { V(40, 24, 70), V(80, 24, 70), V(80, 24, 30) }.Select((p, i) =>
        {
            var cp = Make("CP" + (i + 1), p);
            cp.tag = "TourCheckPoint";
            Box(cp, V(8, 8, 8), Vector3.zero, true);
            var checkPoint = cp.AddComponent<CheckPoint>();
            checkPoint.mz = tour;
            checkPoint.GFX = Make("GFX", Vector3.zero, cp.transform);
            checkPoint.GFX.SetActive(false);
            return cp;
        }).ToArray();

        var herd = Zone("Herding 1", MissionZone.MissionType.Herding, 1, V(0, 0, -40), 120, "Scare the critters into the pen north of here.");
        var critters = herd.Spawner.AddComponent<CritterSpawner>();
        critters.CritterPFB = critter;
        critters.SpawnCount = 3;
        critters.Score = 120;
        critters.spawnDistance = 6;
        Box(herd.Spawner, V(8, 4, 8), V(0, 2, 14), true);
        critters.HerdZone = Make("Pen", V(0, 0, 14), herd.Spawner.transform);

        var chase = Zone("Chase 1", MissionZone.MissionType.Chase, 1, V(-40, 0, -10), 150, "Follow the runner, not too close.");
        chase.Spawner.AddComponent<ChaseSpawner>().ChasePFB = runner;

        var boat = Make("Boat", V(0, 0, 110), null, Chopper.LAYER_BUILDINGS);
        boat.AddComponent<Rigidbody>().isKinematic = true;
        Box(boat, V(4, 2, 8), V(0, 1, 0), false);
        var mover = boat.AddComponent<BoatMover>();
        mover.boatSpeed = 5;
        mover.WayPoints = new[] { V(20, 5, 110), V(-20, 5, 110), V(0, 5, 140) }.Select((p, i) => Make("Waypoint " + (i + 1), p).transform).ToArray();
        Make("Gull", V(-10, 20, 100)).AddComponent<AutoRotate>().target = Make("Lighthouse", V(-20, 0, 100)).transform;
    }

    static string Shown(UILabel label) { return label.gameObject.activeInHierarchy && label.text != "" ? label.text : "-"; }

    static string Names<T>(Func<T, bool> shown, Func<T, string> text) where T : Object
    {
        var names = Object.FindObjectsOfType<T>().Where(shown).Select(text).ToArray();
        return names.Length == 0 ? "none" : string.Join(", ", names);
    }

    /// <summary>What a player would see.</summary>
    public static string View()
    {
        var ui = Object.FindObjectOfType<UIManager>();
        var chopper = Object.FindObjectOfType<Chopper>();
        var arrow = chopper.CheckPointArrow.transform;
        var critters = Object.FindObjectsOfType<Critter>();
        var runner = Object.FindObjectOfType<ChaseCharacter>();
        var rect = Object.FindObjectOfType<UIViewport>().GetComponent<Camera>().rect;
        var s = new StringBuilder();
        s.AppendFormat("frame {0}  time {1:F2}s  screen {2}  timeScale {3}  cursor {4}{5}  fullscreen {6}\n", Time.frameCount, Time.time,
            ui.mainMenuScreen.activeSelf ? "menu" : "HUD", Time.timeScale, Cursor.lockState, Cursor.visible ? " visible" : " hidden", Screen.fullScreen ? "on" : "off");
        s.AppendFormat("hud: score {0}  timer {1} ({2})  sensitivity {3}\n", Shown(ui.scoreLabel), Shown(ui.timer),
            ui.timer.color.Equals(Color.red) ? "red" : "white", Shown(ui.mouseSensitivityLabel));
        s.AppendFormat("message: {0} | {1}\nfeedback: {2}\n", Shown(ui.majorMsg), Shown(ui.minorMsg), Shown(ui.MissionFeedback));
        s.AppendFormat("seats: {0}\n", string.Join(", ", Enumerable.Range(0, ui.passengerGrid.transform.childCount)
            .Select(i => ui.passengerGrid.GetChild(i).GetComponent<MeshRenderer>().sharedMaterial.name)));
        s.AppendFormat("chopper: {0} heading {1:F0} speed {2:F1} landed {3} passengers {4}\n", chopper.transform.position,
            chopper.transform.eulerAngles.y, chopper.GetComponent<Rigidbody>().velocity.magnitude, chopper.landed ? "yes" : "no", chopper.loadedCitizens.Count);
        s.AppendFormat("zones: {0}\ntargets: {1}\n", Names<MissionZone>(z => z.displayed, z => z.name),
            Names<MissionTarget>(t => true, t => t.name + " " + t.text.text + " at " + t.transform.position));
        s.AppendFormat("checkpoints: {0}  arrow: {1}\n", Names<CheckPoint>(c => c.GFX.activeSelf, c => c.name + " at " + c.transform.position),
            arrow.gameObject.activeSelf ? Names<CheckPoint>(c => Vector3.Dot(arrow.forward, (c.transform.position - arrow.position).normalized) > 0.999f, c => c.name) : "off");
        s.AppendFormat("citizens: {0}  critters: {1} of {2} locked  runner: {3}\n", Object.FindObjectsOfType<Citizen>().Length,
            critters.Count(c => c.GetLocked()), critters.Length, runner ? runner.transform.position.ToString() : "none");
        s.AppendFormat("boat: {0}  gull: {1}  ui camera rect: {2}\n", Object.FindObjectOfType<BoatMover>().transform.position,
            Object.FindObjectOfType<AutoRotate>().transform.position, rect);
        return s.ToString();
    }
}
