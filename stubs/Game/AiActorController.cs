// Stand-in for the game's AI soldier controller (AiActorController). A plain stand-in: queries answer
// from fields the host or a test sets, commands record what they were told (destination, last order),
// and the methods the plug-in patches carry NoInlining and the parameter names Harmony binds.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AiActorController : ActorController
{
    public enum EvaluatedWeaponEffectiveness { No, TeammateDanger, StandardPenalty, PreferredPenalty, Standard, Preferred }
    public enum SkillLevel { Beginner, Normal, Veteran, Elite }

    public struct AiParameters
    {
        public float REACTION_TIME, TAKING_FIRE_REACTION_TIME, VISIBILITY_MULTIPLIER, ALERT_SQUAD_TIME,
            FOCUS_DISTANCE_GAIN_INFANTRY, FOCUS_DISTANCE_GAIN_VEHICLES, FOCUS_DISTANCE_GAIN_HUGE_VEHICLES,
            AIM_BASE_SWAY, AIM_SWING_PARACHUTING, LEAD_SWAY_MAGNITUDE, LEAD_NOISE_MAGNITUDE,
            ACQUIRE_TARGET_OFFSET_PER_METER, ACQUIRE_TARGET_DEPTH_EXTRA_OFFSET_PER_METER,
            ACQUIRE_TARGET_DURATION_BASE, ACQUIRE_TARGET_DURATION_PER_METER, RECOIL_MULTIPLIER,
            AI_FIRE_RECTANGLE_BOUND, HALT_LONG_RANGE_ENGAGEMENT_RANGE, MISSILE_LAUNCH_COUNTERMEASURE_TIME_MIN,
            MISSILE_LAUNCH_COUNTERMEASURE_TIME_MAX, LEAVE_BURNING_VEHICLE_TIME_MULTIPLIER;
    }

    public class Modifier { public float maxDetectionDistance = 500f, meleeChargeRange = 10f; }

    static AiParameters Stock()
    {
        return new AiParameters
        {
            REACTION_TIME = 0.6f, TAKING_FIRE_REACTION_TIME = 0.3f, VISIBILITY_MULTIPLIER = 1f, ALERT_SQUAD_TIME = 2f,
            FOCUS_DISTANCE_GAIN_INFANTRY = 20f, FOCUS_DISTANCE_GAIN_VEHICLES = 40f, FOCUS_DISTANCE_GAIN_HUGE_VEHICLES = 80f,
            AIM_BASE_SWAY = 0.02f, AIM_SWING_PARACHUTING = 0.05f, LEAD_SWAY_MAGNITUDE = 0.2f, LEAD_NOISE_MAGNITUDE = 0.5f,
            ACQUIRE_TARGET_OFFSET_PER_METER = 0.05f, ACQUIRE_TARGET_DEPTH_EXTRA_OFFSET_PER_METER = 0.1f,
            ACQUIRE_TARGET_DURATION_BASE = 0.5f, ACQUIRE_TARGET_DURATION_PER_METER = 0.01f, RECOIL_MULTIPLIER = 1f,
            AI_FIRE_RECTANGLE_BOUND = 1.5f, HALT_LONG_RANGE_ENGAGEMENT_RANGE = 100f,
            MISSILE_LAUNCH_COUNTERMEASURE_TIME_MIN = 0.5f, MISSILE_LAUNCH_COUNTERMEASURE_TIME_MAX = 2f,
            LEAVE_BURNING_VEHICLE_TIME_MULTIPLIER = 1f,
        };
    }

    public static AiParameters PARAMETERS = Stock();

    public Squad squad;
    public SkillLevel skill = SkillLevel.Normal;
    public Actor target;
    public bool targetSpotted = true;
    public Vector3 takingFireDirection;
    public float targetFlightHeight;
    public List<Vector3> vectorPath = new List<Vector3>();
    public Modifier modifier = new Modifier();
    public WeaponManager.LoadoutPickStrategy loadoutStrategy = new WeaponManager.LoadoutPickStrategy();
    public bool isDefaultMovementOverridden, hasLandedUNSAFE, hasParachuteLandPosition;
    public Vector3 parachuteLandPosition;

    // State the queries answer from.
    public Vector3 velocity, destination, fleeFrom, diveFrom;
    public string lastOrder;
    public CoverPoint cover;
    public bool inCover, inTemporaryCover, takingFire, alert, scriptedPath, onPlayerSquad, traversingLink;
    public bool canPlayEmote = true, halted, wantsToCrouch, wantsToProne, proneAtRange, strafing, meleeCharging,
        hideBehindCover, switchWeapon, fovSees, fogSees = true, readyToPickUp, spamFire, keepTarget = true,
        onlyPreferred, reload, wantsToFire, alternativePath;
    public float lean, swingMagnitude = 1f, acquireOffsetMultiplier = 1f, lastFiredTime = -100f;
    public Vector2 carInput, boatInput;
    public Vector4 helicopterInput, airplaneInput;
    public Vector3 squadFacingBias, nextNoneLinkNode;
    public Vehicle targetVehicle;
    public Transform overrideLookTarget;
    public float lastDetectionSpeedMultiplier;
    public int routineSteps;

    // Private state the plug-in reads or injects by name.
    int recentAntiStuckEvents;
    Vector3 lastSeenTargetPosition, lastSeenTargetVelocity;
    float lastSeenTargetTimestamp;
    IEnumerator[] aiRoutines;
    bool calculatingPath, hasPath;

    public AiActorController()
    {
        // All seven routines are the same endless counter, so TickAiCoroutines only adds 7 to
        // routineSteps per call; no targeting, movement or weapon logic runs in them.
        aiRoutines = new IEnumerator[] { AiBlocked(), AiVehicle(), AiOrders(), AiTarget(), AiWeapon(), AiTrack(), AiScan() };
    }

    public bool isSquadLeader { get { return squad != null && squad.members.Count > 0 && squad.members[0] == this; } }

    IEnumerator Routine() { while (true) { routineSteps++; yield return null; } }
    IEnumerator AiBlocked() { return Routine(); }
    IEnumerator AiVehicle() { return Routine(); }
    IEnumerator AiOrders() { return Routine(); }
    IEnumerator AiTarget() { return Routine(); }
    IEnumerator AiWeapon() { return Routine(); }
    IEnumerator AiTrack() { return Routine(); }
    IEnumerator AiScan() { return Routine(); }

    // ---- Queries ----
    public Actor GetTarget() { return target; }
    public bool HasSpottedTarget() { return target != null && targetSpotted; }
    public bool HasPath() { return hasPath; }
    public bool CanCalculateNewPath() { return !calculatingPath; }
    public bool IsMoving() { return Velocity().sqrMagnitude > 0.01f; }
    public Vector3 PathEndPoint() { return destination; }
    public bool CurrentWaypoint(ref Vector3 waypoint)
    {
        if (!hasPath) return false;
        waypoint = vectorPath.Count > 0 ? vectorPath[0] : destination;
        return true;
    }
    public Vector3 FacingDirection() { return actor != null ? actor.transform.forward : Vector3.forward; }
    public bool HasCover() { return cover != null; }
    public bool IsInCover() { return inCover; }
    public bool IsInTemporaryCover() { return inTemporaryCover; }
    public bool IsAlert() { return alert; }
    public bool IsFollowingScriptedPath() { return scriptedPath; }
    public bool IsOnPlayerSquad() { return onPlayerSquad; }
    public bool IsTraversingPathfindingLink() { return traversingLink; }
    public bool IsEnteringVehicle() { return targetVehicle != null && actor != null && !actor.IsSeated(); }
    public bool HasTargetVehicle() { return targetVehicle != null; }
    public bool CanPlayEmoteAnimation() { return canPlayEmote; }
    public bool RecentlyFired(float time) { return Time.time - lastFiredTime < time; }
    public bool HasEffectiveWeaponAgainst(Actor target)
    {
        if (actor == null || target == null) return false;
        foreach (Weapon w in actor.weapons)
            if (w != null && w.EffectivenessAgainst(target.GetTargetType()) != Weapon.Effectiveness.No) return true;
        return false;
    }

    // ---- Commands ----
    public void Goto(Vector3 position, bool autoLeaveVehicle)
    {
        // Goto sets a one-point path to the destination at once, with no pathfinding and no wait;
        // autoLeaveVehicle is ignored.
        destination = position; hasPath = true; lastOrder = "Goto";
        vectorPath.Clear(); vectorPath.Add(position);
    }
    public void FleeFrom(Vector3 point) { fleeFrom = point; lastOrder = "FleeFrom"; }
    public void FleeAndDiveFrom(Vector3 point, float diveTime, float diveRange) { diveFrom = point; lastOrder = "FleeAndDiveFrom"; }
    public void LeaveVehicle(bool forceStopVehicle) { lastOrder = "LeaveVehicle"; }
    public void GotoAndEnterVehicle(Vehicle vehicle, bool autoLeaveVehicle) { targetVehicle = vehicle; lastOrder = "GotoAndEnterVehicle"; }
    public void CreateRougeSquad() { lastOrder = "CreateRougeSquad"; }
    public void SetAlert() { alert = true; }
    public void SetOverrideLookTarget(Transform target) { overrideLookTarget = target; }
    public void CancelOverrideLookTarget() { overrideLookTarget = null; }

    // ---- Methods the plug-in patches ----
    [MethodImpl(MethodImplOptions.NoInlining)] public static void LoadParameters(int parameterSet) { PARAMETERS = Stock(); }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void TickAiCoroutines()
    {
        foreach (IEnumerator r in aiRoutines) if (r != null) r.MoveNext();
    }
    /// <summary>
    /// Update is empty in this stub, so the soldier doesn't aim, fire or steer by itself; the host
    /// moves it by Velocity instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] public void Update() { }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Vector3 Velocity()
    {
        // Any non-zero velocity field wins. Otherwise the result is a flat straight line toward
        // destination at 3 units per second, and zero within 1 unit. For example, at z = -80 with
        // destination at the origin, it returns (0, 0, 3).
        if (velocity != Vector3.zero || !hasPath || actor == null) return velocity;
        Vector3 to = destination - actor.Position();
        to.y = 0f;
        return to.magnitude < 1f ? Vector3.zero : to.normalized * 3f;
    }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool UpdateSprintFlag() { return sprinting; }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PushAntiStuckEvent() { recentAntiStuckEvents++; Invoke("PopAntiStuckEvent", 30f); }
    void PopAntiStuckEvent() { if (recentAntiStuckEvents > 0) recentAntiStuckEvents--; }
    [MethodImpl(MethodImplOptions.NoInlining)] public float Lean() { return lean; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool IsHalted() { return halted; }
    [MethodImpl(MethodImplOptions.NoInlining)] public float GetSwingMagnitude() { return swingMagnitude; }
    [MethodImpl(MethodImplOptions.NoInlining)] public float GetAcquireTargetOffsetMultiplier() { return acquireOffsetMultiplier; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool GetWantsToCrouch() { return wantsToCrouch; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool GetWantsToProne() { return wantsToProne; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool ShouldProneAtTargetRange(float distance) { return proneAtRange; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool IsStrafingTarget() { return strafing; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool IsMeleeCharging() { return meleeCharging; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool HideBehindCover() { return hideBehindCover; }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public EvaluatedWeaponEffectiveness GetWeaponEffectivenessAgainstTarget(Weapon weapon, Actor targetActor)
    {
        if (weapon == null || targetActor == null) return EvaluatedWeaponEffectiveness.No;
        switch (weapon.EffectivenessAgainst(targetActor.GetTargetType()))
        {
            case Weapon.Effectiveness.Preferred: return EvaluatedWeaponEffectiveness.Preferred;
            case Weapon.Effectiveness.Yes: return EvaluatedWeaponEffectiveness.Standard;
            default: return EvaluatedWeaponEffectiveness.No;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool ShouldSwitchWeaponForTarget() { return switchWeapon; }
    /// <summary>
    /// GetLoadout does nothing in this stub.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] public void GetLoadout() { }
    /// <summary>
    /// Both sight checks ignore the target and the distance and answer only from the fovSees and
    /// fogSees flags.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] public bool CanSeeActorFOV(Actor target) { return fovSees; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool CanSeeActorFog(Actor target, float modifiedDistance) { return fogSees; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool IsTakingFire() { return takingFire; }
    /// <summary>
    /// The four cover searches always return false here, whatever cover points exist, so cover is
    /// taken only through EnterCover.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] public bool FindCover() { return false; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool FindCoverAtPoint(Vector3 point) { return false; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool FindCoverAwayFrom(Vector3 direction) { return false; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool FindCoverTowards(Vector3 direction) { return false; }
    [MethodImpl(MethodImplOptions.NoInlining)] public Vector2 GenerateCarInput() { return carInput; }
    [MethodImpl(MethodImplOptions.NoInlining)] public Vector2 GenerateBoatInput() { return boatInput; }
    [MethodImpl(MethodImplOptions.NoInlining)] public Vector4 GenerateHelicopterInput() { return helicopterInput; }
    [MethodImpl(MethodImplOptions.NoInlining)] public Vector4 GenerateAirplaneInput() { return airplaneInput; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool IsReadyToPickUpPassengers() { return readyToPickUp; }
    [MethodImpl(MethodImplOptions.NoInlining)] public Vector3 SquadFacingBias() { return squadFacingBias; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool SpamFire() { return spamFire; }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnSeesEnemy(bool isTarget, float detectionSpeedMultiplier) { lastDetectionSpeedMultiplier = detectionSpeedMultiplier; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool KeepTarget() { return keepTarget; }
    [MethodImpl(MethodImplOptions.NoInlining)] public void SetTarget(Actor target) { this.target = target; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool OnlyAllowPreferredOrHighPriorityTargets() { return onlyPreferred; }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Vector3 ExtrapolateLastSeenTargetPosition(float extrapolationTime)
    {
        return lastSeenTargetPosition + lastSeenTargetVelocity * extrapolationTime;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool EnterCover(CoverPoint coverPoint)
    {
        if (coverPoint == null || !coverPoint.CanBeUsed()) return false;
        cover = coverPoint; inCover = true; coverPoint.occupant = this; lastOrder = "EnterCover";
        return true;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LeaveCover()
    {
        if (cover != null && cover.occupant == this) cover.occupant = null;
        cover = null; inCover = false;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReceivedDamage(bool friendlyFire, float damage, float balanceDamage, Vector3 point, Vector3 direction, Vector3 force)
    {
        // Only takingFire is set; the damage, point, direction and force are ignored, and nothing
        // in this stub clears the flag again.
        takingFire = true;
    }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool Reload() { return reload; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool WantsToFire() { return wantsToFire; }
    [MethodImpl(MethodImplOptions.NoInlining)] public bool ShouldUseAlternativePath() { return alternativePath; }
    [MethodImpl(MethodImplOptions.NoInlining)] public Vector3 FindNextNoneLinkNode() { return vectorPath[0]; }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SpawnAt(Vector3 position, Quaternion rotation)
    {
        // SpawnAt only places, turns and revives the actor at 100 health; the controller's own
        // state, such as target, path, cover and lastOrder, stays as it was.
        if (actor != null) { actor.transform.position = position; actor.transform.rotation = rotation; actor.dead = false; actor.health = 100f; }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StartSeated(Seat seat) { if (actor != null) actor.seat = seat; }
}
