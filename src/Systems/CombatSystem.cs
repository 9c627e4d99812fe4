/*
 * Adjustment hooks let the game's AI combat decisions (lean, halt, aim swing, target acquisition,
 * crouch, prone, strafing, melee charge, sprint) be rewritten through a ref result. Per-brain
 * update methods set the timers and targets that those hooks read. UpdateLeanIntent writes
 * LeanTarget, and AdjustLean eases LeanBias toward it. UpdateCombatHold writes HoldUntil and
 * StillSince, which AdjustHalt, AdjustSwing and AdjustSprint read. UpdateCqc writes StrafeUntil
 * for AdjustStrafing. The update methods throttle themselves with per-brain decide-at timestamps,
 * and every method is gated by flags on S.
 */
using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Systems {
    public static class CombatSystem {
        /// <summary>
        /// LeanBias is smoothed toward the LeanTarget chosen by UpdateLeanIntent. With LeanSpeedMul
        /// 1 the rate is 2 per second, so at dt 0.02 each step is 0.04 and a swing from 0 to 1
        /// takes 0.5 s. The rate never drops below 0.05.
        /// </summary>
        public static void AdjustLean(AiActorController ctrl, ref float result) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.LeaningEnabled.V) return;
            if (ctrl == null || ctrl.actor == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;
            Actor actor = ctrl.actor;
            // A seated actor leans only when its seat allows it.
            if (actor.IsSeated()) {
                Seat seat = actor.seat;
                if (seat == null || !seat.allowLean) return;
            }

            float dt = Time.deltaTime;
            float rate = Mathf.Max(0.05f, 2f * S.LeanSpeedMul.V);
            // The bias advances before the comparison below, so smoothing continues even on frames
            // where the game's value is kept.
            b.LeanBias = Mathf.MoveTowards(b.LeanBias, b.LeanTarget, rate * dt);

            float amt = Mathf.Clamp(S.LeanAmount.V, 0f, 1.6f);
            // The game's lean is kept when its magnitude is at least that of the injected value;
            // otherwise the injected value replaces it. For example, with bias 0.5 and LeanAmount
            // 1, a game value of 0.7 stays, but 0.2 becomes 0.5.
            float injected = b.LeanBias * amt;
            // Never emit more lean than the game's own situation-derived lean.
            if (Mathf.Abs(result) >= Mathf.Abs(injected)) return;
            result = Mathf.Clamp(injected, -1.6f, 1.6f);
        }

        // Work out (roughly ~4 Hz, cached across frames) whether the target
        // is in view with obstructions on either side of it, and lean toward
        // the open side.
        public static void UpdateLeanIntent(Brain b) {
            AiActorController ctrl = b.Ctrl;
            Actor actor = b.Act;
            // While the flags are off, the target is zeroed on every call rather than at the next
            // decision tick.
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.LeaningEnabled.V) {
                b.LeanTarget = 0f;
                return;
            }
            if (Time.time < b.LeanDecideAt) return;
            b.LeanDecideAt = Time.time + 0.25f;
            // The target is reset before any check, so each early return below leaves a neutral
            // lean until the next decision 0.25 s later.
            b.LeanTarget = 0f;

            if (ctrl == null || actor == null || actor.dead || actor.fallenOver) return;
            // Unless LeanAtAnySkill is set, actors whose skill casts to 0 or 1 never pick a lean
            // direction.
            if (!S.LeanAtAnySkill.V && (int)ctrl.skill <= 1) return;

            Actor tgt = ctrl.GetTarget();
            if (tgt == null || !ctrl.HasSpottedTarget()) return;

            bool inCqc = false;
            // Any exception from the cover lookup is treated as not being in a CQC cell.
            try { if (CoverManager.instance != null) inCqc = CoverManager.instance.IsInCqcCell(actor.Position()); }
            catch { inCqc = false; }
            if (!inCqc && !S.LeanOutsideCqc.V) return;

            Vector3 from = actor.CenterPosition();
            Vector3 to = tgt.CenterPosition() - from;
            float dist = to.magnitude;
            // Targets closer than 1.5 or farther than 90 units get no lean.
            if (dist < 1.5f || dist > 90f) return;
            Vector3 dir = to / dist;
            int mask = 8388609;
            // A lean is considered only when the direct line to the target is blocked; with a
            // clear line the target stays 0.
            if (!Physics.Linecast(from, tgt.CenterPosition(), mask)) return;

            // The side vector is horizontal and perpendicular to the aim direction. Two probes
            // start 0.55 units to either side of the body centre and are cast to the same target
            // point.
            Vector3 side = Util.Perp(Util.FlatNorm(dir));
            float off = 0.55f;
            bool leftFree = !Physics.Linecast(from - side * off, tgt.CenterPosition(), mask);
            bool rightFree = !Physics.Linecast(from + side * off, tgt.CenterPosition(), mask);
            // A clear probe on the minus side gives +1, and a clear probe on the plus side gives
            // -1.
            if (leftFree && !rightFree) b.LeanTarget = 1f;
            else if (rightFree && !leftFree) b.LeanTarget = -1f;
            else if (leftFree && rightFree) {
                b.LeanTarget = (b.LeanBias >= 0f) ? 1f : -1f;
                float cbias = CoverCraftSystem.CoverLeanBias(b);
                if (!Mathf.Approximately(cbias, 0f) && b.CoverLeanCommitted) b.LeanTarget = b.CoverLeanChoice;
            }
        }

        public static void AdjustHalt(AiActorController ctrl, ref bool result) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.CombatHold.V) return;
            if (result) return;
            if (ctrl == null || ctrl.actor == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;

            // Only when the game itself is asking for movement — the pause
            // injection will only ever turn a false into a true.
            if (Time.time < b.HoldUntil) { result = true; return; }
            // The hold timer, bounding, massing and corner checks each independently stop the
            // actor.
            if (SquadSystem.IsBoundingHold(b)) { result = true; return; }
            if (AssaultSystem.IsMassing(b)) { result = true; return; }
            if (LocalForceSystem.IsCheckingCorner(b)) { result = true; return; }
        }

        /// <summary>
        /// At most once per second this rolls whether the actor stops to shoot at a distant,
        /// visible target. A successful roll sets the hold window, the cooldown that follows it,
        /// and the stillness start time.
        /// </summary>
        public static void UpdateCombatHold(Brain b) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.CombatHold.V) return;
            AiActorController ctrl = b.Ctrl;
            Actor actor = b.Act;
            if (ctrl == null || actor == null || actor.dead) return;
            if (actor.IsSeated() || actor.IsSwimming() || actor.IsOnLadder() || actor.parachuteDeployed) return;
            if (TerrainSystem.IsSwimming(b)) return;
            // The order matters: an active hold or cooldown returns before HoldDecideAt is
            // refreshed, so a new decision is possible as soon as the cooldown ends.
            if (Time.time < b.HoldUntil) return;          // already holding
            if (Time.time < b.HoldCooldownUntil) return;
            if (Time.time < b.HoldDecideAt) return;
            b.HoldDecideAt = Time.time + 1f;

            Actor tgt = ctrl.GetTarget();
            if (tgt == null || !ctrl.HasSpottedTarget()) return;
            Weapon wpn = actor.activeWeapon;
            if (wpn == null || wpn.configuration == null) return;
            if (wpn.IsMeleeWeapon()) return;
            if (WeaponInfo.Of(wpn).Kind == WeaponKind.Utility) return;
            if (ctrl.IsTakingFire()) return;
            if (LocalForceSystem.IsInChokepoint(actor)) return;
            if (EvasionSystem.ShouldKeepMovingFromAir(b)) return;
            if (SuppressionSystem.LevelOf(b) > 0.35f) return;

            float dist = Vector3.Distance(actor.Position(), tgt.Position());
            // The actor holds only when the target is beyond this distance. With every factor at 1
            // it is 26 units: a target at 20 is skipped and one at 40 is eligible. LeaderCaution
            // of up to 2 doubles it for squad leaders.
            float engage = 26f * Mathf.Max(0.05f, S.CombatHoldRangeMul.V) * b.T.AimPatience * SquadSystem.RoleRangeFactor(b) * ConditionsSystem.RangeFactor() * LeaderCaution(ctrl);
            if (dist < engage) return;
            // The same layer mask as in UpdateLeanIntent; a blocked line of sight cancels the
            // hold.
            if (Physics.Linecast(actor.CenterPosition(), tgt.CenterPosition(), 8388609)) return;

            // How eager vs cautious: dampen the base chance by aggression/assault.
            float eager = Mathf.Max(0.2f, b.T.Aggression) * MoraleSystem.FactorFor(b) * ObjectiveSystem.AggressionFactor(b) * PostureSystem.PursuitFactor(b) * LocalForceSystem.AggressionFactor(b) * TempoSystem.PushFactor(b) * TempoSystem.LastManAggression(b) * CaptureSystem.UrgencyFactor(b) * ConditionsSystem.ClosingFactor() * CombinedArmsSystem.AirSupportFactor(b) * StrategySystem.AggressionFactor(b) * SpawnSystem.HomeDefenceFactor(b) * CounterAttackSystem.Factor(b);
            // With AimPatience 1 and all other factors 1, the chance is 0.55. Doubling eagerness
            // halves it to 0.275, and the result is clamped to 0 to 1.
            float chance = Mathf.Clamp01(0.55f * b.T.AimPatience / eager * ObjectiveSystem.HoldFactor(b) * SquadSystem.RoleHoldFactor(b) * CaptureSystem.ConsolidationHold(b) * PostureSystem.DisciplineFactor(b) * Mathf.Clamp(S.PositioningStrength.V, 0f, 2.5f));
            if ((float)b.Rng.NextDouble() > chance) return;

            // With a duration multiplier of 1 and AimPatience 1, the hold lasts 0.9 s, clamped to
            // between 0.15 and 6 s.
            float len = Mathf.Clamp(0.9f * S.CombatHoldDurationMul.V * b.T.AimPatience, 0.15f, 6f);
            b.HoldUntil = Time.time + len;
            // The cooldown is measured from the end of the hold, not from its start.
            b.HoldCooldownUntil = b.HoldUntil + Mathf.Max(0f, S.CombatHoldMinInterval.V);
            // AdjustSwing measures how long the actor has been still from this time.
            b.StillSince = Time.time;
        }

        /// <summary>
        /// The game's swing value is scaled by a product of factors, so values below 1 tighten aim.
        /// For example, AimPatience 2 gives 0.5, and a mounted-weapon seat brings it to 0.35.
        /// </summary>
        public static void AdjustSwing(AiActorController ctrl, ref float result) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V) return;
            if (ctrl == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;

            float factor = 1f;
            if (S.PersonalitiesEnabled.V) factor /= Mathf.Max(0.2f, b.T.AimPatience);

            // Turret crews lay on target.
            if (S.VehiclesEnabled.V && S.TurretGunnerDiscipline.V) {
                // Exceptions while inspecting the seat leave the factor unchanged.
                try {
                    Actor a = ctrl.actor;
                    if (a != null && a.IsSeated() && a.seat != null && a.seat.HasAnyMountedWeapons()) factor *= 0.7f;
                } catch { }
            }

            factor *= SuppressionSystem.AimPenalty(b);

            if (S.PositioningEnabled.V) {
                float bonus = Mathf.Clamp01(S.PositioningStillnessBonus.V);
                if (bonus > 0f) {
                    // The stillness bonus starts after 0.25 s and reaches full strength at 1.5 s.
                    // With bonus 0.4 and 0.75 s still, t is 0.5 and the factor is multiplied by
                    // 0.8.
                    float still = Time.time - b.StillSince;
                    if (still > 0.25f) {
                        float t = Mathf.Clamp01(still / 1.5f);
                        factor *= Mathf.Lerp(1f, 1f - bonus, t);
                    }
                }
            }

            result = result * factor;
        }

        public static void AdjustAcquireOffset(AiActorController ctrl, ref float result) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.PersonalitiesEnabled.V) return;
            if (ctrl == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;
            // AimPatience 2 halves the acquire offset; patience below 0.2 is treated as 0.2.
            result = result / Mathf.Max(0.2f, b.T.AimPatience);
        }

        public static void AdjustCrouch(AiActorController ctrl, ref bool result) {
            // The cover crouch request runs before the flag and null checks, so it can force a
            // crouch even when SmarterStance is off.
            if (!result) {
                Brain cb = Brains.Get(ctrl);
                if (CoverCraftSystem.WantsCrouchForCover(ctrl, cb)) { result = true; return; }
            }

            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V || !S.SmarterStance.V) return;
            if (ctrl == null || ctrl.actor == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;
            Actor a = ctrl.actor;
            if (a.IsSeated() || a.IsSwimming() || a.parachuteDeployed) return;

            // Sprinting cancels a crouch the game asked for.
            if (result && ctrl.IsSprinting()) { result = false; return; }

            // Taking fire forces a crouch only when SuppressionCaution exceeds 0.5 and its product
            // with CoverValue exceeds 1. With caution 0.8, for example, CoverValue must exceed
            // 1.25.
            if (!result && ctrl.IsTakingFire() && S.SuppressionCaution.V > 0.5f && S.SuppressionCaution.V * b.T.CoverValue > 1f && !ctrl.IsSprinting()) {
                result = true;
            }
        }

        public static void AdjustProne(AiActorController ctrl, ref bool result) {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V || !S.SmarterStance.V) return;
            if (ctrl == null || ctrl.actor == null) return;
            Actor a = ctrl.actor;
            if (a.IsSeated() || a.IsSwimming() || a.parachuteDeployed) return;

            // Prone is dropped while following a path outside cover, then may be re-added by
            // PostureSystem; swimming has the final veto.
            if (result && ctrl.HasPath() && !ctrl.IsInCover()) result = false;
            if (!result) {
                var b = Brains.Get(ctrl);
                if (b != null && PostureSystem.ShouldGoToGround(ctrl, b)) result = true;
            }
            if (result) {
                var b = Brains.Get(ctrl);
                if (b != null && TerrainSystem.IsSwimming(b)) result = false;
            }
        }

        public static void AdjustProneRange(AiActorController ctrl, float distance, ref bool result) {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V || !S.SmarterStance.V) return;
            if (ctrl == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;
            // The result is overwritten in both directions, replacing the game's choice. With
            // multiplier 1 and PreferredRange 2 the threshold is 100, so a target at 120 allows
            // prone and one at 80 does not.
            float approach = 200f * Mathf.Max(0.05f, S.ProneEngageRangeMul.V);
            if (S.PersonalitiesEnabled.V) approach /= Mathf.Max(0.2f, b.T.PreferredRange);
            result = distance > approach;
        }

        public static void AdjustStrafing(AiActorController ctrl, ref bool result) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.CqcEnabled.V) return;
            if (ctrl == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;
            // This only forces strafing on during an active window; it never turns the game's
            // strafing off.
            if (b.StrafeUntil > 0f && Time.time < b.StrafeUntil) result = true;
        }

        /// <summary>
        /// Inside CqcRange of a spotted target, a strafe burst is rolled at most once per second.
        /// The burst lasts a random 0.9 to 2.2 s in a random direction.
        /// </summary>
        public static void UpdateCqc(Brain b) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.CqcEnabled.V) return;
            AiActorController ctrl = b.Ctrl;
            Actor actor = b.Act;
            if (ctrl == null || actor == null || actor.dead) return;
            if (actor.IsSeated() || actor.parachuteDeployed) return;
            Actor tgt = ctrl.GetTarget();
            if (tgt == null || !ctrl.HasSpottedTarget()) return;
            if (Vector3.Distance(actor.Position(), tgt.Position()) > S.CqcRange.V) return;
            // A running burst blocks new rolls, and since StrafeDecideAt is not refreshed then, a
            // roll can follow right after the burst ends.
            if (Time.time < b.StrafeUntil) return;
            if (Time.time < b.StrafeDecideAt) return;
            b.StrafeDecideAt = Time.time + 1f;
            float freq = Mathf.Max(0f, S.CqcStrafeFrequency.V) * b.T.Restlessness;
            if (freq <= 0f) return;
            // With frequency 1 and Restlessness 1, the chance is 35% per roll; at a product of
            // about 2.86 or more it is certain.
            float chance = Mathf.Clamp01(freq * 0.35f);
            if ((float)b.Rng.NextDouble() > chance) return;
            b.StrafeSign = ((float)b.Rng.NextDouble() < 0.5f) ? -1f : 1f;
            b.StrafeUntil = Time.time + Mathf.Lerp(0.9f, 2.2f, (float)b.Rng.NextDouble());
        }

        // A unit with no working weapon closes to knife range instead of
        // standing off. Utility throws are not a weapon — a unit that
        // carries only utility equipment still melees.
        public static void AdjustMeleeCharging(AiActorController ctrl, ref bool result) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.MeleeEnabled.V) return;
            // This only turns a false into a true, never the reverse.
            if (result) return;
            if (!S.MeleeWhenDry.V) return;
            if (ctrl == null || ctrl.actor == null) return;
            Actor a = ctrl.actor;
            if (a.IsSeated() || a.dead || a.fallenOver) return;
            Actor t = ctrl.GetTarget();
            if (t == null || !ctrl.HasSpottedTarget()) return;
            Weapon[] ws = a.weapons;
            if (ws == null) return;
            // Null and utility entries are skipped, and any other weapon with ammo keeps the actor
            // from charging.
            for (int i = 0; i < ws.Length; i++) {
                Weapon w = ws[i];
                if (w == null) continue;
                if (WeaponInfo.Of(w).Kind == WeaponKind.Utility) continue;
                if (w.HasAnyAmmo()) return;
            }
            // The charge distance is 0.6 of MeleeChargeRange with a floor of 3: a range of 10
            // gives 6, and a range of 4 gives 3.
            if (Vector3.Distance(a.Position(), t.Position()) <= Mathf.Max(3f, S.MeleeChargeRange.V * 0.6f)) result = true;
        }

        // Keep the game's own melee charge distance generous so the dry-bot
        // closes instead of holding at rifle standoff.
        public static void ApplyMeleeRange(AiActorController ctrl) {
            if (!S.MasterEnabled.V || !S.CombatEnabled.V || !S.MeleeEnabled.V) return;
            if (ctrl == null) return;
            try {
                // The modifier is read, changed and assigned back, so the new range takes effect
                // whether the property returns a copy or a reference. Any exception leaves the
                // range unchanged.
                var m = ctrl.modifier;
                m.meleeChargeRange = Mathf.Clamp(S.MeleeChargeRange.V, 1f, 200f);
                ctrl.modifier = m;
            } catch { }
        }

        public static float LeaderCaution(AiActorController c) {
            if (c == null || !S.MasterEnabled.V || !S.LeaderCaution.V) return 1f;
            if (!c.isSquadLeader) return 1f;
            // Only squad leaders get a value above 1, clamped to 1 to 2, which enlarges the engage
            // distance in UpdateCombatHold.
            return Mathf.Clamp(S.LeaderCautionStrength.V, 1f, 2f);
        }

        public static void AdjustSprint(AiActorController ctrl, ref bool result) {
            if (!S.MasterEnabled.V || !S.BehaviourEnabled.V) return;
            if (ctrl == null || ctrl.actor == null) return;
            var b = Brains.Get(ctrl);
            if (b == null) return;

            // Swimming with WaterDiscipline forces a sprint before every other rule, including the
            // hold veto at the end.
            if (TerrainSystem.IsSwimming(b) && S.WaterDiscipline.V) {
                result = true;
                return;
            }
            // WoundedCaution divides the urgency and is floored at 0.25, so it can raise urgency
            // by at most a factor of 4.
            float urgency = S.SprintUrgency.V * b.T.Aggression * MoraleSystem.FactorFor(b) * ObjectiveSystem.AggressionFactor(b) * PostureSystem.PursuitFactor(b) * LocalForceSystem.AggressionFactor(b) * TempoSystem.PushFactor(b) * TempoSystem.LastManAggression(b) * CombinedArmsSystem.AirSupportFactor(b) * StrategySystem.AggressionFactor(b) / Mathf.Max(0.25f, BehaviourSystem.WoundedCaution(b));

            if (!result && urgency > 1f) {
                // A sprint is added only while following a path with no spotted target, not under
                // fire, not seated and not in cover. Urgency 2 gives a 35% chance per call.
                if (ctrl.HasPath() && !ctrl.HasSpottedTarget() && !ctrl.IsTakingFire() && !ctrl.actor.IsSeated() && !ctrl.IsInCover() && (float)b.Rng.NextDouble() < Mathf.Clamp01((urgency - 1f) * 0.35f)) {
                    result = true;
                }
            } else if (result && urgency < 1f) {
                // Below 1, urgency cancels the game's sprint with chance 1 minus urgency: 0.6
                // gives 40%.
                if ((float)b.Rng.NextDouble() < Mathf.Clamp01(1f - urgency)) result = false;
            }
            // An active combat hold always overrides a sprint, except when swimming.
            if (result && Time.time < b.HoldUntil) result = false;
        }
    }
}
