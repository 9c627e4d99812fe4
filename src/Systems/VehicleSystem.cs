/*
 * Reshapes AI car and boat steering and throttle, and dismounts riders from vehicles that stay
 * upside down or grounded on land. It also computes a short steering dodge away from teammates and
 * friendly vehicles, and takes over the anti-stuck event counter. Tick and the two input adjusters
 * share state through the Brain. Tick accumulates InvertedSeconds and BeachedSeconds and writes
 * VehicleAvoidSteer and VehicleAvoidUntil. AdjustCarInput and AdjustBoatInput read those fields to
 * zero, override or bias the input. Tick's recovery calls Recover, which marks the vehicle stuck
 * and either sends the squad on foot or makes the actor leave.
 */
using HarmonyLib;
using UnityEngine;
using UngodlyRavenfieldAI.Core;
using UngodlyRavenfieldAI.Cfg;

namespace UngodlyRavenfieldAI.Systems
{
    // Better vehicle driving, plus upside-down / stranded-watercraft recovery, friendly avoidance, and a configurable
    // anti-stuck budget after which a stuck vehicle is abandoned.
    public static class VehicleSystem
    {
        // AiActorController.AdjustOutputForCar — adds steering stabilisation, throttle discipline, column keeping, optional reverse-out.
        public static void AdjustCarInput(AiActorController ctrl, ref Vector2 result)
        {
            // With either switch off, the input computed by the game passes through unchanged.
            if (!S.MasterEnabled.V || !S.VehiclesEnabled.V)
            {
                return;
            }

            if (ctrl == null || ctrl.actor == null)
            {
                return;
            }

            Vehicle v = Util.DrivenVehicle(ctrl);
            if (v == null)
            {
                return;
            }

            // The Brain carries the flip and beach timers and the avoidance window that Tick
            // maintains; without it there is nothing to read.
            Brain b = Brains.Get(ctrl);
            if (b == null)
            {
                return;
            }

            // The 0.35 s threshold ignores brief tilts or scrapes. Because Tick decays the timers
            // at twice real time once the hull recovers, normal driving resumes shortly after.
            if (b.InvertedSeconds > 0.35f || b.BeachedSeconds > 0.35f)
            {
                result = Vector2.zero; // recovery in Tick owns the wheel right now
                return;
            }

            // Driver skill scales steering authority at the end.
            float skill = Mathf.Clamp(S.DriverSkillMul.V, 0.25f, 3f);

            // Forward speed is taken as a magnitude, so reversing counts the same as driving
            // forward; it is only used by the cornering step.
            float longForward = Mathf.Abs(v.LocalVelocity().z);
            float antiSwingMul = Mathf.Clamp(S.VehicleAntiSwingMul.V, 0.25f, 3f);
            if (antiSwingMul > 0f)
            {
                // Counter-steer against the current yaw rate.
                float yawRate = v.LocalAngularVelocity().y;
                // This is a damping term proportional to yaw rate. For example, a yaw rate of 2
                // with multiplier 1 subtracts 0.16 from steering. It is not clamped here; the
                // final clamp bounds it.
                result.x -= yawRate * 0.08f * antiSwingMul;
            }

            float cautionMul = Mathf.Clamp(S.VehicleCorneringCaution.V, 0.25f, 3f);
            // Caution only trims forward throttle, never reverse.
            if (cautionMul > 0f && result.y > 0f)
            {
                float steerMag = Mathf.Abs(result.x);
                // The speed factor saturates at a forward speed of 18. With caution 1, full steer
                // 0.8 at that speed lifts 0.8 × 1 × 0.55 = 0.44, so throttle 1 becomes 0.56.
                float speedFactor = Mathf.Clamp01(longForward / 18f);
                float lift = steerMag * speedFactor * 0.55f * cautionMul;
                // The floor of zero keeps cornering caution from turning into braking or
                // reversing.
                result.y = Mathf.Max(0f, result.y - lift);
            }

            // The dodge written by UpdateVehicleAvoidance only applies while its short window is
            // open. Only throttle above 0.25 is cut by 30%, so slow creeping is left alone.
            if (S.VehicleFriendlyAvoidance.V && Time.time < b.VehicleAvoidUntil)
            {
                result.x = Mathf.Clamp(result.x + b.VehicleAvoidSteer, -1f, 1f);
                if (result.y > 0.25f)
                {
                    result.y *= 0.7f;
                }
            }

            // Reverse-out returns early, skipping column keeping and skill scaling. It gives full
            // reverse with the steering negated and halved.
            if (S.VehicleReverseOut.V && ShouldReverseOut(ctrl, v, b))
            {
                result.y = -1f;
                result.x = -result.x * 0.5f;
                return;
            }

            // Column keep-station / spacing adjusts the input after the reverse-out check.
            ColumnSystem.KeepStation(ctrl, v, b, ref result);

            // Lower skill softens steering authority, higher skill sharpens it.
            float skillA = Mathf.Lerp(0.75f, 1.25f, Mathf.InverseLerp(0.25f, 3f, skill));
            // Skill maps linearly from 0.25..3 onto a steering gain of 0.75..1.25. For example, a
            // skill of 1 gives 0.75 + 0.5 × (0.75 / 2.75) ≈ 0.89.
            result.x = Mathf.Clamp(result.x * skillA, -1f, 1f);
            // Throttle is clamped as well, since the column step may have pushed it out of range.
            result.y = Mathf.Clamp(result.y, -1f, 1f);
        }

        // Conservative: only reverse when badly damaged, a living target is close enough, and the hull points at it.
        private static bool ShouldReverseOut(AiActorController ctrl, Vehicle v, Brain b)
        {
            if (ctrl == null || v == null || b == null)
            {
                return false;
            }

            // The maxHealth check also guards the health division below against zero or negative
            // values.
            if (v.dead || v.isTurret || v.maxHealth <= 0f)
            {
                return false;
            }

            // Any exception from the game calls below is treated as "do not reverse".
            try
            {
                // For example, 30 of 100 health gives 0.3, which qualifies when ReverseOutHealth
                // is 0.35. The setting is clamped to 0.05..0.9.
                float healthFrac = v.health / v.maxHealth;
                float need = Mathf.Clamp(S.ReverseOutHealth.V, 0.05f, 0.9f);
                if (healthFrac > need)
                {
                    return false;
                }

                Actor threat = ctrl.GetTarget();
                if (threat == null || threat.dead)
                {
                    return false;
                }

                Vector3 toThreat = threat.Position() - v.transform.position;
                // Height difference is dropped, so a target on a slope or rooftop is judged by
                // ground distance alone.
                toThreat.y = 0f;
                float dist = toThreat.magnitude;
                float maxRange = Mathf.Clamp(S.ReverseOutRange.V, 5f, 120f);
                if (dist > maxRange)
                {
                    return false;
                }

                // Under one unit the direction is meaningless, and this also keeps the division by
                // dist below away from zero.
                if (dist < 1f)
                {
                    return false;
                }

                // Hull forward vs toThreat (1 = pointed straight at it, 0 = abeam, -1 = directly behind).
                Vector3 fwd = Util.FlatNorm(v.transform.forward);
                float align = Vector3.Dot(fwd, toThreat / dist);
                // A dot product above 0.3 means the target lies within roughly 72.5 degrees of the
                // nose.
                return align > 0.3f;
            }
            catch
            {
                return false;
            }
        }

        // AiActorController.AdjustOutputForBoat — keeps a stranded watercraft from driving in circles on the shore.
        public static void AdjustBoatInput(AiActorController ctrl, ref Vector2 result)
        {
            if (!S.MasterEnabled.V || !S.VehiclesEnabled.V)
            {
                return;
            }

            if (ctrl == null || ctrl.actor == null)
            {
                return;
            }

            Vehicle v = Util.DrivenVehicle(ctrl);
            if (v == null)
            {
                return;
            }

            Brain b = Brains.Get(ctrl);
            if (b == null)
            {
                return;
            }

            // Boats only zero their input for inversion; beaching is handled by the reverse-off
            // step below.
            if (b.InvertedSeconds > 0.35f)
            {
                result = Vector2.zero;
                return;
            }

            // Between 0.2 s of grounding and the grace time, the boat reverses at full throttle
            // and steers at 0.6 in whatever direction UnstickSign holds. The grace floor of 0.5
            // matches Tick's, where the dismount happens and the timer resets.
            if (b.BeachedSeconds > 0.2f && b.BeachedSeconds < Mathf.Max(0.5f, S.BoatOnLandGraceTime.V))
            {
                result = new Vector2(b.UnstickSign * 0.6f, -1f);
                return;
            }

            // Driver skill scales steering authority at the end.
            float skill = Mathf.Clamp(S.DriverSkillMul.V, 0.25f, 3f);

            float antiSwingMul = Mathf.Clamp(S.VehicleAntiSwingMul.V, 0.25f, 3f);
            // Boats use a stronger 0.12 yaw damping gain than cars.
            result.x -= v.LocalAngularVelocity().y * 0.12f * antiSwingMul;

            if (S.BoatBeachAvoidance.V)
            {
                float shore = Mathf.Clamp(S.BoatShoreStandoff.V, 1f, 30f);
                Vector3 pos = v.transform.position;
                Vector3 fwd = Util.FlatNorm(v.transform.forward);
                Vector3 side = Util.Perp(fwd);
                float centre = ShallowAhead(pos, fwd, shore);
                // Side probes aim fwd ± 0.6 × side, normalised, which is about 31 degrees off the
                // bow. They reach 80% of the centre probe's distance.
                float left = ShallowAhead(pos, Util.FlatNorm(fwd - side * 0.6f), shore * 0.8f);
                float right = ShallowAhead(pos, Util.FlatNorm(fwd + side * 0.6f), shore * 0.8f);
                if (centre > 0f)
                {
                    // dir is -1 when the fwd-minus-side probe reports land no nearer than the
                    // fwd-plus-side probe, and +1 otherwise; ties give -1. The steer added grows
                    // with how near the land dead ahead is.
                    float dir = left <= right ? -1f : 1f;
                    result.x = Mathf.Clamp(result.x + dir * centre, -1f, 1f);
                    // The throttle cap falls from 1 to 0.15 as land nears. For example, centre
                    // nearness 0.5 caps throttle at 0.575.
                    result.y = Mathf.Min(result.y, Mathf.Lerp(1f, 0.15f, centre));
                }
                else if (left > 0f || right > 0f)
                {
                    // With nothing dead ahead, the boat is nudged by the difference. For example,
                    // left 0.67 and right 0 add +0.4.
                    result.x = Mathf.Clamp(result.x + (left - right) * 0.6f, -1f, 1f);
                }
            }

            if (S.VehicleFriendlyAvoidance.V && Time.time < b.VehicleAvoidUntil)
            {
                result.x = Mathf.Clamp(result.x + b.VehicleAvoidSteer, -1f, 1f);
            }

            // Boat skill uses a narrower 0.8..1.2 gain range than cars.
            float skillA = Mathf.Lerp(0.8f, 1.2f, Mathf.InverseLerp(0.25f, 3f, skill));
            result.x = Mathf.Clamp(result.x * skillA, -1f, 1f);
            result.y = Mathf.Clamp(result.y, -1f, 1f);
        }

        // Probes ground height toward dir at 3 distances; land at or above the waterline → nearness (0 clear, 1 at hull).
        private static float ShallowAhead(Vector3 from, Vector3 dir, float distance)
        {
            // A near-zero direction, such as a vertical forward vector flattened away, reports
            // clear water.
            if (dir.sqrMagnitude < 1e-4f)
            {
                return 0f;
            }

            float water = WaterLevel.GetHeight();
            // Probes sit at one third, two thirds and the full distance, and the first hit wins.
            // With distance 12, a hit at 4 gives 1 − 4/12 ≈ 0.67, while land only at 12 gives 0,
            // the same as clear.
            for (int s = 1; s <= 3; s++)
            {
                float d = distance * (s / 3f);
                Vector3 p = from + dir * d;
                // The ray starts 30 above the water and runs 60, so it reaches 30 below. It tests
                // layer mask 1 only.
                p.y = water + 30f;
                // Ground counts as land from 0.5 below the water level upward.
                if (Physics.Raycast(new Ray(p, Vector3.down), out RaycastHit hit, 60f, 1)
                    && hit.point.y > water - 0.5f)
                {
                    return Mathf.Clamp01(1f - d / Mathf.Max(0.01f, distance));
                }
            }
            return 0f;
        }

        // ---------- recovery & avoidance tick ----------

        // Steps flip / beach recovery timers and, for drivers, friendly avoidance.
        public static void Tick(Brain b, float dt)
        {
            // Without a live controller and actor the timers are cleared, so stale counts cannot
            // zero input later.
            AiActorController ctrl = b.Ctrl;
            Actor self = b.Act;
            if (ctrl == null || self == null || self.dead)
            {
                b.InvertedSeconds = 0f;
                b.BeachedSeconds = 0f;
                return;
            }

            // Passengers are included here, but turrets are excluded.
            Vehicle v = Util.RiddenVehicle(ctrl);
            if (v == null || v.isTurret)
            {
                b.InvertedSeconds = 0f;
                b.BeachedSeconds = 0f;
                return;
            }

            // Vehicle master gate: no recovery or avoidance stepping while off.
            if (!S.MasterEnabled.V || !S.VehiclesEnabled.V)
            {
                // Unlike the exits above, this gate leaves the timers as they are. The input
                // adjusters are gated by the same switches, so frozen values are not read while
                // off.
                return;
            }

            bool isDriver = self.IsDriver();

            // ---------- flip / beach recovery ----------
            if (S.UpsideDownRecovery.V && !v.dead)
            {
                // A Util.Uprightness value below 0.25 accumulates inverted time.
                float upright = Util.Uprightness(v);
                // Aircraft legitimately pitch / roll when manoeuvring; only treat one as "inverted" when it is
                // close to the ground.
                bool airborne = false;
                if (v.IsAircraft())
                {
                    // An aircraft more than 6 above the ground beneath it never accumulates
                    // inverted time.
                    float groundBelow = Util.GroundHeightBelow(v.transform.position, 400f);
                    airborne = v.transform.position.y - groundBelow > 6f;
                }
                if (upright < 0.25f && !airborne)
                {
                    b.InvertedSeconds += dt;
                    // The grace time has a 0.3 s floor. The timer resets after recovery so the
                    // dismount is not repeated every frame.
                    if (b.InvertedSeconds >= Mathf.Max(0.3f, S.UpsideDownGraceTime.V))
                    {
                        Recover(ctrl, self, v, isDriver, "inverted");
                        b.InvertedSeconds = 0f;
                    }
                }
                else
                {
                    // Recovery decays at twice real time. For example, 0.6 s accumulated clears
                    // after 0.3 s upright.
                    b.InvertedSeconds = Mathf.Max(0f, b.InvertedSeconds - dt * 2f);
                }
            }

            // Amphibious craft and non-watercraft never accumulate beached time; the else branch
            // clears it.
            if (S.BoatOnLandDetection.V && v.IsWatercraft() && !v.dead && !v.IsAmphibious())
            {
                if (IsHullGrounded(v))
                {
                    b.BeachedSeconds += dt;
                    if (b.BeachedSeconds >= Mathf.Max(0.5f, S.BoatOnLandGraceTime.V))
                    {
                        Recover(ctrl, self, v, isDriver, "beached");
                        b.BeachedSeconds = 0f;
                    }
                }
                else
                {
                    b.BeachedSeconds = Mathf.Max(0f, b.BeachedSeconds - dt * 2f);
                }
            }
            else
            {
                b.BeachedSeconds = 0f;
            }

            // ---------- friendly avoidance ----------
            if (isDriver && S.VehicleFriendlyAvoidance.V && !v.IsAircraft())
            {
                UpdateVehicleAvoidance(b, ctrl, self, v);
            }
        }

        // Hull is well above the waterline, or at least three of four probes around it find ground above the water.
        private static bool IsHullGrounded(Vehicle v)
        {
            Transform t = v.transform;
            Vector3 p = t.position;
            float water = WaterLevel.GetHeight();
            // A hull more than 2.5 above the water counts as grounded without probing.
            if (p.y > water + 2.5f)
            {
                return true;
            }

            Vector3 fwd = Util.FlatNorm(t.forward);
            Vector3 side = Util.Perp(fwd);
            // Probe offsets are 45% of avoidanceSize length and width, with floors of 1.5 and 0.8.
            float longT = Mathf.Max(1.5f, v.avoidanceSize.y * 0.45f);
            float sideT = Mathf.Max(0.8f, v.avoidanceSize.x * 0.45f);
            int touching = 0;
            if (ProbeGrounded(p + fwd * longT, water)) touching++;
            if (ProbeGrounded(p - fwd * longT, water)) touching++;
            if (ProbeGrounded(p + side * sideT, water)) touching++;
            if (ProbeGrounded(p - side * sideT, water)) touching++;
            // Three of four probes must find land, so a hull with only two probes over ground
            // still counts as afloat.
            return touching >= 3;
        }

        private static bool ProbeGrounded(Vector3 at, float water)
        {
            Vector3 up = at;
            up.y = water + 8f;
            // The ray is cast from 8 above the water for 24 units, reaching 16 below, against
            // layer mask 1.
            if (!Physics.Raycast(new Ray(up, Vector3.down), out RaycastHit hit, 24f, 1))
            {
                return false;
            }

            // The 0.3 tolerance here is tighter than the 0.5 used by ShallowAhead.
            return hit.point.y > water - 0.3f;
        }

        // Driver hands the squad over to foot movement (or leaves); passengers just leave.
        // v.stuck marks this vehicle as the one to blame.
        private static void Recover(AiActorController c, Actor self, Vehicle v, bool isDriver, string reason)
        {
            try
            {
                // stuck is set first, so it stays set even if the dismount calls below throw.
                v.stuck = true;
                // A driver with a squad either sends the whole squad on foot, when auto-leave is
                // allowed, or leaves alone.
                if (isDriver && c.squad != null)
                {
                    if (c.squad.allowAutoLeaveVehicle)
                    {
                        c.squad.ContinueOnFoot();
                    }
                    else
                    {
                        c.LeaveVehicle(false);
                    }
                }
                else
                {
                    c.LeaveVehicle(false);
                }
                Log.Debug($"Vehicle recovery ({reason}): {self.name} dismounting from {v.name}.");
            }
            catch (System.Exception ex)
            {
                // The exception is logged and swallowed, so Tick continues and still resets its
                // timer.
                Log.Debug("Vehicle recovery threw: " + ex.Message);
            }
        }

        // Look along our heading for living same-team actors and friendly vehicles inside our corridor. The most urgent
        // (nearest) one wins; steer away from its side for a short while.
        private static void UpdateVehicleAvoidance(Brain b, AiActorController c, Actor self, Vehicle v)
        {
            Vector3 myPos = v.transform.position;
            Vector3 fwd = Util.FlatNorm(v.transform.forward);
            Vector3 side = Util.Perp(fwd);
            // Our half-width has a floor of 1 and is scaled by the radius setting clamped to
            // 0.4..3.
            float myHalfWidth = Mathf.Max(1f, v.avoidanceSize.x * 0.5f) * Mathf.Clamp(S.VehicleAvoidRadiusMul.V, 0.4f, 3f);
            float speed = Mathf.Abs(v.LocalVelocity().z);
            // For example, speed 10 with multiplier 1 gives 2 + 11 = 13, clamped to 3..40.
            float lookahead = Mathf.Clamp(2f + speed * 1.1f * S.VehicleLookaheadMul.V, 3f, 40f);

            float bestUrgency = 0f;
            float bestSteer = 0f; // +1 = steer right, -1 = steer left

            // Other living actors on our team that are not riding in this vehicle.
            ActorManager am = ActorManager.instance;
            if (am != null && am.actors != null)
            {
                for (int i = 0; i < am.actors.Count; i++)
                {
                    Actor o = am.actors[i];
                    if (o == null || o.dead || o.isDeactivated)
                    {
                        continue;
                    }
                    if (o.team != self.team || o == self || o.IsSeatedInVehicle(v))
                    {
                        continue;
                    }

                    Vector3 to = o.Position() - myPos;
                    to.y = 0f;
                    float along = Vector3.Dot(to, fwd);
                    // Only objects ahead, between 0.5 and the lookahead distance, are considered.
                    if (along < 0.5f || along > lookahead)
                    {
                        continue;
                    }

                    float lat = Vector3.Dot(to, side);
                    // Infantry widen the corridor by a fixed 1.2 beyond our half-width.
                    float thr = myHalfWidth + 1.2f;
                    if (Mathf.Abs(lat) > thr)
                    {
                        continue;
                    }

                    // Nearer objects are more urgent. For example, along 3.25 with lookahead 13
                    // gives 0.75.
                    float urgency = 1f - along / lookahead;
                    if (urgency > bestUrgency)
                    {
                        bestUrgency = urgency;
                        // Steering goes away from the object's lateral side, and an object exactly
                        // centred sends us toward +1.
                        bestSteer = lat >= 0f ? -1f : 1f;
                    }
                }
            }

            // Other friendly vehicles — corridor is the sum of both half-widths.
            if (am != null && am.vehicles != null)
            {
                for (int i = 0; i < am.vehicles.Count; i++)
                {
                    Vehicle o = am.vehicles[i];
                    if (o == null || o.dead || o == v || o.ownerTeam != self.team)
                    {
                        continue;
                    }

                    Vector3 to = o.transform.position - myPos;
                    to.y = 0f;
                    float along = Vector3.Dot(to, fwd);
                    if (along < 0.5f || along > lookahead)
                    {
                        continue;
                    }

                    float lat = Vector3.Dot(to, side);
                    // The other vehicle's half-width has a floor of 1, like ours.
                    float theirHalf = Mathf.Max(1f, o.avoidanceSize.x * 0.5f);
                    float thr = myHalfWidth + theirHalf;
                    if (Mathf.Abs(lat) > thr)
                    {
                        continue;
                    }

                    // Vehicle urgency can reach 1.15; it is clamped to 1 when written.
                    float urgency = (1f - along / lookahead) * 1.15f; // vehicles are bigger walls — weigh them a bit more
                    if (urgency > bestUrgency)
                    {
                        bestUrgency = urgency;
                        bestSteer = lat >= 0f ? -1f : 1f;
                    }
                }
            }

            // Below 0.02 nothing is written, and an existing window simply expires.
            if (bestUrgency > 0.02f)
            {
                // For example, urgency 0.75 stores a dodge of ±0.6.
                b.VehicleAvoidSteer = bestSteer * Mathf.Clamp01(bestUrgency) * 0.8f;
                b.VehicleAvoidUntil = Time.time + 0.35f; // times out so a cleared path stops the dodge
            }
        }

        // Prefix for the anti-stuck event counter: once the budget is exceeded the ridden vehicle is marked stuck and a
        // squad leader continues on foot. Returning false skips the original counter logic.
        public static bool ReplaceAntiStuckBudget(AiActorController __instance, ref int recentAntiStuckEvents)
        {
            // Returning true lets the game's own counter logic run.
            if (!S.MasterEnabled.V || !S.PathingEnabled.V || !S.AntiStuck.V)
            {
                return true; // stock behaviour
            }

            if (__instance == null)
            {
                return true;
            }

            try
            {
                // The budget is clamped to 1..12. With a budget of 3, a call that finds 4 recent
                // events triggers abandonment.
                int budget = Mathf.Clamp(S.AntiStuckVehicleBudget.V, 1, 12);

                if (recentAntiStuckEvents > budget)
                {
                    // If this actor is seated, mark the vehicle as stuck so the crew does not keep looping with it.
                    Actor self = __instance.actor;
                    if (self != null && self.IsSeated() && self.seat != null && self.seat.vehicle != null)
                    {
                        self.seat.vehicle.stuck = true;
                    }

                    if (__instance.isSquadLeader && __instance.squad != null && __instance.squad.allowAutoLeaveVehicle)
                    {
                        __instance.squad.ContinueOnFoot();
                    }

                    recentAntiStuckEvents = 0;
                    // The reset goes with cancelling pending PopAntiStuckEvent invokes. The single
                    // increment below then schedules one for the new event.
                    __instance.CancelInvoke("PopAntiStuckEvent");
                }

                recentAntiStuckEvents = recentAntiStuckEvents + 1;
                // Each counted event schedules its own PopAntiStuckEvent 30 s later.
                __instance.Invoke("PopAntiStuckEvent", 30f);
                return false;
            }
            catch
            {
                return true;
            }
        }
    }
}
