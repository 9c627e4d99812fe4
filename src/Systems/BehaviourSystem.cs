using System;
using HarmonyLib;
using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Systems
{
    /// <summary>
    /// Human-feeling behaviours: retreating when beaten, investigating gunfire, peripheral
    /// awareness, and suppression.
    /// </summary>
    public static class BehaviourSystem
    {
        /// <summary>Widen HasSpottedTarget's visual field cone for peripheral awareness.</summary>
        public static void AdjustFov(AiActorController ctrl, Actor target, ref bool result)
        {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V) return;
            if (result) return;
            if (ctrl == null || ctrl.actor == null || target == null) return;

            // The bonus is capped at 0.35, so the cone threshold never drops below 0.30 of the
            // facing dot product; a bonus of 0 or less leaves the game's own result alone.
            float extra = Mathf.Clamp(S.PeripheralVisionBonus.V, 0f, 0.35f);
            if (extra <= 0f) return;

            Vector3 delta = target.Position() - ctrl.actor.Position();
            // Target and bot are effectively at the same point, so there is no direction to
            // normalise and the target counts as seen.
            if (delta.sqrMagnitude < 0.0001f) { result = true; return; }
            float dot = Vector3.Dot(delta.normalized, ctrl.FacingDirection());
            // Base frontal cone of 0.65; extra widens it slightly.
            if (dot > 0.65f - extra) result = true;
        }

        /// <summary>Scale the maximum detection distance by the configured multiplier.</summary>
        public static void AdjustFog(AiActorController ctrl, Actor target, float modifiedDistance, ref bool result)
        {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V) return;
            if (ctrl == null || target == null) return;

            float mul = Mathf.Clamp(S.MaxDetectionDistanceMul.V, 0.05f, 3f);
            // A multiplier of 1 would change nothing, so the game's answer stands as it is.
            if (Mathf.Approximately(mul, 1f)) return;

            float adjusted = ctrl.modifier.maxDetectionDistance * mul;
            if (mul < 1f)
            {
                // Shorter spot distance: reject unhighlighted targets beyond the reduced bound.
                if (result && !target.IsHighlighted() && modifiedDistance > adjusted)
                    result = false;
            }
            else
            {
                // Longer spot distance: accept targets inside the extended bound.
                if (!result && modifiedDistance <= adjusted && modifiedDistance > ctrl.modifier.maxDetectionDistance)
                    result = true;
            }
        }

        /// <summary>Rattled bots keep caution a bit longer after incoming fire.</summary>
        public static void AdjustTakingFire(AiActorController ctrl, ref bool result)
        {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V) return;
            if (ctrl == null) return;
            Brain b = Brains.Get(ctrl);
            if (b == null) return;

            float caution = S.SuppressionCaution.V;
            if (!result && caution > 1f)
            {
                // Example: caution 1.5 with Nerve 1 keeps the bot cautious for 0.8 s after the
                // last incoming fire; Nerve is floored at 0.2 so the window stays finite.
                float extra = (caution - 1f) * 1.6f / Mathf.Max(0.2f, b.T.Nerve);
                // LastIncomingFireAt of 0 means the bot was never shot at, so no lingering caution
                // applies.
                if (Time.time - b.LastIncomingFireAt < extra && b.LastIncomingFireAt > 0f)
                    result = true;
            }
            else if (result && caution < 1f)
            {
                // Brave bots shrug off suppression sometimes.
                if ((float)b.Rng.NextDouble() > caution) result = false;
            }
        }

        /// <summary>Modest reinforcement to cover seeking when caution is high.</summary>
        public static void AdjustCoverSeek(AiActorController ctrl, ref bool result)
        {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V) return;
            if (ctrl == null) return;
            Brain b = Brains.Get(ctrl);
            if (b == null) return;

            // Every factor multiplies, so any one near zero makes cover seeking rare. Morale
            // divides and is floored at 0.25 so that low morale can at most quadruple the weight.
            float w = S.CoverSeekAggression.V * b.T.CoverValue * SuppressionSystem.CoverUrgency(b) * ObjectiveSystem.CoverFactor(b)
                * Mathf.Clamp(S.PositioningStrength.V, 0f, 2.5f) * WoundedCaution(b) * LocalForceSystem.CoverFactor(b)
                     * DangerSystem.CoverFactor(b) * TempoSystem.LastManCaution(b) * EvasionSystem.AirCoverFactor(b)
                         * LegacySystem.CoverFactor(b) * StrategySystem.CoverFactor(b) * CombatSystem.LeaderCaution(b.Ctrl)
                     / Mathf.Max(0.25f, MoraleSystem.FactorFor(b));
            // A weight of 1 or more never cancels cover seeking, and this method never adds it, so
            // it only weakens the game's decision.
            if (w >= 1f) return;
            // Weight is the chance of keeping the decision: at 0.4, about six in ten cover
            // decisions are dropped.
            if (result && (float)b.Rng.NextDouble() > w) result = false;
        }

        /// <summary>Caution multiplier for a wounded bot (1.0 when healthy or feature off).</summary>
        public static float WoundedCaution(Brain b)
        {
            if (b == null || b.Act == null) return 1f;
            if (!S.MasterEnabled.V || !S.WoundedCaution.V) return 1f;
            // Health is read on a 0..100 scale and clamped. Example: 40 health at strength 1.5
            // gives 1 + 0.6 * 1.5 = 1.9.
            float hp = Mathf.Clamp01(b.Act.health / 100f);
            float s = Mathf.Clamp(S.WoundedCautionStrength.V, 0f, 3f);
            return 1f + (1f - hp) * s;
        }

        /// <summary>Per-frame: record target motion history for flanking logic; retreat/investigate.</summary>
        public static void Tick(Brain b, float dt)
        {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V) return;
            AiActorController ctrl = b.Ctrl;
            Actor self = b.Act;
            if (ctrl == null || self == null || self.dead || self.fallenOver) return;

            Actor tgt = ctrl.GetTarget();
            if (tgt != null && ctrl.HasSpottedTarget())
            {
                b.LastTargetSeenTime = Time.time;
                Vector3 p = tgt.Position();
                // A move of 1.5 m or more (2.25 is 1.5 squared) counts as the target moving again
                // and restarts its stationary timer.
                if ((p - b.LastTargetPos).sqrMagnitude > 2.25f)
                {
                    b.LastTargetPos = p;
                    b.TargetStationarySince = Time.time;
                }
                else if (b.TargetStationarySince <= 0f)
                    b.TargetStationarySince = Time.time;
            }
            else
            {
                // Zero means "no stationary timer running"; the next sighting starts a new one.
                b.TargetStationarySince = 0f;
            }

            if (S.RetreatWhenOutgunned.V && !self.IsSeated())
                UpdateRetreat(b, ctrl, self);

            if (S.InvestigateGunfire.V && !self.IsSeated())
                UpdateInvestigation(b, ctrl, self);
        }

        private static void UpdateRetreat(Brain b, AiActorController c, Actor self)
        {
            // The bot is still inside its last retreat window, so it does not flee again.
            if (Time.time < b.RetreatUntil) return;
            float thresh = Mathf.Clamp(S.RetreatHealthThreshold.V, 0f, 95f);
            // Example: threshold 30, Nerve 1.5, morale 1 gives 20; outnumbered raises it by 1.6 to
            // 32. Both divisors have floors, so the threshold stays finite.
            thresh /= Mathf.Max(0.2f, b.T.Nerve) * Mathf.Max(0.25f, MoraleSystem.FactorFor(b));
            if (LocalForceSystem.IsOutnumbered(b)) thresh *= 1.6f;
            thresh *= TempoSystem.LastManCaution(b);
            if (self.health > thresh) return;
            if (!c.HasSpottedTarget()) return;
            Actor tgt = c.GetTarget();
            if (tgt == null) return;
            // A bot that can still hurt its target keeps fighting however low its health is.
            if (c.HasEffectiveWeaponAgainst(tgt)) return;
            if (c.IsOnPlayerSquad() || c.IsFollowingScriptedPath()) return;
            if (c.isDefaultMovementOverridden) return;
            try
            {
                // Priority 100 lets a retreat outrank investigation (20) and chase recall (60)
                // when claiming movement.
                if (!MovementIntent.TryClaim(b, 100)) return;
                c.FleeFrom(tgt.Position());
                // A random 4 to 7 s lockout stops the bot re-issuing a flee every frame.
                b.RetreatUntil = Time.time + UnityEngine.Random.Range(4f, 7f);
                Log.Debug(self.name + " is breaking contact (health " + self.health.ToString("0") + ").");
            }
            catch { }
        }

        private static void UpdateInvestigation(Brain b, AiActorController c, Actor self)
        {
            if (c.HasSpottedTarget() || c.HasPath()) return;
            if (c.IsTakingFire()) return;                                  // suppression/flee covers that
            if (c.isDefaultMovementOverridden || c.IsFollowingScriptedPath()) return;
            // Only squad leaders or squadless bots investigate, so a squad moves as one.
            if (c.squad != null && !c.isSquadLeader) return;
            if (c.IsOnPlayerSquad()) return;
            bool heard;
            try { heard = ActorManager.ActorCanHearEnemy(self); }
            catch { return; }
            if (!heard) return;
            if (Time.time < b.InvestigateAt) return;
            // The 3 s cooldown is set before the chance roll, so a failed roll also waits.
            b.InvestigateAt = Time.time + 3f;
            // Only aggressive bots bother drifting toward unseen fire.
            float p = Mathf.Clamp01(0.35f * b.T.Aggression);
            if ((float)b.Rng.NextDouble() > p) return;
            Vector3 dir = c.takingFireDirection;
            if (dir.sqrMagnitude < 0.01f)
            {
                // With no known fire direction, a random flat direction is used; a near-vertical
                // sample is discarded.
                dir = UnityEngine.Random.insideUnitSphere;
                dir.y = 0f;
                if (dir.sqrMagnitude < 0.01f) return;
            }
            Vector3 dest = self.Position() + Util.FlatNorm(dir) * UnityEngine.Random.Range(12f, 28f);
            try
            {
                if (!c.CanCalculateNewPath()) return;
                if (!MovementIntent.TryClaim(b, 20)) return;
                c.Goto(dest, false);
            }
            catch { }
        }

        /// <summary>Fighters lean toward long guns, fearful toward close work (only when a loadout strategy exists).</summary>
        public static void ApplyLoadoutPreference(AiActorController ctrl)
        {
            if (!S.MasterEnabled.V || !S.PersonalitiesEnabled.V || !S.PersonalityAffectsLoadout.V) return;
            if (ctrl == null || ctrl.loadoutStrategy == null) return;
            Brain b = Brains.Get(ctrl);
            if (b == null) return;
            try
            {
                float pr = b.T.PreferredRange;
                // Thresholds 1.25 and 0.78 leave a middle band in which the game's own loadout
                // range is kept.
                if (pr > 1.25f) ctrl.loadoutStrategy.distance = WeaponManager.WeaponEntry.Distance.Far;
                else if (pr < 0.78f) ctrl.loadoutStrategy.distance = WeaponManager.WeaponEntry.Distance.Close;
            }
            catch { }
        }
    }
}
