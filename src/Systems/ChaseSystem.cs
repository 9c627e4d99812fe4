using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Systems
{
    /// <summary>
    /// Stops aggressive bots endlessly chasing one target: if a bot has lost sight of its target
    /// for a while and has wandered too far from the objective it was supposed to be fighting
    /// over, it may break off and head back via AiActorController.Goto().
    /// </summary>
    public static class ChaseSystem
    {
        public static int Recalled;

        public static void Tick(Brain b, float dt)
        {
            if (!S.MasterEnabled.V || !S.ChaseDiscipline.V)
            {
                b.LostSightSince = 0f;
                return;
            }
            AiActorController c = b.Ctrl;
            Actor self = b.Act;
            if (c == null || self == null || self.dead || self.fallenOver)
            {
                b.LostSightSince = 0f;
                return;
            }
            CapturePoint pt = b.ObjectivePoint;
            if (pt == null) { b.LostSightSince = 0f; return; }
            // Each reason for not chasing resets the lost-sight timer, so the give-up window
            // restarts from zero afterward.
            if (b.Objective == ObjectiveMode.None) { b.LostSightSince = 0f; return; }
            if (self.IsSeated() || self.parachuteDeployed) { b.LostSightSince = 0f; return; }
            if (c.IsOnPlayerSquad() || c.IsFollowingScriptedPath()) { b.LostSightSince = 0f; return; }
            if (c.isDefaultMovementOverridden) { b.LostSightSince = 0f; return; }
            if (c.HasSpottedTarget()) { b.LostSightSince = 0f; return; }
            if (S.NoRepositioningUnderFire.V)
            {
                // Under fire the check is skipped without resetting the timer, so time under fire
                // still counts toward giving up.
                try { if (c.IsTakingFire()) return; } catch { return; }
            }
            if (Time.time < b.RecallCheckAt) return;       // throttled to one check
            b.RecallCheckAt = Time.time + 2f;              // every two seconds
            // The timer starts at the first throttled check, so giving up can be up to 2 s later
            // than the configured time.
            if (b.LostSightSince <= 0f) b.LostSightSince = Time.time;

            float giveUp = Mathf.Clamp(S.ChaseGiveUpTime.V, 1f, 60f);
            if (Time.time - b.LostSightSince < giveUp) return;

            float leash = Mathf.Clamp(S.ChaseLeash.V, 10f, 400f);
            float dist = Vector3.Distance(self.Position(), pt.transform.position);
            // A bot still within the leash is not chasing too far, and its timer is restarted.
            if (dist < leash) { b.LostSightSince = 0f; return; }

            // Example: chance 0.5, cohesion 1.2, aggression 2 gives 0.3. Aggression is floored at
            // 0.3 and the result is capped at 1.
            float chance = Mathf.Clamp01(S.ChaseRecallChance.V * b.T.SquadCohesion / Mathf.Max(0.3f, b.T.Aggression));
            if ((float)b.Rng.NextDouble() > chance)
            {
                b.LostSightSince = Time.time;              // reset so the next roll waits another full window
                return;
            }
            try
            {
                // If no path is possible or the claim fails, the timer is not reset and the recall
                // is tried again at the next check.
                if (!c.CanCalculateNewPath()) return;
                if (!MovementIntent.TryClaim(b, 60)) return;
                c.Goto(pt.transform.position, false);
                b.LostSightSince = 0f;
                Recalled++;
                Log.Debug(self.name + " breaking off a chase " + dist.ToString("0") + "m from " + pt.name + " and heading back.");
            }
            catch { }
        }
    }
}
