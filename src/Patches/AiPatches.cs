/*
 * Installs Harmony prefixes and postfixes on the game's AI controller, actor manager, vehicle,
 * actor and cover manager, plus Unity's Debug drawing methods, and each handler forwards the call
 * to one subsystem under Systems or Core. ApplyAll must run first. It creates the Harmony instance
 * that Attach and TryPatchDraw use, resets the counters and target list, finds each original by
 * reflection (Ai for the controller, AccessTools.Method for the rest) and attaches handlers that
 * Self looks up by name. A lookup that fails or a patch that throws only increments Missing and is
 * logged, so the remaining patches still go in. Originals patched through Attach are collected in
 * _targets and passed to Compatibility.Scan at the end, and UnpatchAll removes everything
 * installed under the Harmony id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Patches
{
    /// <summary>
    /// Every Harmony hook into the game's AI. Each handler is small and hands
    /// off to one subsystem.
    /// </summary>
    public static class AiPatches
    {
        /// <summary>
        /// Created fresh by each ApplyAll call and null until then, which is why UnpatchAll checks
        /// it. Attach and TryPatchDraw use it without a check, so they only work after ApplyAll has
        /// assigned it.
        /// </summary>
        private static Harmony _harmony;
        /// <summary>
        /// Holds originals patched successfully through Attach, in patch order. A method given a
        /// separate Pre and Post call, such as each FindCover variant, appears twice. The Debug
        /// draw overloads are never added. The 80 is only an initial capacity.
        /// </summary>
        private static readonly List<MethodBase> _targets = new List<MethodBase>(80);

        /// <summary>
        /// Counts successful Patch calls, not distinct methods. An Attach with both a prefix and a
        /// postfix counts once, while FindCover's separate Pre and Post calls count twice.
        /// </summary>
        public static int Applied { get; private set; }
        /// <summary>
        /// Counts both lookups that returned null and patch attempts that threw, including the
        /// Debug draw overloads.
        /// </summary>
        public static int Missing { get; private set; }

        /// <summary>
        /// Covers public and private, instance and static members, so private game methods can be
        /// found by name.
        /// </summary>
        private const BindingFlags Any =
            BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Resolves a method on AiActorController. With argument types given, only that exact
        /// overload matches. Without them, it first asks for the parameterless overload and, if
        /// none exists, falls back to a lookup by name alone, which finds a sole overload that
        /// takes parameters. If the name-only lookup matches several overloads, reflection throws
        /// and the catch returns null, which Attach then counts as Missing.
        /// </summary>
        private static MethodInfo Ai(string name, params Type[] args)
        {
            try
            {
                if (args != null && args.Length > 0)
                    return typeof(AiActorController).GetMethod(name, Any, null, args, null);
                return typeof(AiActorController).GetMethod(name, Any, null, Type.EmptyTypes, null)
                       ?? typeof(AiActorController).GetMethod(name, Any);
            }
            catch { return null; }
        }

        /// <summary>
        /// Finds a handler in this class by name, so handlers must stay private and static. A name
        /// string that matches no method here yields null.
        /// </summary>
        private static MethodInfo Self(string name)
        {
            return typeof(AiPatches).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        // ------------------------------------------------------------------

        private static void Post(MethodBase target, string label, string postfix)
        {
            // Postfix only: the handler runs after the original and may rewrite __result.
            Attach(target, label, null, postfix);
        }

        private static void Pre(MethodBase target, string label, string prefix)
        {
            // Prefix only: the handler runs before the original, and a bool-returning prefix that
            // returns false makes Harmony skip the original.
            Attach(target, label, prefix, null);
        }

        private static void Attach(MethodBase target, string label, string prefix, string postfix)
        {
            // A null target means the lookup failed. It is counted and warned about rather than
            // thrown, so ApplyAll carries on with the next patch.
            if (target == null)
            {
                Missing++;
                Log.Warn("Patch target not found: " + label + " - that feature is disabled, the rest of the mod is unaffected.");
                return;
            }
            try
            {
                var pre = prefix == null ? null : new HarmonyMethod(Self(prefix));
                var post = postfix == null ? null : new HarmonyMethod(Self(postfix));
                // Prefix and postfix go in one Patch call, so a target that uses both counts once
                // in Applied.
                _harmony.Patch(target, prefix: pre, postfix: post);
                // Only reached when Patch did not throw, so _targets and Applied reflect installed
                // patches only.
                _targets.Add(target);
                Applied++;
                Log.Debug("Patched " + label);
            }
            catch (Exception e)
            {
                // Patch failures land here, for example a handler signature Harmony cannot bind,
                // and count as Missing just like absent targets.
                Missing++;
                Log.Error("Failed to patch " + label + ": " + e.Message);
            }
        }

        // ------------------------------------------------------------------
        #region Apply

        public static void ApplyAll(string id)
        {
            // Each call builds a new Harmony under the given id and resets the bookkeeping.
            // Patches from an earlier call are not removed here, only by UnpatchAll.
            _harmony = new Harmony(id);
            _targets.Clear();
            Applied = 0; Missing = 0;

            // Tuning.
            Post(Ai("LoadParameters", typeof(int)), "AiActorController.LoadParameters", "Post_LoadParameters");

            // Per-actor tick scheduling.
            Pre(AccessTools.Method(typeof(ActorManager), "UpdateAI"), "ActorManager.UpdateAI", "Pre_UpdateAI");
            Pre(Ai("TickAiCoroutines"), "AiActorController.TickAiCoroutines", "Pre_TickAiCoroutines");

            // Per-frame behaviour adjustments.
            Post(Ai("Update"), "AiActorController.Update", "Post_Update");
            Post(Ai("Velocity"), "AiActorController.Velocity", "Post_Velocity");
            Post(Ai("UpdateSprintFlag"), "AiActorController.UpdateSprintFlag", "Post_UpdateSprintFlag");
            Pre(Ai("PushAntiStuckEvent"), "AiActorController.PushAntiStuckEvent", "Pre_PushAntiStuckEvent");
            Post(Ai("Lean"), "AiActorController.Lean", "Post_Lean");
            Post(Ai("IsHalted"), "AiActorController.IsHalted", "Post_IsHalted");
            Post(Ai("GetSwingMagnitude"), "AiActorController.GetSwingMagnitude", "Post_GetSwingMagnitude");
            Post(Ai("GetAcquireTargetOffsetMultiplier"), "AiActorController.GetAcquireTargetOffsetMultiplier", "Post_GetAcquireTargetOffsetMultiplier");
            Post(Ai("GetWantsToCrouch"), "AiActorController.GetWantsToCrouch", "Post_GetWantsToCrouch");
            Post(Ai("GetWantsToProne"), "AiActorController.GetWantsToProne", "Post_GetWantsToProne");
            Post(Ai("ShouldProneAtTargetRange", typeof(float)), "AiActorController.ShouldProneAtTargetRange", "Post_ShouldProneAtTargetRange");
            Post(Ai("IsStrafingTarget"), "AiActorController.IsStrafingTarget", "Post_IsStrafingTarget");
            Post(Ai("IsMeleeCharging"), "AiActorController.IsMeleeCharging", "Post_IsMeleeCharging");
            Post(Ai("HideBehindCover"), "AiActorController.HideBehindCover", "Post_HideBehindCover");
            Post(Ai("GetWeaponEffectivenessAgainstTarget", typeof(Weapon), typeof(Actor)), "AiActorController.GetWeaponEffectivenessAgainstTarget", "Post_WeaponEffectiveness");
            Post(Ai("ShouldSwitchWeaponForTarget"), "AiActorController.ShouldSwitchWeaponForTarget", "Post_ShouldSwitchWeaponForTarget");
            Pre(Ai("GetLoadout"), "AiActorController.GetLoadout", "Pre_GetLoadout");
            Post(Ai("CanSeeActorFOV", typeof(Actor)), "AiActorController.CanSeeActorFOV", "Post_CanSeeActorFOV");
            Post(Ai("CanSeeActorFog", typeof(Actor), typeof(float)), "AiActorController.CanSeeActorFog", "Post_CanSeeActorFog");
            Post(Ai("IsTakingFire"), "AiActorController.IsTakingFire", "Post_IsTakingFire");

            // Cover searches: remember who is asking while the search runs.
            Pre(Ai("FindCover"), "AiActorController.FindCover:pre", "Pre_FindCover");
            // The same Pre_FindCover handler goes on every cover search variant. The ":pre" suffix
            // keeps these log labels distinct from the matching postfix labels below.
            Pre(Ai("FindCoverAtPoint", typeof(Vector3)), "AiActorController.FindCoverAtPoint:pre", "Pre_FindCover");
            Pre(Ai("FindCoverAwayFrom", typeof(Vector3)), "AiActorController.FindCoverAwayFrom:pre", "Pre_FindCover");
            Pre(Ai("FindCoverTowards", typeof(Vector3)), "AiActorController.FindCoverTowards:pre", "Pre_FindCover");
            // Attaching the postfixes in separate calls means each FindCover variant is patched
            // twice and appears twice in _targets. Each postfix calls ClearRequester, pairing with
            // the SetRequester call its prefix made.
            Post(Ai("FindCover"), "AiActorController.FindCover", "Post_FindCover");
            Post(Ai("FindCoverAtPoint", typeof(Vector3)), "AiActorController.FindCoverAtPoint", "Post_FindCover");
            Post(Ai("FindCoverAwayFrom", typeof(Vector3)), "AiActorController.FindCoverAwayFrom", "Post_FindCover");
            Post(Ai("FindCoverTowards", typeof(Vector3)), "AiActorController.FindCoverTowards", "Post_FindCover");

            // Vehicles and boats.
            Post(Ai("GenerateCarInput"), "AiActorController.GenerateCarInput", "Post_GenerateCarInput");
            // Car and boat inputs are Vector2, while helicopter and airplane inputs are Vector4,
            // matching the __result types of their handlers below.
            Post(Ai("GenerateBoatInput"), "AiActorController.GenerateBoatInput", "Post_GenerateBoatInput");
            Post(Ai("GenerateHelicopterInput"), "AiActorController.GenerateHelicopterInput", "Post_GenerateHelicopterInput");
            Post(Ai("GenerateAirplaneInput"), "AiActorController.GenerateAirplaneInput", "Post_GenerateAirplaneInput");

            // Aircraft.
            Post(Ai("IsReadyToPickUpPassengers"), "AiActorController.IsReadyToPickUpPassengers", "Post_IsReadyToPickUpPassengers");

            // Team direction.
            Attach(Ai("SquadFacingBias"), "AiActorController.SquadFacingBias", "Pre_SquadFacingBias", "Post_SquadFacingBias");

            // Suppressive fire decisions.
            Attach(Ai("SpamFire"), "AiActorController.SpamFire", "Pre_SpamFire", "Post_SpamFire");

            // Awareness: detection speed, target scoring, prediction.
            Pre(Ai("OnSeesEnemy", typeof(bool), typeof(float)), "AiActorController.OnSeesEnemy", "Pre_OnSeesEnemy");
            // KeepTarget, SetTarget, OnlyAllowPreferredOrHighPriorityTargets and
            // ExtrapolateLastSeenTargetPosition all route to PerceptionSystem. SetTarget's postfix
            // changes no result and only reports the new target.
            Post(Ai("KeepTarget"), "AiActorController.KeepTarget", "Post_KeepTarget");
            Post(Ai("SetTarget", typeof(Actor)), "AiActorController.SetTarget", "Post_SetTarget");
            Post(Ai("OnlyAllowPreferredOrHighPriorityTargets"), "AiActorController.OnlyAllowPreferredOrHighPriorityTargets", "Post_OnlyAllowPreferred");
            Post(Ai("ExtrapolateLastSeenTargetPosition", typeof(float)), "AiActorController.ExtrapolateLastSeenTargetPosition", "Post_Extrapolate");

            // Grenade evasion.
            Pre(AccessTools.Method(typeof(ActorManager), "MakeActorsFleeFrom"), "ActorManager.MakeActorsFleeFrom", "Pre_MakeActorsFleeFrom");

            // Smoke target filtering.
            Post(AccessTools.Method(typeof(ActorManager), "GetSmokeTargetInRange"), "ActorManager.GetSmokeTargetInRange", "Post_GetSmokeTargetInRange");

            // Seat choice when boarding a vehicle.
            Post(AccessTools.Method(typeof(Vehicle), "GetEmptySeat", new[] { typeof(bool) }), "Vehicle.GetEmptySeat", "Post_GetEmptySeat");

            // Deaths of vehicles and actors.
            Post(AccessTools.Method(typeof(Vehicle), "Die", new[] { typeof(DamageInfo) }), "Vehicle.Die", "Post_VehicleDie");
            // The two-parameter Actor.Die overload is requested explicitly, so a different
            // signature yields null and is counted as Missing.
            Post(AccessTools.Method(typeof(Actor), "Die", new[] { typeof(DamageInfo), typeof(bool) }), "Actor.Die", "Post_ActorDie");

            // Cover selection.
            Post(AccessTools.Method(typeof(CoverManager), "GetCoverPositionAgainstTarget"), "CoverManager.GetCoverPositionAgainstTarget", "Post_CoverAgainstTarget");
            // Both CoverManager postfixes receive the chosen CoverPoint by ref and may swap it.
            // ClosestVacant and its away-from variant are hooked as prefixes instead, which can
            // replace the search entirely.
            Post(AccessTools.Method(typeof(CoverManager), "GetCoverPositionAgainstDirection"), "CoverManager.GetCoverPositionAgainstDirection", "Post_CoverAgainstDirection");
            Pre(AccessTools.Method(typeof(CoverManager), "ClosestVacant"), "CoverManager.ClosestVacant", "Pre_ClosestVacant");
            Pre(AccessTools.Method(typeof(CoverManager), "ClosestVacantCoveringAwayFrom"), "CoverManager.ClosestVacantCoveringAwayFrom", "Pre_ClosestVacantAwayFrom");
            Post(Ai("EnterCover", typeof(CoverPoint)), "AiActorController.EnterCover", "Post_EnterCover");
            Post(Ai("LeaveCover"), "AiActorController.LeaveCover", "Post_LeaveCover");

            // Incoming damage.
            Post(Ai("ReceivedDamage", typeof(bool), typeof(float), typeof(float), typeof(Vector3), typeof(Vector3), typeof(Vector3)), "AiActorController.ReceivedDamage", "Post_ReceivedDamage");

            // Reloading, firing and route choice.
            Post(Ai("Reload"), "AiActorController.Reload", "Post_Reload");
            Post(Ai("WantsToFire"), "AiActorController.WantsToFire", "Post_WantsToFire");
            Post(Ai("ShouldUseAlternativePath"), "AiActorController.ShouldUseAlternativePath", "Post_ShouldUseAlternativePath");

            // Path node guard.
            Pre(Ai("FindNextNoneLinkNode"), "AiActorController.FindNextNoneLinkNode", "Pre_FindNextNoneLinkNode");

            // Lifecycle: brains and personalities.
            Post(Ai("SpawnAt", typeof(Vector3), typeof(Quaternion)), "AiActorController.SpawnAt", "Post_SpawnAt");
            Post(Ai("StartSeated", typeof(Seat)), "AiActorController.StartSeated", "Post_StartSeated");

            // Debug draw suppression is patched after the AI hooks and uses the same counters, so
            // the summary below includes it.
            PatchDebugDraw();

            Log.Info("Harmony patches: " + Applied + " applied, " + Missing + " unavailable.");
            // Runs after every patch so the scan sees the full _targets list. A scan failure is
            // only logged at debug level and undoes no patch.
            try { Compatibility.Scan(id, _targets); } catch (Exception e) { Log.Debug("Compatibility scan failed: " + e.Message); }
        }

        /// <summary>
        /// Patches four Debug.DrawLine and DrawRay overloads, with and without a duration argument,
        /// all with the same prefix.
        /// </summary>
        private static void PatchDebugDraw()
        {
            TryPatchDraw("DrawLine", new[] { typeof(Vector3), typeof(Vector3), typeof(Color) });
            TryPatchDraw("DrawLine", new[] { typeof(Vector3), typeof(Vector3), typeof(Color), typeof(float) });
            TryPatchDraw("DrawRay", new[] { typeof(Vector3), typeof(Vector3), typeof(Color) });
            TryPatchDraw("DrawRay", new[] { typeof(Vector3), typeof(Vector3), typeof(Color), typeof(float) });
        }

        /// <summary>
        /// Looks up one public static overload on UnityEngine.Debug by exact argument types. Unlike
        /// Attach, a missing overload is counted without a warning, and a successful patch is not
        /// added to _targets.
        /// </summary>
        private static void TryPatchDraw(string name, Type[] args)
        {
            try
            {
                var m = typeof(Debug).GetMethod(name, BindingFlags.Public | BindingFlags.Static, null, args, null);
                if (m == null) { Missing++; return; }
                _harmony.Patch(m, prefix: new HarmonyMethod(Self("Pre_SuppressDebugDraw")));
                Applied++;
            }
            catch (Exception e)
            {
                Missing++;
                Log.Debug("Debug." + name + " suppression unavailable: " + e.Message);
            }
        }

        #endregion

        #region Revert

        /// <summary>
        /// Removes every patch made under this Harmony id. Applied, Missing and _targets keep their
        /// values until the next ApplyAll resets them.
        /// </summary>
        public static void UnpatchAll()
        {
            // The null check covers a call made before ApplyAll. Any exception is swallowed after
            // a debug log.
            try { if (_harmony != null) _harmony.UnpatchSelf(); } catch (Exception e) { Log.Debug("Unpatch threw: " + e.Message); }
        }

        #endregion

        // ------------------------------------------------------------------
        // Postfixes and prefixes. Each one hands off to a subsystem and can
        // never let an exception through to the game.

        private static void Post_LoadParameters()
        {
            // Unlike most handlers, a failure here is logged at error level rather than dropped.
            try { Systems.ParamsSystem.OnParametersLoaded(); } catch (Exception e) { Log.Error("LoadParameters hook: " + e.Message); }
        }

        /// <summary>
        /// TickSystem.Replace's return value decides whether the game's own UpdateAI runs
        /// afterwards, and false skips it. On exception true is returned, so the game falls back to
        /// its own update.
        /// </summary>
        private static bool Pre_UpdateAI(ActorManager __instance)
        {
            try { return Systems.TickSystem.Replace(__instance); } catch { return true; }
        }

        /// <summary>
        /// Same pattern as Pre_UpdateAI: BugfixSystem decides whether the original coroutine tick
        /// runs, and an exception lets it run.
        /// </summary>
        private static bool Pre_TickAiCoroutines(AiActorController __instance)
        {
            try { return Systems.BugfixSystem.ReplaceTick(__instance); } catch { return true; }
        }

        /// <summary>
        /// Runs after the game's Update for this controller, so the brain tick sees the state the
        /// original just produced.
        /// </summary>
        private static void Post_Update(AiActorController __instance)
        {
            try { Core.BrainRunner.TickActor(__instance); } catch (Exception e) { Log.Debug("Brain tick: " + e.Message); }
        }

        /// <summary>
        /// Harmony binds __instance to the patched controller and __result to the original's return
        /// value. Taking __result by ref lets the subsystem overwrite what the game receives. Here
        /// and below, empty catches drop errors silently and leave __result with whatever value it
        /// held when the exception occurred.
        /// </summary>
        private static void Post_Velocity(AiActorController __instance, ref Vector3 __result)
        {
            try { Systems.MovementSystem.Steer(__instance, ref __result); } catch { }
        }

        private static void Post_UpdateSprintFlag(AiActorController __instance, ref bool __result)
        {
            try { Systems.CombatSystem.AdjustSprint(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// The triple-underscore parameter is Harmony's access to the controller's private
        /// recentAntiStuckEvents field. Because it is passed by ref, VehicleSystem can change the
        /// counter directly, and its return value decides whether the original push runs.
        /// </summary>
        private static bool Pre_PushAntiStuckEvent(AiActorController __instance, ref int ___recentAntiStuckEvents)
        {
            try { return Systems.VehicleSystem.ReplaceAntiStuckBudget(__instance, ref ___recentAntiStuckEvents); } catch { return true; }
        }

        private static void Post_Lean(AiActorController __instance, ref float __result)
        {
            try { Systems.CombatSystem.AdjustLean(__instance, ref __result); } catch { }
        }

        private static void Post_IsHalted(AiActorController __instance, ref bool __result)
        {
            try { Systems.CombatSystem.AdjustHalt(__instance, ref __result); } catch { }
        }

        private static void Post_GetSwingMagnitude(AiActorController __instance, ref float __result)
        {
            try { Systems.CombatSystem.AdjustSwing(__instance, ref __result); } catch { }
        }

        private static void Post_GetAcquireTargetOffsetMultiplier(AiActorController __instance, ref float __result)
        {
            try { Systems.CombatSystem.AdjustAcquireOffset(__instance, ref __result); } catch { }
        }

        private static void Post_GetWantsToCrouch(AiActorController __instance, ref bool __result)
        {
            try { Systems.CombatSystem.AdjustCrouch(__instance, ref __result); } catch { }
        }

        private static void Post_GetWantsToProne(AiActorController __instance, ref bool __result)
        {
            try { Systems.CombatSystem.AdjustProne(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// Harmony matches ordinary parameters by name, so distance must keep the original method's
        /// parameter name.
        /// </summary>
        private static void Post_ShouldProneAtTargetRange(AiActorController __instance, float distance, ref bool __result)
        {
            try { Systems.CombatSystem.AdjustProneRange(__instance, distance, ref __result); } catch { }
        }

        private static void Post_IsStrafingTarget(AiActorController __instance, ref bool __result)
        {
            try { Systems.CombatSystem.AdjustStrafing(__instance, ref __result); } catch { }
        }

        private static void Post_IsMeleeCharging(AiActorController __instance, ref bool __result)
        {
            try { Systems.CombatSystem.AdjustMeleeCharging(__instance, ref __result); } catch { }
        }

        private static void Post_HideBehindCover(AiActorController __instance, ref bool __result)
        {
            try { Systems.WeaponSystem.AdjustHideForReload(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// EvaluatedWeaponEffectiveness is the original's nested result type and is replaced by
        /// ref. The weapon and targetActor arguments are bound by name from the original call.
        /// </summary>
        private static void Post_WeaponEffectiveness(AiActorController __instance, Weapon weapon, Actor targetActor, ref AiActorController.EvaluatedWeaponEffectiveness __result)
        {
            try { Systems.WeaponSystem.Adjust(__instance, weapon, targetActor, ref __result); } catch { }
        }

        private static void Post_ShouldSwitchWeaponForTarget(AiActorController __instance, ref bool __result)
        {
            try { Systems.WeaponSystem.AdjustSwitchDecision(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// A void prefix never skips the original, so GetLoadout always runs after the loadout
        /// preference is applied.
        /// </summary>
        private static void Pre_GetLoadout(AiActorController __instance)
        {
            try { Systems.BehaviourSystem.ApplyLoadoutPreference(__instance); } catch { }
        }

        private static void Post_CanSeeActorFOV(AiActorController __instance, Actor target, ref bool __result)
        {
            try { Systems.BehaviourSystem.AdjustFov(__instance, target, ref __result); } catch { }
        }

        private static void Post_CanSeeActorFog(AiActorController __instance, Actor target, float modifiedDistance, ref bool __result)
        {
            try { Systems.BehaviourSystem.AdjustFog(__instance, target, modifiedDistance, ref __result); } catch { }
        }

        private static void Post_IsTakingFire(AiActorController __instance, ref bool __result)
        {
            try { Systems.BehaviourSystem.AdjustTakingFire(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// Always returns true, so the cover search always runs. SetRequester sits in its own try,
        /// so a failure there cannot block the search.
        /// </summary>
        private static bool Pre_FindCover(AiActorController __instance)
        {
            try { Systems.CoverQualitySystem.SetRequester(__instance); } catch { }
            return true;
        }

        /// <summary>
        /// The requester is cleared in its own try before AdjustCoverSeek, so a failure in one step
        /// does not stop the other.
        /// </summary>
        private static void Post_FindCover(AiActorController __instance, ref bool __result)
        {
            try { Systems.CoverQualitySystem.ClearRequester(); } catch { }
            try { Systems.BehaviourSystem.AdjustCoverSeek(__instance, ref __result); } catch { }
        }

        private static void Post_GenerateCarInput(AiActorController __instance, ref Vector2 __result)
        {
            try { Systems.VehicleSystem.AdjustCarInput(__instance, ref __result); } catch { }
        }

        private static void Post_GenerateBoatInput(AiActorController __instance, ref Vector2 __result)
        {
            try { Systems.VehicleSystem.AdjustBoatInput(__instance, ref __result); } catch { }
        }

        private static void Post_GenerateHelicopterInput(AiActorController __instance, ref Vector4 __result)
        {
            try { Systems.AircraftSystem.AdjustHelicopterInput(__instance, ref __result); } catch { }
        }

        private static void Post_GenerateAirplaneInput(AiActorController __instance, ref Vector4 __result)
        {
            try { Systems.AircraftSystem.AdjustAirplaneInput(__instance, ref __result); } catch { }
        }

        private static void Post_IsReadyToPickUpPassengers(AiActorController __instance, ref bool __result)
        {
            try { Systems.EmplacementSystem.AdjustPickupReadiness(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// The three steps share one try: if Respawn throws, skill and melee range are not applied
        /// for this spawn.
        /// </summary>
        private static void Post_SpawnAt(AiActorController __instance)
        {
            try
            {
                Core.Brains.Respawn(__instance);
                Systems.SkillSystem.Apply(__instance);
                Systems.CombatSystem.ApplyMeleeRange(__instance);
            }
            catch { }
        }

        private static void Post_StartSeated(AiActorController __instance)
        {
            try { Systems.AircraftSystem.ApplyFlightHeight(__instance); } catch { }
        }

        /// <summary>
        /// The original is static, so there is no __instance. Arguments are bound by name and
        /// forwarded unchanged, and GrenadeEvasionSystem's return value decides whether the game's
        /// own flee logic runs.
        /// </summary>
        private static bool Pre_MakeActorsFleeFrom(Vector3 position, float range, float diveTime, float diveRange, bool requirePointInFov)
        {
            try { return Systems.GrenadeEvasionSystem.Replace(position, range, diveTime, diveRange, requirePointInFov); } catch { return true; }
        }

        /// <summary>
        /// Also a static original. FilterSmokeTarget receives the team and both positions and may
        /// rewrite the bool result.
        /// </summary>
        private static void Post_GetSmokeTargetInRange(int team, Vector3 position, Vector3 targetPosition, ref bool __result)
        {
            try { Systems.SmokeSystem.FilterSmokeTarget(team, position, targetPosition, ref __result); } catch { }
        }

        /// <summary>
        /// If ReplaceClosestVacant returns false, the original is skipped and the CoverPoint it
        /// stored in __result is what the caller gets. An exception returns true, so the game's own
        /// search runs.
        /// </summary>
        private static bool Pre_ClosestVacant(Vector3 point, ref CoverPoint __result)
        {
            try { return Systems.CoverQualitySystem.ReplaceClosestVacant(point, ref __result); } catch { return true; }
        }

        private static bool Pre_ClosestVacantAwayFrom(Vector3 point, ref CoverPoint __result)
        {
            try { return Systems.CoverQualitySystem.ReplaceClosestVacantAwayFrom(point, ref __result); } catch { return true; }
        }

        private static void Post_CoverAgainstTarget(Vector3 point, Vector3 target, ref CoverPoint __result)
        {
            try { Systems.CoverQualitySystem.ImproveAgainstTarget(point, target, ref __result); } catch { }
        }

        private static void Post_CoverAgainstDirection(Vector3 point, Vector3 direction, ref CoverPoint __result)
        {
            try { Systems.CoverQualitySystem.ImproveAgainstDirection(point, direction, ref __result); } catch { }
        }

        /// <summary>
        /// __result is taken by value here, so OnEnterCover can read whether entering cover
        /// succeeded but cannot change it.
        /// </summary>
        private static void Post_EnterCover(AiActorController __instance, CoverPoint coverPoint, bool __result)
        {
            try { Systems.CoverCraftSystem.OnEnterCover(__instance, coverPoint, __result); } catch { }
        }

        private static void Post_LeaveCover(AiActorController __instance)
        {
            try { Systems.CoverCraftSystem.OnLeaveCover(__instance); } catch { }
        }

        /// <summary>
        /// Only four of the original's six parameters are requested, because Harmony lets a handler
        /// omit arguments it does not need.
        /// </summary>
        private static void Post_ReceivedDamage(AiActorController __instance, bool friendlyFire, float damage, Vector3 point, Vector3 direction)
        {
            try { Systems.ImpactSystem.OnDamage(__instance, friendlyFire, damage, point, direction); } catch { }
        }

        private static void Post_Reload(AiActorController __instance, ref bool __result)
        {
            try { Systems.ReloadSystem.AdjustReload(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// MuzzleSystem adjusts the decision first, so NoteFired sees the final value. The firing
        /// note is recorded only when the result is true.
        /// </summary>
        private static void Post_WantsToFire(AiActorController __instance, ref bool __result)
        {
            try { Systems.MuzzleSystem.AdjustWantsToFire(__instance, ref __result); } catch { }
            // This call sits in a separate try, so a failing adjustment above does not stop it.
            try { if (__result) Systems.WeaponSystem.NoteFired(Brains.Get(__instance), __instance.actor.activeWeapon); } catch { }
        }

        private static void Post_ShouldUseAlternativePath(AiActorController __instance, ref bool __result)
        {
            try { Systems.RouteSystem.AdjustAlternativeRoute(__instance, ref __result); } catch { }
        }

        private static void Post_GetEmptySeat(Vehicle __instance, bool allowDriverSeat, ref Seat __result)
        {
            try { Systems.VehicleCrewSystem.ChooseBetterSeat(__instance, allowDriverSeat, ref __result); } catch { }
        }

        private static void Post_VehicleDie(Vehicle __instance, DamageInfo info)
        {
            try { Systems.LegacySystem.OnVehicleDestroyed(__instance, info); } catch { }
        }

        private static void Post_ActorDie(Actor __instance, DamageInfo info, bool isSilentKill)
        {
            try { Systems.AwarenessSystem.OnActorDied(__instance, info, isSilentKill); } catch { }
        }

        /// <summary>
        /// Guard prefix: when GuardNextNoneLinkNode returns false, the value it put in __result is
        /// returned and the original is skipped.
        /// </summary>
        private static bool Pre_FindNextNoneLinkNode(AiActorController __instance, ref Vector3 __result)
        {
            try { return Systems.BugfixSystem.GuardNextNoneLinkNode(__instance, ref __result); } catch { return true; }
        }
        /// <summary>
        /// SquadFacingBias gets this guard prefix and a postfix in one Attach call. Harmony still
        /// runs postfixes when a prefix skips the original, so AdjustFacingBias also sees a result
        /// supplied by the guard.
        /// </summary>
        private static bool Pre_SquadFacingBias(AiActorController __instance, ref Vector3 __result)
        {
            try { return Systems.SquadSystem.GuardFacingBias(__instance, ref __result); } catch { return true; }
        }

        private static void Post_SquadFacingBias(AiActorController __instance, ref Vector3 __result)
        {
            try { Systems.SquadSystem.AdjustFacingBias(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// Same prefix and postfix pairing as SquadFacingBias, applied to the suppressive fire
        /// decision.
        /// </summary>
        private static bool Pre_SpamFire(AiActorController __instance, ref bool __result)
        {
            try { return Systems.SuppressionSystem.GuardSpamFire(__instance, ref __result); } catch { return true; }
        }

        private static void Post_SpamFire(AiActorController __instance, ref bool __result)
        {
            try { Systems.SuppressionSystem.AdjustSpamFire(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// Changing the ref argument before the original runs changes the detection speed the game
        /// itself uses.
        /// </summary>
        private static void Pre_OnSeesEnemy(AiActorController __instance, ref float detectionSpeedMultiplier)
        {
            try { Systems.PerceptionSystem.AdjustDetectionSpeed(__instance, ref detectionSpeedMultiplier); } catch { }
        }

        private static void Post_KeepTarget(AiActorController __instance, ref bool __result)
        {
            try { Systems.PerceptionSystem.AdjustKeepTarget(__instance, ref __result); } catch { }
        }

        private static void Post_SetTarget(AiActorController __instance, Actor target)
        {
            try { Systems.PerceptionSystem.OnTargetSet(__instance, target); } catch { }
        }

        private static void Post_OnlyAllowPreferred(AiActorController __instance, ref bool __result)
        {
            try { Systems.PerceptionSystem.AdjustTargetFiltering(__instance, ref __result); } catch { }
        }

        /// <summary>
        /// The three triple-underscore parameters are read-only copies of the controller's private
        /// last-seen position, velocity and timestamp fields. They are passed to PerceptionSystem
        /// along with the original's extrapolationTime and the result it may rewrite.
        /// </summary>
        private static void Post_Extrapolate(AiActorController __instance, float extrapolationTime, Vector3 ___lastSeenTargetPosition, Vector3 ___lastSeenTargetVelocity, float ___lastSeenTargetTimestamp, ref Vector3 __result)
        {
            try { Systems.PerceptionSystem.AdjustPrediction(__instance, extrapolationTime, ___lastSeenTargetPosition, ___lastSeenTargetVelocity, ___lastSeenTargetTimestamp, ref __result); } catch { }
        }

        /// <summary>
        /// Prefix shared by all four Debug draw overloads: returning false skips the draw, and an
        /// exception returns true so the draw goes ahead.
        /// </summary>
        private static bool Pre_SuppressDebugDraw()
        {
            try { return Systems.BugfixSystem.SuppressDebugDraw(); } catch { return true; }
        }
    }
}
