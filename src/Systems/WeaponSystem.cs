using UnityEngine;
using UngodlyRavenfieldAI.Core;
using UngodlyRavenfieldAI.Cfg;

namespace UngodlyRavenfieldAI.Systems
{
    // Adjusts the AI's evaluated weapon effectiveness, weapon switching and hide-to-reload decisions.
    public static class WeaponSystem
    {
        // AiActorController.EvaluatedWeaponEffectiveness values, ordered worst to best.

        private const AiActorController.EvaluatedWeaponEffectiveness No = AiActorController.EvaluatedWeaponEffectiveness.No;

        private const AiActorController.EvaluatedWeaponEffectiveness TeammateDanger = AiActorController.EvaluatedWeaponEffectiveness.TeammateDanger;

        private const AiActorController.EvaluatedWeaponEffectiveness StandardPenalty = AiActorController.EvaluatedWeaponEffectiveness.StandardPenalty;

        private const AiActorController.EvaluatedWeaponEffectiveness PreferredPenalty = AiActorController.EvaluatedWeaponEffectiveness.PreferredPenalty;

        private const AiActorController.EvaluatedWeaponEffectiveness Standard = AiActorController.EvaluatedWeaponEffectiveness.Standard;

        private const AiActorController.EvaluatedWeaponEffectiveness Preferred = AiActorController.EvaluatedWeaponEffectiveness.Preferred;



        public static void Adjust(AiActorController ctrl, Weapon weapon, Actor targetActor,

            ref AiActorController.EvaluatedWeaponEffectiveness result)

        {

            if (!S.MasterEnabled.V || !S.WeaponsEnabled.V)

            {

                return;

            }



            if (ctrl == null || weapon == null || targetActor == null)

            {

                return;

            }



            // An effectiveness of No is final; none of the later rules can bring the weapon back.
            if (result == No)

            {

                return;

            }



            Brain b = Brains.Get(ctrl);

            if (b == null)

            {

                return;

            }



            Actor self = ctrl.actor;

            if (self == null)

            {

                return;

            }



            WeaponFacts wf = WeaponInfo.Of(weapon);

            float distance = Vector3.Distance(self.Position(), targetActor.Position());



            // Effective range: beyond twice the scaled range the weapon is ruled out, beyond the range it is penalised,

            // inside it any penalty is lifted.

            float rangeMul = Mathf.Max(0.05f, S.EffectiveRangeMul.V);

            // A multiplier of exactly 1 leaves stock range handling alone.
            if (!Mathf.Approximately(rangeMul, 1f) && weapon.configuration != null)

            {

                // Example: effective range 99 and multiplier 1.5 give reach 150; beyond 300 the
                // weapon is ruled out.
                float reach = (1f + weapon.configuration.effectiveRange) * rangeMul;

                float rangeFactor = distance / Mathf.Max(0.01f, reach);

                if (rangeFactor > 2f)

                {

                    result = No;

                    return;

                }

                if (rangeFactor > 1f)

                {

                    // out of comfort range: a penalty, NOT No — the bot still uses it when it is the best thing in hand.

                    if (result == Preferred) result = PreferredPenalty;

                    else if (result == Standard) result = StandardPenalty;

                }

                else

                {

                    // Inside reach, a penalty assigned by stock logic is lifted.
                    if (result == PreferredPenalty) result = Preferred;

                    else if (result == StandardPenalty) result = Standard;

                }

            }



            // Preferred-weapon bias: a strong bias restores a penalised favourite, a weak one demotes it.

            float bias = Mathf.Max(0f, S.PreferredWeaponBias.V);

            // Only a bias above 1.5 restores; a bias from 1 to 1.5 does nothing.
            if (bias > 1f && result == PreferredPenalty && distance < 999f && bias > 1.5f)

            {

                result = Preferred;

            }

            if (bias < 1f && result == Preferred)

            {

                result = Standard;

            }



            if (S.RangeAwareSwitching.V && weapon.configuration != null)

            {

                // A long-range firearm is demoted once the target is well inside close-quarters range.

                float effectiveRange = weapon.configuration.effectiveRange;

                // The CQC cut is 60% of CqcRange; with 30 it applies under 18.
                if (effectiveRange > 120f &&

                    distance < S.CqcRange.V * 0.6f &&

                    wf.Kind == WeaponKind.Firearm)

                {

                    if (result == Preferred)

                    {

                        result = Standard;

                    }

                    else if (result == Standard)

                    {

                        result = StandardPenalty;

                    }

                }



                // Short-range firearm at distance: anything better than StandardPenalty drops to StandardPenalty.

                if (effectiveRange < 40f && distance > effectiveRange * 1.5f &&

                    wf.Kind == WeaponKind.Firearm && result > StandardPenalty)

                {

                    result = StandardPenalty;

                }

            }



            if (S.PersonalitiesEnabled.V && weapon.configuration != null)

            {

                // Long-range personalities up-score a long-range weapon, short-range personalities a short-range one.

                float p = b.T.PreferredRange;

                // Only Standard is promoted, so penalties and No from earlier rules are kept.
                if (p > 1.15f && weapon.configuration.effectiveRange > 120f && result == Standard)

                {

                    result = Preferred;

                }

                else if (p < 0.85f && weapon.configuration.effectiveRange < 60f && result == Standard)

                {

                    result = Preferred;

                }

            }



            // Air defence: against air targets, a weapon that is preferred against that target type becomes Preferred.

            if (AirDefenceSystem.ShouldPrioritiseAir(self))

            {

                try

                {

                    Actor.TargetType tt = targetActor.GetTargetType();

                    if ((tt == Actor.TargetType.Air || tt == Actor.TargetType.AirFastMover)

                        && result != TeammateDanger

                        && weapon.EffectivenessAgainst(tt) == Weapon.Effectiveness.Preferred)

                    {

                        // This overrides earlier range penalties, because air targets can sit
                        // beyond the configured reach; a TeammateDanger verdict stands.
                        result = Preferred;

                    }

                }

                catch { }

            }



            if (S.ExplosivesEnabled.V && wf.IsExplosive)

            {

                // Explosive rules run last, so they can veto every promotion above.
                AdjustExplosive(ctrl, b, self, weapon, targetActor, wf, distance, ref result);

            }

        }



        private static void AdjustExplosive(AiActorController ctrl, Brain b, Actor self, Weapon weapon, Actor targetActor,

            WeaponFacts wf, float distance, ref AiActorController.EvaluatedWeaponEffectiveness result)

        {

            // Overkill: never point a rocket at a weakened infantry target.
            if (S.ExplosiveOverkill.V && wf.Kind == WeaponKind.Launcher)
            {
                try
                {
                    if (targetActor.GetTargetType() == Actor.TargetType.Infantry
                        && targetActor.health < Mathf.Clamp(S.ExplosiveOverkillHealth.V, 1f, 90f))
                    {
                        // This returns before the grenade and launcher rules, so nothing can bring
                        // the rocket back.
                        result = No;
                        return;
                    }
                }
                catch { }
            }

            // Friendly-blast safety: no friendlies near the impact point, and not too close to ourselves.

            float safety = Mathf.Max(0f, S.FriendlyBlastSafety.V);

            if (safety > 0f && wf.BlastRadius > 0f)

            {

                float zone = wf.BlastRadius * safety;

                // Safety scales the blast radius. Example: radius 5 with safety 1.5 gives a 7.5
                // zone.
                if (NeighbourGrid.CountFriendliesNear(targetActor.Position(), self.team, self.actorIndex, zone) > 0)

                {

                    result = TeammateDanger;

                    return;

                }

                // The thrower must be at least 75% of the zone away; 5.6 in the example above.
                if (distance < zone * 0.75f)

                {

                    result = TeammateDanger; // too close for us too

                    return;

                }

            }



            // Grenade throw: sane distance, cooldown elapsed, a personality chance, and a reason to throw.

            if (wf.Kind == WeaponKind.Thrown)

            {

                float minRange = S.GrenadeMinRange.V;

                float maxRange = S.GrenadeMaxRange.V;

                if (distance < minRange || distance > maxRange)

                {

                    result = No;

                    return;

                }



                float cooldown = Mathf.Max(0.5f, S.GrenadeCooldown.V);

                // Time since the last throw recorded by NoteFired.
                if (Time.time - b.LastGrenadeTime < cooldown)

                {

                    result = No;

                    return;

                }



                float chance = Mathf.Clamp01(S.GrenadeUseChance.V * b.T.GrenadeLove);

                // A GrenadeLove or use chance of zero rules out grenades altogether.
                if (chance <= 0f)

                {

                    result = No;

                    return;

                }



                bool worthIt = false;

                if (S.GrenadeOnStaticTargets.V && b.TargetStationarySince > 0f &&

                    Time.time - b.TargetStationarySince > 1.8f)

                {

                    worthIt = true; // the target has stopped moving

                }

                if (!worthIt)

                {

                    // something blocks the line to the target — throw over the cover

                    Vector3 from = self.CenterPosition();

                    Vector3 to = targetActor.CenterPosition();

                    // The linecast uses a fixed layer mask.
                    if (Physics.Linecast(from, to, 8388609))

                    {

                        worthIt = true;

                    }

                }

                if (!worthIt)

                {

                    // otherwise still throw now and then, scaled by the personality chance

                    worthIt = (float)b.Rng.NextDouble() < chance * 0.25f;

                }

                if (!worthIt)

                {

                    result = No;

                    return;

                }



                // Promote to Preferred so grenades can beat a Standard rifle.

                if (result < Preferred)

                {

                    result = Preferred;

                }

                return;

            }



            // Launcher vs vehicle priority.

            if (wf.Kind == WeaponKind.Launcher)

            {

                float vehiclePriority = Mathf.Max(0f, S.RocketVehiclePriority.V);

                Actor.TargetType tt = targetActor.GetTargetType();

                // Every type except infantry counts as a vehicle, including air.
                bool vehicle = tt != Actor.TargetType.Infantry;

                if (vehicle && vehiclePriority > 1f)

                {

                    // Only Standard or better is promoted; a penalty or TeammateDanger stays.
                    if (result >= Standard)

                    {

                        result = Preferred;

                    }

                }

                else if (!vehicle && vehiclePriority > 1.5f && result == Preferred)

                {

                    result = Standard;

                }

            }

        }



        // Records a grenade throw so the cooldown applies.

        public static void NoteFired(Brain b, Weapon w)

        {

            if (b == null || w == null)

            {

                return;

            }



            if (WeaponInfo.Of(w).Kind == WeaponKind.Thrown)

            {

                b.LastGrenadeTime = Time.time;

            }

        }



        // Weapon switch decision: switch when there is no active weapon, when reloading close to the target, or when the

        // active firearm's range clearly does not fit the target distance.

        public static void AdjustSwitchDecision(AiActorController ctrl, ref bool result)

        {

            if (!S.MasterEnabled.V || !S.WeaponsEnabled.V)

            {

                return;

            }



            if (result)

            {

                return; // already switching — never argue

            }



            if (ctrl == null || ctrl.actor == null)

            {

                return;

            }



            // The eagerness value gates these extra switches; at 1 or below, only stock switching
            // happens.
            if (S.WeaponSwitchEagerness.V <= 1f)
            {
                return;
            }

            Actor self = ctrl.actor;

            Weapon cur = self.activeWeapon;
            if (cur == null)
            {
                // With no active weapon the actor always switches, whatever the range.
                result = true;
                return;
            }

            Actor target = ctrl.GetTarget();

            if (target == null)

            {

                return;

            }



            if (S.RangeAwareSwitching.V)

            {

                float distance = Vector3.Distance(self.Position(), target.Position());

                float prefer = S.SwitchInsteadOfReloadRange.V;

                if (cur.reloading && distance < prefer)

                {

                    result = true;

                    return;

                }



                if (cur.configuration != null)

                {

                    float eff = cur.configuration.effectiveRange;

                    // Example: with CqcRange 30, a long-range gun switches under 15; a range-30
                    // gun switches beyond 60.
                    if ((eff > 120f && distance < S.CqcRange.V * 0.5f) ||

                        (eff < 40f && distance > eff * 2f))

                    {

                        result = true;

                    }

                }

            }

        }



        // Reload in cover: hide whenever the active weapon is reloading.

        public static void AdjustHideForReload(AiActorController ctrl, ref bool result)

        {

            if (!S.MasterEnabled.V || !S.WeaponsEnabled.V || !S.ReloadInCover.V)

            {

                return;

            }



            if (result)

            {

                return; // already hiding — leave it alone

            }



            if (ctrl == null || ctrl.actor == null)

            {

                return;

            }

            Weapon w = ctrl.actor.activeWeapon;
            // Hiding is requested only while reloading; the result never moves from true to false.
            if (w != null && w.reloading)

            {

                result = true;

            }

        }

    }

}
