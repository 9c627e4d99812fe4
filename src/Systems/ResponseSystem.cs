using System.Collections.Generic;
using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Systems
{
    // How a team reacts to something happening outside its current order.
    public static class ResponseSystem
    {
        /// <summary>
        /// Last response time per squad, keyed by team and squad number; survives until ClearAll.
        /// </summary>
        static readonly Dictionary<int, float> _responded = new Dictionary<int, float>(16);

        public static int Reinforcements;
        public static int VehiclesPulledBack;

        public static void ClearAll() { _responded.Clear(); }

        public static void Tick(Brain b, float dt)
        {
            if (!S.MasterEnabled.V) return;
            var ctrl = b.Ctrl;
            var self = b.Act;
            if (ctrl == null || self == null || self.dead) return;

            if (self.IsSeated())
            {
                if (S.DamagedVehicleWithdraw.V) UpdateVehicleWithdraw(b, ctrl, self);
                return;
            }

            if (S.ReinforceObjectives.V) UpdateReinforce(b, ctrl, self);
        }

        // A damaged ground vehicle out at the front. Only acts on a driver, and never while
        // he has a target or is on a player squad or scripted path - a direct order always wins.
        static void UpdateVehicleWithdraw(Brain b, AiActorController ctrl, Actor self)
        {
            if (!self.IsDriver()) return;
            if (ctrl.IsOnPlayerSquad() || ctrl.IsFollowingScriptedPath()) return;
            if (Time.time < b.VehicleWithdrawAt) return;
            // Rescheduled before the checks below, so a driver is reconsidered at most every 6
            // seconds.
            b.VehicleWithdrawAt = Time.time + 6f;

            var seat = self.seat;
            if (seat == null || seat.vehicle == null) return;
            var v = seat.vehicle;
            // A burning vehicle is not sent home.
            if (v.dead || v.isTurret || v.burning) return;
            if (v.maxHealth <= 0f) return;
            if (v.IsAircraft() || v.IsWatercraft()) return;

            float pct = v.health / v.maxHealth;
            // Withdraw threshold clamped to 5%..90%; e.g. at 0.3, a 250/1000 vehicle (25%) pulls
            // back.
            if (pct > Mathf.Clamp(S.VehicleWithdrawHealth.V, 0.05f, 0.9f)) return;

            if (ctrl.HasSpottedTarget()) return;

            // Only pull back when already clearly away from his own spawn, and not from
            // further out than the configured range.
            try
            {
                var home = ActorManager.ClosestSpawnPointOwnedBy(self.Position(), self.team);
                if (home == null) return;
                float dHome = Vector3.Distance(self.Position(), home.transform.position);
                // Within 35 m of the spawn he is already home, so no move is issued.
                if (dHome < 35f) return;
                if (dHome > Mathf.Clamp(S.VehicleWithdrawRange.V, 30f, 800f)) return;

                if (!ctrl.CanCalculateNewPath()) return;
                // The cooldown is not stored, so a lost claim is simply retried on the next
                // 6-second check.
                if (!MovementIntent.TryClaim(b, 60)) return;     // yield to another movement claim in progress
                ctrl.Goto(home.transform.position, false);
                VehiclesPulledBack++;
                Core.Log.Debug(self.name + " pulling a vehicle back to " + home.name + " at " + (pct * 100f).ToString("0") + "% health.");
            }
            catch { }
        }

        static void UpdateReinforce(Brain b, AiActorController ctrl, Actor self)
        {
            if (!ctrl.isSquadLeader) return;
            if (ctrl.IsOnPlayerSquad() || ctrl.IsFollowingScriptedPath() || ctrl.isDefaultMovementOverridden) return;
            var sq = ctrl.squad;
            if (sq == null || sq.disbanded) return;
            if (ctrl.HasSpottedTarget()) return;
            // Leaders holding a consolidation or Defend are never pulled away.
            if (b.Objective != ObjectiveMode.Assault) return;     // an explicit Defend is never overridden
            if (CaptureSystem.IsConsolidating(b)) return;
            if (Time.time < b.ReinforceCheckAt) return;
            // Rescheduled before the cooldown and chance rolls, so a failed roll waits 5 seconds.
            b.ReinforceCheckAt = Time.time + 5f;

            // Unique per team as long as squad numbers stay below 65536, e.g. team 1 squad 3 gives
            // 65539.
            int key = sq.team * 65536 + sq.number;
            float last;
            if (_responded.TryGetValue(key, out last) &&
                Time.time - last < Mathf.Clamp(S.ReinforceCooldown.V, 10f, 600f)) return;

            var mgr = ActorManager.instance;
            if (mgr == null || mgr.spawnPoints == null) return;

            float range = Mathf.Clamp(S.ReinforceRange.V, 20f, 600f);
            float rangeSqr = range * range;
            CapturePoint threatened = null;
            Vector3 p = self.Position();

            // The nearest owned capture point within range that is under pressure: under attack,
            // contested, or under attack by vehicles. If the attack checks fail, fall back to
            // the contested flag alone.
            for (int i = 0; i < mgr.spawnPoints.Length; i++)
            {
                var sp = mgr.spawnPoints[i];
                var cp = sp as CapturePoint;
                if (cp == null || !cp.canCapture || sp.owner != self.team) continue;
                bool ourSide = false;
                try { ourSide = cp.IsUnderAttack() || cp.isContested || cp.isUnderAttackByVehicles; }
                catch { ourSide = cp.isContested; }
                if (!ourSide) continue;
                float d = (cp.transform.position - p).sqrMagnitude;
                // Narrowing rangeSqr to the best distance so far keeps the nearest point; after
                // the loop it holds that point's squared distance for the log line.
                if (d < rangeSqr) { rangeSqr = d; threatened = cp; }
            }

            // A camped spawn within reach takes priority over a threatened point, and goes
            // through the same cooldown.
            if (S.ReinforceSpawns.V)
            {
                var camped = SpawnSystem.CampedSpawnFor(self.team);
                if (camped != null)
                {
                    float campSqr = (camped.transform.position - p).sqrMagnitude;
                    // Spawn reach is the reinforce range scaled 0.5..3x; e.g. range 200 at scale
                    // 1.5 gives 300 m.
                    float campRange = range * Mathf.Clamp(S.ReinforceSpawnRangeScale.V, 0.5f, 3f);
                    if (campSqr < campRange * campRange)
                    {
                        try
                        {
                            // The claim stops another system from immediately overriding this
                            // move with one of its own.
                            if (!MovementIntent.TryClaim(b, 60)) return;
                            sq.MoveTo(camped.transform.position);
                            _responded[key] = Time.time;
                            Reinforcements++;
                            Core.Log.Debug("Squad " + sq.number + " responding to a camped spawn at " + camped.name + ".");
                        }
                        catch { }
                        // Returns even if the claim or the move failed, so a camped spawn in reach
                        // always replaces the capture-point response this check.
                        return;
                    }
                }
            }

            if (threatened == null) return;

            // Cohesive squads reinforce more readily.
            float chance = S.ReinforceChance.V * b.T.SquadCohesion;

            // A team that is losing reinforces more readily still.
            if (S.StrategicReinforcement.V)
            {
                float standing = StrategySystem.Standing(self.team);
                if (standing < 0f)
                    chance *= Mathf.Lerp(1f, Mathf.Clamp(S.LosingReinforcement.V, 1f, 3f), -standing);
            }

            chance = Mathf.Clamp01(chance);
            // A roll above the chance skips the move; no cooldown is set, so it may roll again in
            // 5 seconds.
            if ((float)b.Rng.NextDouble() > chance) return;

            try
            {
                if (!MovementIntent.TryClaim(b, 60)) return;      // see the camped-spawn branch above
                sq.MoveTo(threatened.transform.position);
                _responded[key] = Time.time;
                Reinforcements++;
                Core.Log.Debug("Squad " + sq.number + " responding to " + threatened.name + " under attack (" +
                               Mathf.Sqrt(rangeSqr).ToString("0") + "m).");
            }
            catch { }
        }
    }
}
