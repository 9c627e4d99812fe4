using System.IO;
using UngodlyRavenfieldAI.Cfg;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Per-test set-up through the plug-in's own calls: the plug-in is started once, the way the
    /// example starts it (so Awake applies the real patches); each test then gets a new map
    /// (sceneLoaded) with every setting back at its default.
    /// </summary>
    public static class Battle
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "ungodly-tests-" + System.Environment.ProcessId);

        /// <summary>A new empty map. Predictable: every bot thinks every frame and has no personality.</summary>
        public static void New(bool predictable = true)
        {
            if (Host.Plugin == null) Host.LoadPlugin(Root);
            foreach (IOpt o in S.All) o.ResetToDefault();
            if (predictable)
            {
                S.BrainTickStride.V = 1;
                S.PersonalitiesEnabled.V = false;
            }
            Input.ClearKeys();
            Host.NewScene("Test");
        }

        /// <summary>Stops the plug-in (OnDestroy), so the next New starts it again from its file.</summary>
        public static void Unload()
        {
            if (Host.Plugin == null) return;
            Object.Destroy(Host.Plugin);
            Host.Plugin = null;
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

        /// <summary>Runs frames until the condition holds (or the frames run out); true if it held.</summary>
        public static bool Until(System.Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Host.Frame();
            return done();
        }

        /// <summary>A new vehicle of a team with a soldier of that team seated as its driver.</summary>
        public static T Crewed<T>(int team, Vector3 position, out AiActorController driver) where T : Vehicle, new()
        {
            var v = Vehicle<T>(team, position);
            driver = Host.Soldier("Driver", team, position);
            Seat(driver, v.seats[0]);
            return v;
        }

        /// <summary>A vehicle of a team with a driver's seat and the given number of passenger seats.</summary>
        public static T Vehicle<T>(int team, Vector3 position, int passengerSeats = 1) where T : Vehicle, new()
        {
            var go = new GameObject(typeof(T).Name);
            var v = go.AddComponent<T>();
            v.ownerTeam = team;
            v.transform.position = position;
            for (int i = 0; i <= passengerSeats; i++)
            {
                var seat = go.AddComponent<Seat>();
                seat.vehicle = v;
                seat.driver = i == 0;
                v.seats.Add(seat);
            }
            Host.Manager.vehicles.Add(v);
            return v;
        }

        /// <summary>Seats a soldier as the game does when he climbs in.</summary>
        public static void Seat(AiActorController c, Seat seat)
        {
            seat.occupant = c.actor;
            c.StartSeated(seat);
            c.actor.transform.position = seat.vehicle.transform.position;
        }
    }
}
