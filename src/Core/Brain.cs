using Pathfinding;
using UnityEngine;

namespace UngodlyRavenfieldAI.Core
{
    /// <summary>
    /// One AI's controllable state. Owned by the Brain layer; nothing else writes to
    /// the Actor except the narrow set of calls BrainRunner makes.
    /// </summary>
    public sealed class Brain
    {
        public AiActorController Ctrl;
        public Actor Act;

        public int Index;
        public Archetype Type;
        public Traits T;
        public System.Random Rng;

        /// <summary>Staggering phase so AIs don't all re-plan on the same frame.</summary>
        public int Phase;

        // Needs/stuck tracking
        public Vector3 LastPos;
        public float DesiredSpeed;     // current commanded surge speed (m/s)
        public float SteerAngle;
        public float SpeedMul;
        public Vector3 AvoidVector;
        public Vector3 AvoidSmoothed;
        public float DoorwayYieldUntil;
        public float StuckSeconds;
        public float UnstickUntil;
        public float UnstickSign;

        // Combat hold state: a real pause before/around shots.
        public float HoldUntil;
        public float HoldDecideAt;
        public float HoldCooldownUntil;

        // Last time this actor fired.
        public float LastFireTime;

        // Grenade and smoke cooldowns (per actor).
        public float LastGrenadeTime;
        public float LastSmokeTime;

        // Strafe state.
        public float StrafeUntil;
        public float StrafeSign;
        public float StrafeDecideAt;

        // Lean state.
        public float LeanDecideAt;
        public float LeanBias;  // set when leaning over an obstacle
        public float LeanTarget;

        // Panic/retreat tracking
        public float RetreatUntil;     // wound-driven retreat/hide window

        // Target memory: last seen enemy position for post-visibility strafing.
        public float LastTargetSeenTime;
        public Vector3 LastTargetPos;
        public float TargetStationarySince;   // when the target stopped moving

        // Squad: slot is refreshed periodically from the team roster.
        public int SquadSlot;
        public int SquadSize;
        public float SquadRefreshAt;

        // Bounding overwatch: until this time the member holds fire while the
        // rest of their fire team covers them.
        public float BoundingHoldUntil;

        // Skill synthesis: a deterministic allotment so Light AIs skip features.
        public bool SkillAssigned;

        // Field medic: periodic check of the squad for wounded to treat.
        public float SquadHealAt;

        // Evidence-driven suppressive fire and combat surge state.
        public float SupportSeekAt;

        // Family 1: focus fire. Each brain independently re-reads whether its
        // squad leader called a target that this enemy is attacking.
        public float FocusDecideAt;
        public float FocusCalledAt;

        // Combat engineers: periodic disabled-teammate check.
        public float RepairCheckAt;

        // Dead Reckoning: periodic check for a downed squad-mate to revive.
        public float RallyCheckAt;

        // Forced aircrew change-seat when the driver is wounded.
        public float DebusCheckAt;

        // A nearly-burnt radio-equipped tank eventually ejects its crew.
        public float BailoutCheckAt;

        // Column spacing: live actors ahead in a single cone sweep.
        public float ColumnCheckAt;
        public float ColumnGapRatio;

        // Ammo management: timed-out cached read.
        public float AmmoCheckAt;
        public float AmmoFraction;

        // Kill-confirm throttle state.
        public float SpotAt;

        // Family 9: last AI-held capture point this brain walked to, used to
        // count defenders already committed to holding or retaking it.
        public CapturePoint LastPoint;
        public int LastPointOwner;

        // Family 10: short planned recovery after a completed cover sprint.
        public float CounterUntil;
        public float CounterActAt;

        // Family 2: persistent pathfinding state for graph-cover sprints.
        public CoverPoint CurrentCover;
        public bool CoverLeanCommitted;
        public float CoverLeanChoice;
        public int CoverFailStreak;
        public float CoverCheckAt;
        public CoverPoint.Type CoverKind;
        public bool HasCoverKind;

        // Step 11 low-ROF suppression escape push cache.
        public Vector3 BurnPush;
        public float BurnCheckAt;

        // Family 12 territorial return to owned zone.
        public float ClaimCheckAt;
        public bool HomeThreatened;

        // Step 13 separate-graph spawn retreat cache.
        public float SpawnCheckAt;
        public bool ExplosiveThreat;

        // Step 14 proximity dispersal cache.
        public float DispersalCheckAt;
        public float HitBroadcastAt;

        // Step 15 personal APC escort regrouping.
        public Vehicle EscortHull;
        public float EscortUntil;
        public float EscortCheckAt;

        // Step 17 per-point movement priority (survival > squad > response > tactical > flank).
        public int MoveClaimPriority;
        public float MoveClaimUntil;

        // Step 6 duel awareness: sustained personal outranging.
        public float DuelLossSince;
        public float DuelBreakAt;

        // Step 7 rolling duel check: a one-frame ray could not see this.
        public bool Outranged;
        public float OutrangedSince;

        // Step 22 push cooldown: the next duel-break actually commits the body.
        public float OutrangedCheckAt;
        public float OutrangedActAt;

        // Step 9 squad smoke coordination cooldown.
        public float SmokeRequestAt;

        // Step 32 good-ground nudge: one-shot micro-sidestep into open ground.
        public Vector3 GoodGroundPull;
        public float GoodGroundAt;

        // Step 3 recall-on-loss: last frame this AI had a visible enemy, and
        // the periodic watch for its engagement partner's recall voice.
        public float LostSightSince;
        public float RecallCheckAt;

        // Step 8 mixed experience: per-AI capture urgency and held-ground tenure.
        public float CaptureUrgency;
        public bool Consolidating;
        public float CaptureCheckAt;
        public float HeldGroundFor;

        // Step 38 air threat: sight state of the friendly chopper.
        public bool AirThreatened;

        // Family 20 route clearance on corridors.
        public float RoadCheckAt;
        public float RoadClearUntil;
        public float RoadClearSign;
        public Vector3 RoadClearAxis;
        public float RoadClearStrength;

        // Step 2 no-reload policy: defer only proven time-slack reload loops.
        public float ReloadDeferUntil;

        // Step 5 meaningful attack: mechanical firing-lane cadence.
        public float TempoCheckAt;

        // Step 5 suppression proof: does this actor see its target's flash?
        public bool TargetSuppressed;

        // Step 23 last-man behaviour: computed once from squad size, not re-scanned per frame.
        public bool IsLastMan;

        // Step 21 death radius + no-see state + directional push.
        public float DangerLevel;
        public Vector3 DangerPush;
        public float DangerCheckAt;

        // Step 31 force gradient: live squad-vs-enemy ratio from the neighbour grid.
        public float ForceRatio;
        public float ForceCheckAt;

        // Family 29 corner hold: periodic scoped wall check + how long the
        // hold + counter-spot overrides stay in effect.
        public float CornerCheckAt;
        public float CornerHoldUntil;

        // Families 33-35 crew + recovery.
        public Vehicle LastVehicle;
        public float VehicleWithdrawAt;
        public float ReinforceCheckAt;

        // Step 40 muzzle avoidance.
        public float MuzzleCheckAt;
        public float MuzzleClearUntil;
        public float MuzzleClearSign;

        // Step 41 air landing zone + rear-seat dismount.
        public float LandingCheckAt;

        // Steps 42-43 massing choke + swim-to-shore.
        public float MassingSince;
        public float MassingHoldUntil;
        public float SwimmingSince;
        public float ShoreRunAt;

        // Step 44 high ground.
        public float HighGroundAt;

        // Step 45 emplacement independence.
        public float EmplacementIdleSince;

        // Step 46 unseen-fire proof.
        public float UnseenFireSince;
        public float UnseenBreakAt;

        // Steps 47-49 pursuit hold, repair detach, distant regroup.
        public float PursuitCheckAt;
        public bool PursuitActive;
        public float RepairDetachedAt;
        public float RegroupCheckAt;

        // Step 51 anti-armour fear + armour-denied vehicle withdrawal.
        public float ArmourCheckAt;
        public float ArmourFearUntil;

        // C-10 objective-mode cache/overrides.
        public UngodlyRavenfieldAI.Systems.ObjectiveMode Objective;
        public float ObjectiveCheckAt;
        public CapturePoint ObjectivePoint;

        // Garrison.
        public float GarrisonCheckAt;

        // Step 52 contact rally / frontage formation.
        public float SignalAt;
        public bool SignalledContact;
        public int FormationApplied;
        public float FormationCheckAt;

        // Step 58 friendly engine acceptance:
        // generous half-FOV while the squad's acceptance window is open.
        public float LookOverrideUntil;

        // Step 59: skill-assigned MG gunners hold their thirds and swing occasionally.
        public float CrewArcAt;

        // Step 54 MG suppression shift.
        public FireRole Role;
        public float RoleRefreshAt;

        // Step 55 structured flank.
        public float FlankUntil;
        public float FlankDecideAt;

        // Step 60 fire-origin suppression memory.
        public float Suppression;
        public float LastIncomingFireAt;

        // Step 61 visible threat ranking: target's recent damage output.
        public float TargetThreat;
        public float ThreatDecideAt;

        // Step 36/2.4 destuck state.
        public float InvertedSeconds;
        public float BeachedSeconds;
        public float PathFlagStuckFor;

        // Family 34 vehicle hazard avoidance + Step 67 air course state.
        public float VehicleAvoidSteer;
        public float VehicleAvoidUntil;
        public float TerrainPullUp;
        public float AirSeparationYaw;
        public float AirCheckAt;

        // Families 15-16 emplacement support.
        public float InvestigateAt;
        public float EmplacementCheckAt;
        public Seat EmplacementTarget;
        public float EmplacementCommittedUntil;
        public bool EmplacementDeclined;

        // Step 3 unstick cooldown and per-actor attempt tracking.
        public float UnstickCooldownUntil;
        public int UnstickAttempts;
        public float LastUnstickTime;

        // Step 4 jam recovery state.
        public float JamSeconds;
        public float JamUntil;
        public float JamSign;
        public float JamSpeed;

        // Bail after prolonged zero-error grounded stillness.
        public float StillSince;

        // ---- lifecycle ----------------------------------------------------
        public void Reset(AiActorController c, Actor a, int idx)
        {
            Ctrl = c;
            Act = a;
            Index = idx;
            // The seed mixes the actor index with the start-up clock in milliseconds, so the same
            // index rolls a different personality on each spawn or round.
            Rng = new System.Random(idx * 73856093 ^ (int)(Time.realtimeSinceStartup * 1000f));
            Type = Personalities.Pick(Rng);
            T = Personalities.Resolve(Type, Rng);
            // Phase equal to the index spreads consecutive actors across stride slots; with stride
            // 4, indices 0..3 tick on four different frames.
            Phase = idx;
            LastPos = a != null ? a.Position() : Vector3.zero;
            DesiredSpeed = 0f;
            SteerAngle = 0f;
            SpeedMul = 1f;
            AvoidVector = Vector3.zero;
            AvoidSmoothed = Vector3.zero;
            DoorwayYieldUntil = 0f;
            StuckSeconds = 0f;
            UnstickUntil = 0f;
            // A random starting unstick direction keeps actors that jam together from all
            // sidestepping the same way.
            UnstickSign = Rng.Next(2) == 0 ? -1f : 1f;
            HoldUntil = 0f;
            HoldDecideAt = 0f;
            HoldCooldownUntil = 0f;
            LastFireTime = 0f;
            // Minus 999 puts the last throw far in the past, so any cooldown measured from it is
            // already expired.
            LastGrenadeTime = -999f;  // allow immediate use after roster ready
            LastSmokeTime = -999f;
            StrafeUntil = 0f;
            StrafeSign = 1f;
            StrafeDecideAt = 0f;
            LeanDecideAt = 0f;
            LeanBias = 0f;
            LeanTarget = 0f;
            RetreatUntil = 0f;
            LastTargetSeenTime = 0f;
            LastTargetPos = Vector3.zero;
            TargetStationarySince = 0f;
            SquadSlot = 0;
            SquadSize = 1;
            SquadRefreshAt = 0f;
            BoundingHoldUntil = 0f;
            SkillAssigned = false;
            SquadHealAt = 0f;
            SupportSeekAt = 0f;
            FocusDecideAt = 0f;
            FocusCalledAt = 0f;
            RepairCheckAt = 0f;
            RallyCheckAt = 0f;
            DebusCheckAt = 0f;
            BailoutCheckAt = 0f;
            ColumnCheckAt = 0f;
            // Ratios and fractions start at 1 so readers treat a fresh brain as full ammo, full
            // gap and even forces rather than as depleted.
            ColumnGapRatio = 1f;
            AmmoCheckAt = 0f;
            AmmoFraction = 1f;
            SpotAt = 0f;
            LastPoint = null;
            // Minus 2 is distinct from any owner value, so the first point visited always
            // registers as a change of owner.
            LastPointOwner = -2;
            CounterUntil = 0f;
            CounterActAt = 0f;
            CurrentCover = null;
            CoverLeanCommitted = false;
            CoverLeanChoice = 0f;
            CoverFailStreak = 0;
            CoverCheckAt = 0f;
            CoverKind = CoverPoint.Type.Wall;
            HasCoverKind = false;
            BurnPush = Vector3.zero;
            BurnCheckAt = 0f;
            ClaimCheckAt = 0f;
            HomeThreatened = false;
            SpawnCheckAt = 0f;
            ExplosiveThreat = false;
            DispersalCheckAt = 0f;
            HitBroadcastAt = 0f;
            EscortHull = null;
            EscortUntil = 0f;
            EscortCheckAt = 0f;
            MoveClaimPriority = 0;
            MoveClaimUntil = 0f;
            DuelLossSince = 0f;
            DuelBreakAt = 0f;
            Outranged = false;
            OutrangedSince = 0f;
            OutrangedCheckAt = 0f;
            OutrangedActAt = 0f;
            SmokeRequestAt = 0f;
            GoodGroundPull = Vector3.zero;
            GoodGroundAt = 0f;
            LostSightSince = 0f;
            RecallCheckAt = 0f;
            CaptureUrgency = 0f;
            Consolidating = false;
            CaptureCheckAt = 0f;
            HeldGroundFor = 0f;
            AirThreatened = false;
            RoadCheckAt = 0f;
            RoadClearUntil = 0f;
            RoadClearSign = 1f;
            RoadClearAxis = Vector3.zero;
            RoadClearStrength = 0f;
            ReloadDeferUntil = 0f;
            TempoCheckAt = 0f;
            TargetSuppressed = false;
            IsLastMan = false;
            DangerLevel = 0f;
            DangerPush = Vector3.zero;
            DangerCheckAt = 0f;
            ForceRatio = 1f;
            ForceCheckAt = 0f;
            CornerCheckAt = 0f;
            CornerHoldUntil = 0f;
            LastVehicle = null;
            VehicleWithdrawAt = 0f;
            ReinforceCheckAt = 0f;
            MuzzleCheckAt = 0f;
            MuzzleClearUntil = 0f;
            MuzzleClearSign = 1f;
            LandingCheckAt = 0f;
            MassingSince = 0f;
            MassingHoldUntil = 0f;
            SwimmingSince = 0f;
            ShoreRunAt = 0f;
            HighGroundAt = 0f;
            EmplacementIdleSince = 0f;
            UnseenFireSince = 0f;
            UnseenBreakAt = 0f;
            PursuitCheckAt = 0f;
            PursuitActive = false;
            RepairDetachedAt = 0f;
            RegroupCheckAt = 0f;
            ArmourCheckAt = 0f;
            ArmourFearUntil = 0f;
            Objective = UngodlyRavenfieldAI.Systems.ObjectiveMode.None;
            ObjectiveCheckAt = 0f;
            ObjectivePoint = null;
            GarrisonCheckAt = 0f;
            SignalAt = 0f;
            SignalledContact = false;
            // Minus 1 means no formation applied yet, so the first formation check always applies
            // one.
            FormationApplied = -1;
            FormationCheckAt = 0f;
            LookOverrideUntil = 0f;
            CrewArcAt = 0f;
            Role = FireRole.Rifle;
            RoleRefreshAt = 0f;
            FlankUntil = 0f;
            FlankDecideAt = 0f;
            Suppression = 0f;
            LastIncomingFireAt = 0f;
            TargetThreat = 0f;
            ThreatDecideAt = 0f;
            InvertedSeconds = 0f;
            BeachedSeconds = 0f;
            PathFlagStuckFor = 0f;
            VehicleAvoidSteer = 0f;
            VehicleAvoidUntil = 0f;
            TerrainPullUp = 0f;
            AirSeparationYaw = 0f;
            AirCheckAt = 0f;
            InvestigateAt = 0f;
            EmplacementCheckAt = 0f;
            EmplacementTarget = null;
            EmplacementCommittedUntil = 0f;
            EmplacementDeclined = false;
            UnstickCooldownUntil = 0f;
            UnstickAttempts = 0;
            LastUnstickTime = 0f;
            JamSeconds = 0f;
            JamUntil = 0f;
            JamSign = 1f;
            JamSpeed = 0f;
            // Stillness timing starts at reset time, not zero, so a fresh spawn is not judged as
            // having stood still since the round began.
            StillSince = Time.time;
        }

        /// <summary>
        /// True on one frame in every stride frames for this brain; a stride of 0 or less is
        /// treated as 1, so every frame ticks.
        /// </summary>
        public bool DueThisFrame(int frame)
        {
            int stride = Mathf.Max(1, UngodlyRavenfieldAI.Cfg.S.BrainTickStride.V);
            if (stride <= 1) return true;
            // Example: stride 3, Phase 7, frame 11 gives (11+7)%3 = 0, so this brain ticks on
            // frame 11. A negative Phase could give a negative remainder and never tick.
            return ((frame + Phase) % stride) == 0;
        }
    }
}
