/*
 * Registers three scene builders with the engine in build order, so MainMenu is index 0 (the scene
 * Play loads first), loading is 1 and Gameplay is 2. The engine runs a builder only while loading
 * its scene, with screen reports muted, and wakes the new objects afterwards. So a builder only
 * creates objects and sets fields; it calls no script. Each builder first wires the references its
 * scripts need by hand and then calls Fill, which gives every reference still unset its own
 * placeholder. That order matters, because Fill skips fields already set. Positions are z offsets
 * along one straight track, and x sets objects beside it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes that the scripts load, as a scene file would wire them. Art is left out:
/// each model, camera or screen is a named object, each material a named blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The same name registers the scene and becomes LoadingManager's target, so the loading screen
    /// always finds it.
    /// </summary>
    public const string Level = "Gameplay";

    public static void Register()
    {
        // The order of these calls fixes the build indexes that Application.LoadLevel(int) uses.
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("loading", Loading);
        Engine.AddScene(Level, Gameplay);
    }

    static void MainMenu()
    {
        var levels = Add<LevelLockManager>("LevelLockManager");
        // Ten level toggles, named Level1 to Level10 and held at indexes 0 to 9.
        levels.buttons = Enumerable.Range(1, 10).Select(n => Obj("Level" + n, toggle: true)).ToArray();
        Fill(levels);
        // LevelSelection is never set by hand, so this relies on Fill having created it just
        // before; the hide happens while building and is not reported.
        levels.LevelSelection.SetActive(false);

        var item = Add<LockController>("ShopItem");
        item.price = 500;
        item.prefix = "Train";
        item.id = 1;
        item.islocked = true;
        Fill(item);
    }

    static void Loading()
    {
        var loading = Add<LoadingManager>("LoadingManager");
        loading.LevelName = Level;
        Fill(loading);
    }

    static void Gameplay()
    {
        var sound = Add<SoundController>("SoundController");
        Fill(sound);
        var mainCam = Obj("MainCamera");
        mainCam.AddComponent<DragMouseOrbit>();
        mainCam.AddComponent<PinchZoom>();
        mainCam.AddComponent<CameraFollow>();
        var trainControls = Obj("TrainControls");
        // The slider is a child of TrainControls, so hiding TrainControls takes it off the screen;
        // Play's speed command checks exactly that.
        var speed = Obj("speedSlider", parent: trainControls).AddComponent<Slider>();

        // The train: three engines (one is kept), two cabins held by joints, a seat and a door.
        var train = Obj("Train");
        // Each engine sits at the origin with the tag "train" and a 3 by 4 by 6 box, which the
        // crossing and station triggers below test against.
        var engines = Enumerable.Range(1, 3).Select(n =>
        {
            var engine = Obj("Engine" + n, parent: train);
            engine.tag = "train";
            engine.AddComponent<Collider>().size = new Vector3(3, 4, 6);
            return engine.AddComponent<Rigidbody>();
        }).ToArray();
        var cabins = Enumerable.Range(1, 2).Select(n =>
        {
            // Cabin n starts at z = -8n, so Cabin1 is at -8 and Cabin2 at -16, both children of
            // the train.
            var cabin = Obj("Cabin" + n, -8 * n, train);
            cabin.AddComponent<Rigidbody>();
            cabin.AddComponent<MeshRenderer>();
            cabin.AddComponent<ConfigurableJoint>();
            return cabin;
        }).ToArray();
        // The joint records the offset when connected: -16 minus -8 gives -8, so physics keeps
        // Cabin2 eight units behind Cabin1. Cabin1's joint has no connected body and is left
        // alone.
        cabins[1].GetComponent<ConfigurableJoint>().connectedBody = cabins[0].GetComponent<Rigidbody>();
        // Seat and door are children of Cabin1 at its z, so they move whenever Cabin1 moves.
        var seat = Obj("Seat", -8, cabins[0]);
        var door = Obj("TrainDoor", -8, cabins[0]).AddComponent<Animator>();
        var input = train.AddComponent<TrainInput>();
        input.engine = engines;
        input.soundcontroller = sound;
        input.speedSlider = speed;
        input.MyJointThing = cabins[0];

        var routes = Add<RouteController>("Routes");
        // Route(0) builds Route1, so array index and level number agree.
        routes.Routes = Enumerable.Range(0, 10).Select(Route).ToArray();

        var gameplay = Add<GameplayController>("GameplayController");
        gameplay.routesCrontroller = routes;
        gameplay.MainCam = mainCam;
        gameplay.TrainControls = trainControls;
        gameplay.Train = train;
        gameplay.TrainEngine = train;
        gameplay.soundController = sound;
        // ObjectiveText is a child of the hidden Objective, so its text is on screen only while
        // Objective is shown.
        gameplay.Objective = Obj("Objective", active: false);
        gameplay.ObjectiveText = Obj("ObjectiveText", parent: gameplay.Objective).AddComponent<Text>();
        gameplay.BlackOut = Obj("BlackOut", active: false);
        gameplay.DoorHelp = Obj("DoorHelp", active: false);
        Fill(gameplay);

        // Passengers wait in a group beside the track; the same group takes them in at the station.
        var group = Obj("Passengers", x: 6);
        var passengers = Enumerable.Range(1, 3).Select(n =>
        {
            // Passengers stand at z -7, -6 and -5, six units to the side of the track, inside the
            // group.
            var passenger = Obj("Passenger" + n, n - 8, group, 6);
            passenger.AddComponent<NavMeshAgent>();
            passenger.AddComponent<Animator>();
            var walk = passenger.AddComponent<MoveCharacter>();
            walk.Passenger = passenger;
            walk.ParentTrain = seat;
            walk.ParentPassenger = group;
            walk.speed = 1;
            return passenger;
        }).ToArray();

        var pick = Add<PassengerPickHandler>("PickStation");
        pick.Door = door;
        pick.gpController = gameplay;
        // Five boarding points at z -9 to -7 in half-unit steps, x 1, parented to Cabin1 so they
        // ride with it.
        pick.busInPositions = Enumerable.Range(0, 5).Select(i => Obj("BusIn" + i, i * 0.5f - 9, cabins[0], 1)).ToArray();
        pick.Characters = passengers;
        pick.MyCamera = Obj("PickCamera");
        Fill(pick);

        // One set of model objects is shared by GameManager and EnviormentSetting, so both act on
        // the same objects.
        var models = new[] { "db_blue", "db_brown", "db_steam", "db_defaultSteam" }.Select(n => Obj(n)).ToArray();
        var manager = Add<GameManager>("GameManager");
        (manager.db_blue, manager.db_brown, manager.db_steam, manager.db_defaultSteam) = (models[0], models[1], models[2], models[3]);
        manager.CameraMain = mainCam;
        manager.CameraInner = new[] { Obj("InnerCamera", active: false) };
        manager.forCamra = new[] { Obj("InnerCameraAnchor") };
        manager.camPositions = Enumerable.Range(0, 6).Select(i => Obj("CameraPosition" + i, i).transform).ToArray();
        // Fill leaves arrays alone, so every array field is set here, empty where the scene has
        // none.
        manager.CamButtons = new GameObject[0];
        manager.PPH = pick;
        manager.soundController = sound;
        Fill(manager);
        // These fields are set only by Fill, so they can be hidden only after the Fill call above.
        foreach (var hidden in new[] { manager.filler1, manager.filler2, manager.filler3, manager.filler4, manager.OilfillingBar,
                     manager.taptoContinueBtn, manager.destinationPassengers, manager.CameraPassengerPick, manager.CameraPassengerDrop })
            hidden.SetActive(false);

        var looks = Add<EnviormentSetting>("EnviormentSetting");
        (looks.db_blue, looks.db_brown, looks.db_steam, looks.db_defaultSteam) = (models[0], models[1], models[2], models[3]);
        looks.soundController = sound;
        looks.weather_subMenu = Toggles("Weather", 4);
        looks.env_subMenu = Toggles("Environment", 3);
        looks.train_subMenu = Toggles("TrainColour", 5);
        looks.tanks_subMenu = Toggles("Cabins", 3);
        looks.settings = Toggles("Sound", 2);
        looks.engineCabinsLeftMeshes = cabins;
        // The renderer number is how many materials the object gets, named after the object.
        looks.engineTrain = Obj("EngineModel", renderer: 1);
        looks.SteamEngine = Obj("SteamEngineModel", active: false);
        looks.steamEnginePart = Obj("SteamEnginePart", parent: looks.SteamEngine, renderer: 2);
        looks.VehicleParts = new[] { Obj("TrainBody", renderer: 2), Obj("TrainRoof", renderer: 1) };
        (looks.Road, looks.Ground, looks.Trees, looks.Wood) = (Scenery("Road"), Scenery("Ground"), Scenery("Trees"), Scenery("Wood"));
        (looks.ParkingArea, looks.RoadEnd, looks.Rocks, looks.Homes) = (Scenery("ParkingArea"), Scenery("RoadEnd"), Scenery("Rocks"), Scenery("Homes"));
        looks.Rain = Obj("Rain", active: false);
        looks.INNERRain = Obj("INNERRain", active: false);
        Fill(looks);

        // Triggers fire when the centres are closer than half the summed sizes: along z that is (6
        // + 2) / 2 = 4, so an engine between z 26 and 34 touches this box.
        var crossing = Obj("CrossingTrigger", 30);
        var box = crossing.AddComponent<Collider>();
        box.isTrigger = true;
        box.size = new Vector3(10, 10, 2);
        crossing.AddComponent<EnableCrossCollider>().EnableCollider = Obj("CrossingBarrier", 30);

        // Along z the half-sizes sum to (6 + 20) / 2 = 13, so an engine overlaps the station from
        // z 47 to 73.
        var station = Obj("Station", 60);
        station.AddComponent<MeshRenderer>();
        var platform = station.AddComponent<Collider>();
        platform.isTrigger = true;
        platform.size = new Vector3(10, 10, 20);
        var stop = station.AddComponent<DestinationHandler>();
        stop.StopEngine = stop.engine = engines[0];
        stop.Engine = engines[0].gameObject;
        stop.TrainCabins = cabins;
        // This is the same slider TrainInput drives, so the station reads the speed the player
        // set.
        stop.slider = speed;
        stop.Door = door;
        stop.characters = passengers;
        stop.destinationParent = group;
        // Drop-off points at z 50 to 54, beside the track and outside the train, so they stay put.
        stop.BusOutPositions = Enumerable.Range(0, 5).Select(i => Obj("BusOut" + i, 50 + i, x: 6)).ToArray();
        stop.TrainPos = Obj("TrainPos", 60);
        // The train is set back in line about its own root, which then goes to TrainPos.
        stop.EnginePos = Obj("EnginePos", parent: train);
        // These start at -8 and -16, the same places the cabins start, relative to the train root.
        stop.cabinsPos = new[] { Obj("CabinPos1", -8, train), Obj("CabinPos2", -16, train) };
        stop.MyCam = Obj("StationCamera", active: false);
        stop.coin1 = Obj("coin1", active: false);
        stop.coin1.AddComponent<Animator>();
        stop.coin2 = Obj("coin2", active: false);
        stop.coin2.AddComponent<Animator>();
        Fill(stop);
    }

    // One route a level, each starting further back from the station on the same track.
    static GameObject Route(int level)
    {
        // level is zero-based, so level 0 is named Route1.
        string name = "Route" + (level + 1);
        var route = Obj(name);
        // The crossing and its three tracks start hidden.
        var crossing = Obj(name + "Crossing", parent: route, active: false);
        var tracks = crossing.AddComponent<CrossingHandler>();
        tracks.LeftTrack = Obj(name + "LeftTrack", parent: crossing, active: false);
        tracks.CenterTrack = Obj(name + "CenterTrack", parent: crossing, active: false);
        tracks.RightTrack = Obj(name + "RightTrack", parent: crossing, active: false);
        route.AddComponent<RouteHandler>().ActiveCrossingInfo = new[]
        {
            new CrossingInfo
            {
                // Start z is -5 times the level, so level 0 starts at 0 and level 9 at -45; every
                // route ends at the station's z of 60. Exactly one track flag is true, from level
                // % 3: level 4 gives 1, the centre track.
                StartPosition = Obj(name + "Start", -5 * level, route).transform,
                EndObject = Obj(name + "End", 60, route, active: false),
                CrossingObject = crossing,
                LeftTrack = level % 3 == 0,
                CenterTrack = level % 3 == 1,
                RightTrack = level % 3 == 2,
            }
        };
        return route;
    }

    /// <summary>
    /// z comes before parent and x, so callers that need x or a later argument name them.
    /// </summary>
    static GameObject Obj(string name, float z = 0, GameObject parent = null, float x = 0, bool active = true,
        bool toggle = false, int renderer = 0)
    {
        var o = new GameObject(name);
        // The position is set before SetParent, which does not move the object, so every given
        // position is a world position.
        o.transform.position = new Vector3(x, 0, z);
        o.transform.SetParent(parent?.transform);
        // A new object is already active, so only false changes anything; during a build the hide
        // is not reported.
        o.SetActive(active);
        if (toggle) o.AddComponent<Toggle>();
        if (renderer > 0)
            o.AddComponent<MeshRenderer>().materials = Enumerable.Range(1, renderer).Select(i => new Material(name + "Material" + i)).ToArray();
        return o;
    }

    static T Add<T>(string name) where T : Component => Obj(name).AddComponent<T>();
    /// <summary>
    /// Toggles are numbered from 0: Weather0 to Weather3 for a count of 4.
    /// </summary>
    static GameObject[] Toggles(string name, int count) => Enumerable.Range(0, count).Select(i => Obj(name + i, toggle: true)).ToArray();
    /// <summary>
    /// Each scenery group is a one-object array with a single material.
    /// </summary>
    static GameObject[] Scenery(string name) => new[] { Obj(name, renderer: 1) };

    /// <summary>
    /// Component types that Fill puts on a fresh object of their own when a field of that type is
    /// empty.
    /// </summary>
    static readonly Type[] Filled = { typeof(Animator), typeof(Rigidbody), typeof(Slider), typeof(Text), typeof(AudioSource) };

    /// <summary>Gives each unset reference field its own new object (or material) named after the field.</summary>
    static void Fill(Component c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Only public fields and private ones marked SerializeField are filled. A field
            // already set is skipped, and so is any value-type field, because its boxed value is
            // never null. Field types not handled below stay null.
            if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, Obj(f.Name));
            else if (f.FieldType == typeof(Transform)) f.SetValue(c, Obj(f.Name).transform);
            else if (Filled.Contains(f.FieldType)) f.SetValue(c, Obj(f.Name).AddComponent(f.FieldType));
            else if (f.FieldType == typeof(Material))
            {
                var material = new Material(f.Name);
                // The placeholder material gets a texture named after the field, so later texture
                // swaps show up as a change of name.
                material.SetTexture("_MainTex", new Texture(f.Name));
                f.SetValue(c, material);
            }
        }
    }
}
