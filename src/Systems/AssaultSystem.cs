using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;
using UnityEngine;

namespace UngodlyRavenfieldAI.Systems
{
    /// <summary>
    /// Air assaults: a parachute landing that's a poor choice (next to an enemy, or into a crowd of
    /// friendlies still under canopy) gets redirected to a nearby clear spot above the water line,
    /// and an Assault squad holds up until enough members have gathered rather than trickling into
    /// the fight one at a time.
    /// </summary>
    public static class AssaultSystem
    {
        /// <summary>Diagnostic counter: how many times a landing was successfully corrected.</summary>
        public static int LandingCorrections;

        /// <summary>
        /// Under canopy the member only ever runs the landing check, never massing, even with
        /// ParachuteDiscipline off.
        /// </summary>
        public static void Tick(Brain b, float dt)
        {
            if (!S.MasterEnabled.V)
                return;
            AiActorController c = b.Ctrl;
            Actor act = b.Act;
            if (c == null || act == null || act.dead)
                return;

            if (act.parachuteDeployed)
            {
                if (S.ParachuteDiscipline.V)
                    UpdateLanding(b, c, act);
                return;
            }

            if (S.AssaultMassing.V)
                UpdateMassing(b, c, act);
        }

        // ---- parachute landing correction ------------------------------------------------------

        private static void UpdateLanding(Brain b, AiActorController c, Actor self)
        {
            if (c.IsFollowingScriptedPath() || c.IsOnPlayerSquad())
                return;
            // Checked at most every 1.5 s per actor, because each check can cast up to 24 rays.
            if (Time.time < b.LandingCheckAt)
                return;
            b.LandingCheckAt = Time.time + 1.5f;

            // Only act while there's still altitude left to steer with.
            float ground = Util.GroundHeightBelow(self.Position(), 600f);
            // float.MinValue means no ground was found within 600 m below, so there is nothing to
            // compare against.
            if (ground == float.MinValue)
                return;
            // Below the minimum height above ground (5..200 m) there is too little fall left to
            // steer.
            if (self.Position().y - ground < Mathf.Clamp(S.ParachuteMinAltitude.V, 5f, 200f))
                return;

            // The impact point is taken as straight below, ignoring drift.
            Vector3 impact = self.Position();
            impact.y = ground;
            float radius = Mathf.Clamp(S.ParachuteAvoidRadius.V, 5f, 120f);
            if (!LandingIsBad(impact, self, radius))
                return;
            Vector3 clear;
            if (!FindClearLanding(impact, self, radius, out clear))
                return; // nowhere better nearby — leave it

            try
            {
                if (!c.CanCalculateNewPath())
                    return;
                // Priority 100 claim; if another system already owns movement, the correction is
                // skipped and retried 1.5 s later.
                if (!MovementIntent.TryClaim(b, 100))
                    return;
                c.Goto(clear, false);
                // Also records the landing spot on the controller, alongside the Goto.
                c.hasParachuteLandPosition = true;
                c.parachuteLandPosition = clear;
                LandingCorrections++;
                Log.Debug(self.name + " steering its canopy clear of a bad landing.");
            }
            catch { /* never let this interfere with the landing */ }
        }

        /// <summary>
        /// A landing is bad if an enemy is within the radius, or too many friendlies still under
        /// canopy are heading for the same area.
        /// </summary>
        private static bool LandingIsBad(Vector3 impact, Actor self, float radius)
        {
            ActorManager am = ActorManager.instance;
            if (am == null || am.actors == null)
                return false;

            float rSqr = radius * radius;
            int nearbyFriendlies = 0;
            int crowdLimit = Mathf.Clamp(S.ParachuteCrowdLimit.V, 1, 12);
            for (int i = 0; i < am.actors.Count; i++)
            {
                Actor a = am.actors[i];
                if (a == null || a.dead || a.isDeactivated || a == self)
                    continue;
                Vector3 d = a.Position() - impact;
                // Flattened to horizontal distance, so falling friendlies high above still count
                // as crowding the spot.
                d.y = 0f;
                if (d.sqrMagnitude > rSqr)
                    continue;
                if (a.team != self.team)
                    return true; // an enemy is staked out right there
                // Only friendlies still under canopy count toward the crowd.
                if (!a.parachuteDeployed)
                    continue;
                nearbyFriendlies++;
                // Example: with a limit of 3, the third canopied friendly inside the radius makes
                // the spot bad.
                if (nearbyFriendlies >= crowdLimit)
                    return true;
            }
            return false;
        }

        /// <summary>Tries progressively wider rings around the impact point for the first spot that
        /// isn't over water and isn't itself a bad landing; fails cleanly if nothing qualifies.</summary>
        private static bool FindClearLanding(Vector3 impact, Actor self, float radius, out Vector3 clear)
        {
            clear = Vector3.zero;
            for (int ring = 1; ring <= 3; ring++)
            {
                // Ring distances are 0.8, 1.6 and 2.4 times the radius, e.g. 24, 48 and 72 m for a
                // 30 m radius.
                float along = radius * ring * 0.8f;
                // Eight headings per ring.
                for (int k = 0; k < 8; k++)
                {
                    // Offsets of 0.4, 0.8 and 1.2 radians stagger the rings so their headings
                    // don't line up.
                    float ang = k / 8f * Mathf.PI * 2f + ring * 0.4f; // stagger rings so they don't line up
                    Vector3 dir = new Vector3(Mathf.Cos(ang), 0f, Mathf.Sin(ang));
                    // Cast from 300 m above the probe point down 900 m, against layer mask 1 only.
                    Vector3 probe = impact + dir * along + Vector3.up * 300f;
                    RaycastHit hit;
                    if (!Physics.Raycast(new Ray(probe, Vector3.down), out hit, 900f, 1))
                        continue;
                    if (hit.point.y < WaterLevel.GetHeight() + 0.5f)
                        continue; // too close to / under the water
                    if (LandingIsBad(hit.point, self, radius))
                        continue;
                    clear = hit.point;
                    return true;
                }
            }
            return false;
        }

        // ---- massing (anti-cascade) ------------------------------------------------------------

        private static void UpdateMassing(Brain b, AiActorController c, Actor self)
        {
            // Not an assault on foot under its own movement - nothing to hold back.
            if (b.Objective != ObjectiveMode.Assault) { b.MassingSince = 0f; return; }
            // Every early exit zeroes MassingSince so the timeout starts fresh at the next
            // eligible push.
            if (self.IsSeated() || self.parachuteDeployed) { b.MassingSince = 0f; return; }
            if (c.IsOnPlayerSquad() || c.IsFollowingScriptedPath()) { b.MassingSince = 0f; return; }
            if (c.isDefaultMovementOverridden) { b.MassingSince = 0f; return; }

            Squad sq = c.squad;
            if (sq == null || sq.aiMembers == null || sq.aiMembers.Count < 2) { b.MassingSince = 0f; return; }

            // Already engaged - no reason to hold anyone back any more.
            if (c.HasSpottedTarget()) { b.MassingSince = 0f; return; }

            if (b.MassingSince <= 0f)
                b.MassingSince = Time.time;
            // When waiting runs past the timeout (1..60 s), the member goes; MassingSince is kept,
            // so it keeps going until some other branch resets it.
            if (Time.time - b.MassingSince > Mathf.Clamp(S.AssaultMassingTimeout.V, 1f, 60f))
            {
                // Gave up waiting for stragglers - just go.
                b.MassingHoldUntil = 0f;
                return;
            }

            // A squad that is mostly out of ammo holds back rather than pushing.
            if (S.AssaultAmmoCheck.V && SquadIsDry(sq))
            {
                // Each hold lasts 1 s and is renewed on every tick while the condition stays true,
                // so it lapses on its own when ticks stop.
                b.MassingHoldUntil = Time.time + 1f;
                return;
            }
            // Time pressure overrides the hold outright.
            if (S.UrgencyOverridesMassing.V && b.CaptureUrgency >= Mathf.Clamp01(S.MassingOverrideUrgency.V))
            {
                // Resetting MassingSince as well gives a fresh timeout if urgency drops later.
                b.MassingHoldUntil = 0f;
                b.MassingSince = 0f;
                return;
            }

            // Outnumbered: wait for a bigger group.
            int required = Mathf.Clamp(S.AssaultMassingCount.V, 2, 8);
            // Raised count is capped at 8, e.g. base 4 plus 4 extra gives 8.
            if (S.OutnumberedMassing.V && LocalForceSystem.IsOutnumbered(b))
                required = Mathf.Min(8, required + Mathf.Clamp(S.OutnumberedMassingExtra.V, 0, 4));

            // Count squadmates within the massing radius of this member rather than around the
            // squad's centroid, so one far-off straggler doesn't skew every member's count.
            float radius = Mathf.Clamp(S.AssaultMassingRadius.V, 5f, 100f);
            float rSqr = radius * radius;
            // Each member counts around its own position, so members of one squad can reach
            // different answers.
            int grouped = 1; // self
            Vector3 here = self.Position();
            for (int i = 0; i < sq.aiMembers.Count; i++)
            {
                AiActorController m = sq.aiMembers[i];
                if (m == null || m == c)
                    continue;
                Actor ma = m.actor;
                if (ma == null || ma.dead || ma.isDeactivated)
                    continue;
                if ((ma.Position() - here).sqrMagnitude <= rSqr)
                    grouped++;
            }

            // Too few members alive to ever reach the required count - nothing to wait for, just go.
            int alive = 0;
            for (int i = 0; i < sq.aiMembers.Count; i++)
            {
                AiActorController m = sq.aiMembers[i];
                // As in the grouping count, deactivated members do not count as alive here.
                if (m == null || m.actor == null || m.actor.dead || m.actor.isDeactivated)
                    continue;
                alive++;
            }
            // Without this check a squad smaller than required would wait out the whole timeout.
            if (alive < required)
            {
                b.MassingHoldUntil = 0f;
                return;
            }

            // Release the instant the required count is met - don't drag the whole timeout out.
            if (grouped >= required)
            {
                b.MassingHoldUntil = 0f;
                b.MassingSince = 0f;
                return;
            }

            b.MassingHoldUntil = Time.time + 1f;
        }

        /// <summary>
        /// True when at least S.AssaultAmmoFraction of the squad's living members are low on ammo
        /// (see PostureSystem.IsLowOnAmmo), rather than a single dry straggler.
        /// </summary>
        private static bool SquadIsDry(Squad sq)
        {
            if (sq == null || sq.aiMembers == null || sq.aiMembers.Count == 0)
                return false;
            int alive = 0;
            int dry = 0;
            for (int i = 0; i < sq.aiMembers.Count; i++)
            {
                AiActorController m = sq.aiMembers[i];
                if (m == null || m.actor == null || m.actor.dead)
                    continue;
                alive++;
                Brain mb = Brains.Get(m);
                if (mb != null && PostureSystem.IsLowOnAmmo(mb))
                    dry++;
            }
            if (alive == 0)
                return false;
            // Example: 2 dry of 3 alive is 0.67, which meets a fraction of 0.5.
            return (float)dry / alive >= Mathf.Clamp01(S.AssaultAmmoFraction.V);
        }

        /// <summary>True while this member is deliberately held back before a push (see
        /// MassingHoldUntil).</summary>
        public static bool IsMassing(Brain b)
        {
            // Both switches are rechecked here, so turning the feature off ends holds at once even
            // with MassingHoldUntil still set.
            return S.MasterEnabled.V && S.AssaultMassing.V && b != null &&
                   b.MassingHoldUntil > 0f && Time.time < b.MassingHoldUntil;
        }
    }
}
