using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Systems
{
    /// <summary>
    /// Two forms of field coherence, both driven by the brain's personality and morale.
    /// Player squads and scripted movement are left alone.
    ///
    ///   – Squad regroup: a squad whose morale has cratered, or that has been hammered down
    ///     to a few fighters, re-forms on its leader (game's Squad.Regroup) instead of
    ///     being bled down one at a time. Conversely, a squad fighting confidently fans out
    ///     when spreading is enabled; the game's formation follow stacks everyone on one
    ///     point, which is the textbook way to be killed by a grenade.
    ///
    ///   – Armour fear: a foot AI near a crewed enemy vehicle it cannot damage with what it
    ///     carries — no launcher, no real explosives — breaks off and runs. Vehicles without
    ///     an owning team are ignored.
    /// </summary>
    public static class CohesionSystem
    {
        public static void Tick(Brain b, float dt)
        {
            if (!S.MasterEnabled.V || !S.SquadTacticsEnabled.V) return;
            var c = b.Ctrl;
            var self = b.Act;
            if (c == null || self == null || self.dead) return;

            if (S.SquadRegroup.V) UpdateRegroup(b, c, self);
            if (S.ArmourFear.V) UpdateArmourFear(b, c, self);
        }

        // ---------------------------------------------------------------------
        // Squad regroup
        // ---------------------------------------------------------------------

        private static void UpdateRegroup(Brain b, AiActorController c, Actor self)
        {
            if (!c.isSquadLeader) return;
            if (c.IsOnPlayerSquad()) return;
            var squad = c.squad;
            if (squad == null || squad.disbanded || squad.aiMembers == null) return;
            if (Time.time < b.RegroupCheckAt) return;
            // Re-evaluated at most every 3 s, so that regroup and spread orders do not flip every
            // frame. The timestamp advances even when no order results.
            b.RegroupCheckAt = Time.time + 3f;

            float m = MoraleSystem.Of(c);
            int strength = squad.aiMembers.Count;
            // Either low morale or a small head count triggers a regroup. The thresholds are
            // clamped so that a bad setting cannot make every squad regroup forever or never.
            bool wRegroup = m < Mathf.Clamp(S.RegroupMoraleThreshold.V, 0.1f, 1.5f)
                         || strength <= Mathf.Clamp(S.RegroupStrengthThreshold.V, 1, 8);
            try
            {
                // Each order is issued only on a state change, so an already-following squad is
                // not told to regroup again.
                if (wRegroup && !squad.isFollowingLeader)
                {
                    squad.Regroup();
                    Log.Debug($"Squad {squad.number} regrouping (morale {m:0.00}, {strength} left).");
                }
                // Conversely, a confident squad that is not defending spreads out. The game's
                // formation follow stacks everyone on one point; avoidance only separates
                // them after they have already clotted, and a clotted group is a grenade.
                else if (!wRegroup && squad.isFollowingLeader && S.SpreadWhenConfident.V
                         && m > 1.05f && b.Objective != ObjectiveMode.Defend)
                {
                    squad.Ungroup();
                    Log.Debug($"Squad {squad.number} spreading out (morale {m:0.00}).");
                }
            }
            catch { }
        }

        // ---------------------------------------------------------------------
        // Armour fear
        // ---------------------------------------------------------------------

        private static void UpdateArmourFear(Brain b, AiActorController c, Actor self)
        {
            if (self.IsSeated() || self.parachuteDeployed) return;
            // While a flee is still running, no new threat check is made, so the unit is not
            // redirected mid-flight.
            if (Time.time < b.ArmourFearUntil) return;
            if (Time.time < b.ArmourCheckAt) return;
            // Throttled to once every 1.5 s. The vehicle scan is linear in the number of vehicles.
            b.ArmourCheckAt = Time.time + 1.5f;
            if (c.IsOnPlayerSquad() || c.IsFollowingScriptedPath() || c.isDefaultMovementOverridden) return;

            var am = ActorManager.instance;
            if (am == null || am.vehicles == null) return;

            float range = Mathf.Clamp(S.ArmourFearRange.V, 5f, 200f);
            float r2 = range * range;
            Vector3 sp = self.Position();
            Vehicle threat = null;
            // Starting at the squared range means only vehicles inside the range can win, and the
            // closest one is kept.
            float best = r2;
            for (int i = 0; i < am.vehicles.Count; i++)
            {
                var v = am.vehicles[i];
                if (v == null || v.dead || v.burning || v.isTurret) continue;
                if (v.ownerTeam == -1 || v.ownerTeam == self.team) continue;
                if (!v.AnySeatsTaken()) continue;
                // a light vehicle that a few bursts write off is not what scared anybody.
                if (v.maxHealth < Mathf.Clamp(S.ArmourFearMinHealth.V, 1f, 5000f)) continue;
                float d = (v.transform.position - sp).sqrMagnitude;
                if (d < best) { best = d; threat = v; }
            }
            if (threat == null) return;

            // With a launcher or a genuinely useful charge we stand and fight. Fear is
            // not the default posture against armour, and making it the default is what makes
            // AIs bail on every tank crossing a field.
            if (HasAnswerFor(self, threat)) return;

            // Nerve scales the chance down: a brave unit breaks less often, a shaken one more.
            float nerve = b.T.Nerve * MoraleSystem.FactorFor(b);
            // Lower nerve raises the chance, and a higher one lowers it. With a chance setting of
            // 0.3 and nerve 0.5 this gives 0.6, while nerve 1.5 gives 0.2. Nerve is floored at
            // 0.25 so the division can never blow up.
            float p = Mathf.Clamp01(S.ArmourFearChance.V / Mathf.Max(0.25f, nerve));
            if ((float)b.Rng.NextDouble() > p) return;

            try
            {
                // This only acts if it can claim movement at priority 100. Otherwise another
                // system keeps control and no flee timer is set.
                if (!MovementIntent.TryClaim(b, 100)) return;
                c.FleeFrom(threat.transform.position);
                b.ArmourFearUntil = Time.time + Random.Range(3.5f, 6.5f);
                Log.Debug($"{self.name} breaking from armour it cannot hurt ({Mathf.Sqrt(best):0}m).");
            }
            catch { }
        }

        /// <summary>
        /// Can this body do anything that matters to this vehicle? An effective weapon against
        /// its occupant counts, as does a launcher with ammo or a live charge with a real
        /// blast radius. A gun that will bounce off the armour is not an answer.
        /// </summary>
        private static bool HasAnswerFor(Actor self, Vehicle threat)
        {
            try
            {
                var seats = threat.seats;
                // The first occupied seat found stands in as the driver.
                Actor driver = null;
                for (int i = 0; i < seats.Count; i++)
                {
                    if (seats[i] != null && seats[i].IsOccupied()) { driver = seats[i].occupant; break; }
                }
                var ac = self.controller as AiActorController;
                if (ac != null && driver != null && ac.HasEffectiveWeaponAgainst(driver)) return true;

                var ws = self.weapons;
                if (ws == null) return false;
                for (int i = 0; i < ws.Length; i++)
                {
                    var w = ws[i];
                    if (w == null || !w.HasAnyAmmo()) continue;
                    var wf = WeaponInfo.Of(w);
                    if (wf.Kind == WeaponKind.Launcher) return true;
                    if (wf.IsExplosive && wf.BlastRadius > 3f) return true;
                }
            }
            catch { return true; } // if in doubt we do not flee
            return false;
        }
    }

    /// <summary>
    /// Keeps a convoy together. When a friendly ground vehicle ahead in the same lane is
    /// closer than the desired gap, the driver's throttle is scaled down, brought to a stop
    /// when the gap is nearly gone, and reversed if still moving fast.
    /// </summary>
    public static class ColumnSystem
    {
        public static void KeepStation(AiActorController ctrl, Vehicle v, Brain b, ref Vector2 result)
        {
            if (!S.MasterEnabled.V || !S.VehiclesEnabled.V || !S.ConvoyDiscipline.V) return;
            if (ctrl == null || v == null || b == null) return;
            // Only forward throttle above a small threshold is managed, so reversing and idling
            // pass through unchanged.
            if (result.y <= 0.05f) return;
            var self = ctrl.actor;
            if (self == null) return;

            if (Time.time >= b.ColumnCheckAt)
            {
                // The gap is measured four times a second, and the cached ratio is reused on the
                // frames in between.
                b.ColumnCheckAt = Time.time + 0.25f;
                b.ColumnGapRatio = MeasureGap(v, self.team);
            }
            // A ratio of 1 means no vehicle ahead is inside the desired gap.
            if (b.ColumnGapRatio >= 1f) return;

            float shape = Mathf.Clamp01(b.ColumnGapRatio);
            float strength = Mathf.Clamp(S.ConvoySpacingStrength.V, 0f, 2f);

            // With a strength of 0 the throttle is untouched, and at 1 it scales straight by the
            // gap ratio. Strengths above 1 overshoot the lerp, down to 0, so a ratio of 0.5 at
            // strength 2 gives a factor of 0. Reversing throttle is left alone, because of the
            // early return above.
            result.y *= Mathf.Max(0f, Mathf.LerpUnclamped(1f, shape, strength));
            if (shape < 0.15f)
            {
                result.y = 0f;
                // Only back off when we would otherwise be running someone over.
                if (v.LocalVelocity().z > 4f) result.y = -0.35f;
            }
        }

        /// <summary>
        /// 1 = the lead vehicle is comfortably far, tending to 0 as that lead closes. Same
        /// lane, our own team and facing the same way only — crossing or oncoming traffic
        /// is fine. Aircraft never count as anything to space from.
        /// </summary>
        private static float MeasureGap(Vehicle v, int team)
        {
            var am = ActorManager.instance;
            if (am == null || am.vehicles == null) return 1f;
            var sp = v.transform.position;
            var fwd = Util.FlatNorm(v.transform.forward);
            var side = Util.Perp(fwd);
            float speed = Mathf.Abs(v.LocalVelocity().z);

            // Dispersal is a second setting: with air dispersal on and the team actually
            // threatened from the air, the ground gap is the lever that spreads a column.
            float desired = Mathf.Clamp(S.ConvoyGapBase.V, 2f, 60f)
                            + speed * Mathf.Clamp(S.ConvoyGapPerSpeed.V, 0f, 3f);
            if (S.ConvoyAirDispersal.V && AirDefenceSystem.ThreatenedBy(team))
                desired *= Mathf.Clamp(S.ConvoyAirSpacing.V, 1f, 4f);
            // This is the half-width of the lane, taken as our own avoidance width with a floor of
            // 2, plus a 30% margin.
            float half = Mathf.Max(2f, v.avoidanceSize.x) * 1.3f;

            float bestRatio = 1f;
            for (int i = 0; i < am.vehicles.Count; i++)
            {
                var o = am.vehicles[i];
                if (o == null || o.dead || o.isTurret || o == v) continue;
                if (o.ownerTeam != team) continue;
                if (o.IsAircraft()) continue;
                var d = o.transform.position - sp; d.y = 0;
                float ahead = Vector3.Dot(d, fwd);
                // Vehicles beside us or behind us, within 0.5 along our heading, are ignored.
                if (ahead <= 0.5f) continue;
                // Vehicles up to 1.6 times the desired gap are still looked at, but anything past
                // the desired gap clamps to a ratio of 1 and so never slows us.
                if (ahead > desired * 1.6f) continue;
                if (Mathf.Abs(Vector3.Dot(d, side)) > half) continue;
                var ofwd = Util.FlatNorm(o.transform.forward);
                if (Vector3.Dot(fwd, ofwd) < 0.55f) continue;   // crossing traffic, not a convoy

                // The ratio runs from 0 at bumper-to-bumper up to 1 at the desired gap. With
                // desired at 20 and a lead vehicle 8 ahead it comes out at 0.4. Only the closest
                // qualifying vehicle sets the result.
                float ratio = Mathf.Clamp01(ahead / Mathf.Max(0.01f, desired));
                if (ratio < bestRatio) bestRatio = ratio;
            }
            return bestRatio;
        }
    }
}
