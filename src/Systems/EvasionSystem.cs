using UnityEngine;
using UngodlyRavenfieldAI.Core;
using UngodlyRavenfieldAI.Cfg;

namespace UngodlyRavenfieldAI.Systems
{
    // Two kinds of evasion for bodies on foot: taking cover while enemy aircraft
    // threaten the team, and stepping out of the lane of a vehicle driving at
    // the body.
    public static class EvasionSystem
    {
        // Counters only the diagnostics report reads.
        public static int RoadClears;

        public static void Tick(Brain b, float dt)
        {
            if (!S.MasterEnabled.V) return;
            AiActorController c = b.Ctrl;
            Actor self = b.Act;
            if (c == null || self == null || self.dead || self.fallenOver) return;

            // A seated body evades nothing here; clear both flags.
            if (self.IsSeated())
            {
                b.AirThreatened = false;
                b.RoadClearUntil = 0f;
                return;
            }

            UpdateAirThreat(b, c, self);
            // The air threat is re-evaluated every tick, but road clearance throttles itself.
            if (S.VehiclePathEvasion.V) UpdateRoadClearance(b, self);
        }

        // Ground units react to the team's known air threat.
        private static void UpdateAirThreat(Brain b, AiActorController c, Actor self)
        {
            // Cleared first so that every early return below leaves the flag false.
            b.AirThreatened = false;
            if (!S.AirDefence.V || !S.TakeCoverFromAircraft.V) return;
            if (!AirDefenceSystem.ThreatenedBy(self.team)) return;
            // An anti-air unit does not take cover - it prioritises air.
            if (AirDefenceSystem.ShouldPrioritiseAir(self)) return;
            b.AirThreatened = true;
        }

        // How urgent the current air threat is, as a multiplier for the search
        // radii and retries used while seeking cover.
        public static float AirCoverFactor(Brain b)
        {
            if (b == null || !b.AirThreatened) return 1f;
            if (!S.MasterEnabled.V || !S.TakeCoverFromAircraft.V) return 1f;
            return Mathf.Clamp(S.AircraftCoverUrgency.V, 1f, 3f);
        }

        // True while the body is under air threat and has no cover of any kind,
        // so it should keep moving.
        public static bool ShouldKeepMovingFromAir(Brain b)
        {
            if (b == null || !b.AirThreatened) return false;
            if (!S.MasterEnabled.V || !S.TakeCoverFromAircraft.V) return false;
            AiActorController c = b.Ctrl;
            if (c == null) return false;
            try
            {
                // Cover of any kind stops the movement; an exception from the controller is read
                // as having cover.
                return !c.HasCover() && !c.IsInCover() && !c.IsInTemporaryCover();
            }
            catch { return false; }
        }

        // -- vehicle paths -------------------------------------------------------

        // Recomputed a few times a second rather than each frame.
        private static void UpdateRoadClearance(Brain b, Actor self)
        {
            if (Time.time < b.RoadCheckAt) return;
            b.RoadCheckAt = Time.time + 0.4f;

            ActorManager am = ActorManager.instance;
            if (am == null || am.vehicles == null) return;

            Vector3 me = self.Position();
            float scan = Mathf.Clamp(S.VehicleEvasionRange.V, 5f, 120f);
            float scanSq = scan * scan;

            float bestThreat = 0f;
            float bestSign = 0f;
            Vector3 bestAxis = Vector3.zero;

            for (int i = 0; i < am.vehicles.Count; i++)
            {
                Vehicle v = am.vehicles[i];
                if (v == null || v.dead || v.isTurret || v.IsAircraft()) continue;
                if (!v.AnySeatsTaken()) continue;
                if (self.IsSeatedInVehicle(v)) continue;

                Vector3 toSelf = me - v.transform.position;
                toSelf.y = 0f;
                float distSq = toSelf.sqrMagnitude;
                // The 0.01 floor skips a vehicle at essentially the body's own position, where the
                // lane direction is undefined.
                if (distSq > scanSq || distSq < 0.01f) continue;

                Vector3 vel = v.Velocity();
                vel.y = 0f;
                float speed = vel.magnitude;
                if (speed < Mathf.Clamp(S.VehicleEvasionSpeed.V, 1f, 30f)) continue;

                // Speed is at least 1 here from the clamp above, so the division is defined.
                Vector3 dir = vel / speed;

                // Only a vehicle driving AT the body is a lane to be out of.
                float ahead = Vector3.Dot(toSelf, dir);
                // The body must be at least 0.5m ahead along the direction of travel; anything
                // level with or behind the vehicle is ignored.
                if (ahead < 0.5f) continue;

                // How soon it gets there, against how long a body needs to move.
                float eta = ahead / speed;
                if (eta > Mathf.Clamp(S.VehicleEvasionWarning.V, 0.5f, 10f)) continue;

                // Only if the body stands within the vehicle's lane.
                float lateral = Vector3.Dot(toSelf, Util.Perp(dir));
                // For a 3m-wide vehicle, halfWidth = max(1.5, 1.5) + 1.2 = 2.7m either side of its
                // centreline.
                float halfWidth = Mathf.Max(1.5f, v.avoidanceSize.x * 0.5f) + 1.2f;
                if (Mathf.Abs(lateral) > halfWidth) continue;

                // A warning of 3s and an ETA of 0.6s gives a threat of 0.8. Only the most imminent
                // vehicle sets the step direction.
                float threat = 1f - Mathf.Clamp01(eta / Mathf.Clamp(
                    S.VehicleEvasionWarning.V, 0.5f, 10f));
                if (threat <= bestThreat) continue;

                bestThreat = threat;
                bestAxis = Util.Perp(dir);
                // Step to the side of the lane the body is already on - out of,
                // not further into, the path.
                bestSign = Mathf.Abs(lateral) < 0.3f
                    ? (self.actorIndex % 2 == 0 ? 1f : -1f)
                    : Mathf.Sign(lateral);
            }

            // Very weak threats, with an ETA almost at the warning limit, do nothing; otherwise
            // the push lasts 0.8s, which covers two 0.4s rechecks.
            if (bestThreat <= 0.02f) return;

            b.RoadClearSign = bestSign;
            b.RoadClearAxis = bestAxis;
            b.RoadClearStrength = bestThreat;
            b.RoadClearUntil = Time.time + 0.8f;
            RoadClears++;
        }

        // Sideways push out of a vehicle's lane, added on top of the body's
        // desired movement while a road clearance is active.
        public static Vector3 RoadClearPush(Brain b, Vector3 baseDir)
        {
            if (b == null || Time.time >= b.RoadClearUntil) return Vector3.zero;
            if (!S.MasterEnabled.V || !S.VehiclePathEvasion.V) return Vector3.zero;
            // The push is perpendicular to the vehicle's direction, the frame the side sign was
            // taken in, so it leads out of the lane whichever way the body is heading.
            return b.RoadClearAxis * b.RoadClearSign * b.RoadClearStrength
                * Mathf.Clamp(S.VehicleEvasionStrength.V, 0f, 3f);
        }
    }
}
