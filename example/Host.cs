// The host's part, and no more: what the mod loader (BepInEx), the engine (Unity) and the game do
// around the plug-in. It loads the plug-in as the mod loader does, builds a small battle as the game
// would, and runs frames at 60 per second. The example program and the tests both drive it.
using System.Collections.Generic;
using System.IO;
using BepInEx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UngodlyRavenfieldAI;

public static class Host
{
    public const float FrameTime = 1f / 60f;
    public static Plugin Plugin;
    public static ActorManager Manager;
    public static CoverManager Cover;
    public static CapturePoint Point;
    public static readonly List<AiActorController> Soldiers = new List<AiActorController>();
    static readonly List<Object> _scene = new List<Object>();
    static GameObject _bullet;

    /// <summary>The mod loader's part: the config folder under the working folder, then the plug-in.</summary>
    public static void LoadPlugin(string root)
    {
        Paths.ConfigPath = Path.Combine(root, "BepInEx", "config");
        Directory.CreateDirectory(Paths.ConfigPath);
        Plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();
    }

    /// <summary>The game's part for a new map: an empty battlefield (ground, managers, camera,
    /// EventSystem, the local player), then the scene-loaded event.</summary>
    public static void NewScene(string name)
    {
        foreach (Object o in _scene) Object.Destroy(o);
        _scene.Clear();
        Soldiers.Clear();
        Manager = Track(new GameObject("ActorManager")).AddComponent<ActorManager>();
        Cover = Track(new GameObject("CoverManager")).AddComponent<CoverManager>();
        Track(BoxCollider.Place(new Vector3(0f, -0.5f, 0f), new Vector3(1000f, 1f, 1000f)).gameObject);
        var cam = Track(new GameObject("Main Camera")).AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 2f, -100f);
        GameManager.mainCamera = Camera.main = cam;
        EventSystem.current = Track(new GameObject("EventSystem")).AddComponent<EventSystem>();
        LocalPlayer.controller = Track(new GameObject("Player")).AddComponent<FpsActorController>();
        Point = null;
        SceneManager.RaiseSceneLoaded(name);
    }

    static GameObject Track(GameObject go) { _scene.Add(go); return go; }

    /// <summary>A soldier with a rifle, spawned as the game spawns one (SpawnAt), in a squad if given.</summary>
    public static AiActorController Soldier(string name, int team, Vector3 position, Squad squad = null)
    {
        var go = Track(new GameObject(name));
        var actor = go.AddComponent<Actor>();
        actor.team = team;
        var rifle = go.AddComponent<Weapon>();
        if (_bullet == null) (_bullet = new GameObject("Bullet")).AddComponent<Projectile>();
        rifle.configuration.projectilePrefab = _bullet;
        actor.weapons = new Weapon[] { rifle };
        actor.activeWeapon = rifle;
        var ctrl = go.AddComponent<AiActorController>();
        ctrl.actor = actor;
        actor.controller = ctrl;
        Manager.Register(actor);
        if (squad != null) squad.AddMember(ctrl);
        Soldiers.Add(ctrl);
        ctrl.SpawnAt(position, Quaternion.LookRotation(new Vector3(0f, 0f, team == 0 ? 1f : -1f)));
        return ctrl;
    }

    public static CoverPoint CoverAt(Vector3 position)
    {
        var cp = Track(new GameObject("Cover")).AddComponent<CoverPoint>();
        cp.transform.position = position;
        var all = new List<CoverPoint>(Cover.coverPoints) { cp };
        Cover.coverPoints = all.ToArray();
        return cp;
    }

    public static CapturePoint PointAt(Vector3 position, int owner)
    {
        var cp = Track(new GameObject("Flag")).AddComponent<CapturePoint>();
        cp.transform.position = position;
        cp.owner = owner;
        var all = new List<SpawnPoint>(Manager.spawnPoints) { cp };
        Manager.spawnPoints = all.ToArray();
        return cp;
    }

    /// <summary>The example's battle: a flag between two teams of two squads of four riflemen, with cover.</summary>
    public static void BuildBattle()
    {
        NewScene("Example");
        Point = PointAt(Vector3.zero, -1);
        for (int team = 0; team < 2; team++)
        {
            float side = team == 0 ? -1f : 1f;
            for (int s = 0; s < 2; s++)
            {
                var squad = new Squad(team, s);
                for (int i = 0; i < 4; i++)
                    Soldier((team == 0 ? "Eagle" : "Raven") + (s * 4 + i), team, new Vector3(-15f + s * 30f + i * 3f, 0f, side * 80f), squad);
                Point.coverPoints.Add(CoverAt(new Vector3(-10f + s * 20f, 0f, side * 12f)));
            }
        }
    }

    /// <summary>One frame: the clocks, the game's AI loop, every behaviour's Update, the soldiers
    /// moved by their velocity, then the IMGUI pass. Keys set down are down for this frame only.</summary>
    public static void Frame(params KeyCode[] keysDown)
    {
        Time.frameCount++;
        Time.deltaTime = Time.unscaledDeltaTime = Time.smoothDeltaTime = FrameTime;
        Time.time += FrameTime;
        Time.realtimeSinceStartup += FrameTime;
        Input.SetKeysDown(keysDown);
        if (Manager != null) Manager.UpdateAI();
        MonoBehaviour.RunUpdate();
        foreach (AiActorController c in Soldiers)
            if (c != null && c.actor != null && !c.actor.dead && !c.actor.IsSeated())
                c.actor.transform.position += c.Velocity() * FrameTime;
        MonoBehaviour.RunOnGUI();
        Input.ClearKeys();
    }

    public static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
    }
}
