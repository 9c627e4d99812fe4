using System.Collections.Generic;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;
using UnityEngine;

namespace UngodlyRavenfieldAI.Systems
{
    /// <summary>Situational awareness: danger sense and casualty reaction — both make the AI look
    /// and turn toward something the game's own targeting would normally ignore.</summary>
    public static class AwarenessSystem
    {
        // ---- danger sense (scheduler) ----

        public static void TickDangerSense(Brain b, float dt)
        {
            AiActorController c = b.Ctrl;
            Actor act = b.Act;
            if (c == null || act == null)
                return;

            bool active = S.MasterEnabled.V && S.BehaviourEnabled.V && S.DangerSense.V;

            // Seated crew take the arc path even when danger sense is off; this branch is gated
            // by the master and tab switches and CrewArcs.
            if (S.MasterEnabled.V && S.BehaviourEnabled.V && S.CrewArcs.V && act.IsSeated() && !c.HasSpottedTarget())
            {
                UpdateCrewArc(b, c, act);
                return;
            }

            // A look override from either path is released here; seated crew with no target were
            // already returned above.
            if (b.LookOverrideUntil > 0f)
            {
                // Release conditions: feature off, time's up, actor dead, or it spotted something.
                if (!active || Time.time > b.LookOverrideUntil || act.dead || c.HasSpottedTarget())
                {
                    try { c.CancelOverrideLookTarget(); } catch { }
                    b.LookOverrideUntil = 0f;
                }
                return;
            }

            if (!active || act.dead || act.IsSeated())
                return;
            if (c.HasSpottedTarget())
                return; // it has a real target already — let the game handle looking

            ActorManager am = ActorManager.instance;
            if (am == null || am.vehicles == null)
                return;
            float rangeLimit = Mathf.Clamp(S.DangerSenseRange.V, 5f, 400f);
            // Starts at the squared range limit, so vehicles beyond the limit are never chosen.
            float best = rangeLimit * rangeLimit;
            Vehicle bestVeh = null;
            Vector3 here = act.Position();
            for (int i = 0; i < am.vehicles.Count; i++)
            {
                Vehicle v = am.vehicles[i];
                if (v == null || v.dead || v.isTurret)
                    continue;
                // An ownerTeam of -1 marks an unmanned vehicle.
                if (v.ownerTeam == -1 || v.ownerTeam == act.team)
                    continue; // unmanned or our own crew — not a threat signal
                if (!v.AnySeatsTaken())
                    continue;
                float ds = (v.transform.position - here).sqrMagnitude;
                if (ds < best)
                {
                    best = ds;
                    bestVeh = v;
                }
            }
            if (bestVeh == null)
                return; // nothing enemy-crewed in range

            try
            {
                c.SetOverrideLookTarget(bestVeh.transform);
                b.LookOverrideUntil = Time.time + Mathf.Clamp(S.DangerSenseDuration.V, 0.5f, 20f);
            }
            catch
            {
                // Zeroing means the next tick tries again instead of waiting out a hold that was
                // never set.
                b.LookOverrideUntil = 0f; // never leave the AI stuck in a retry-every-frame state
            }
        }

        /// <summary>Reusable candidate buffer for UpdateCrewArc — only its Count is ever cleared,
        /// never reallocated per scan.</summary>
        private static readonly List<Actor> _arcCandidates = new List<Actor>(8);

        /// <summary>Crew arcs: a seated non-driver crew member with no spotted target looks toward
        /// one of up to eight nearby enemies, picked by its own seat index, so several gunners in
        /// one vehicle cover different enemies instead of all fixating on the same one. The pick is
        /// re-made on a slow interval and held for a settable duration.</summary>
        private static void UpdateCrewArc(Brain b, AiActorController c, Actor self)
        {
            // Holds for the set duration; only once it expires does the 1.5 s rescan timer apply.
            if (b.LookOverrideUntil > 0f && Time.time <= b.LookOverrideUntil)
                return; // actively holding a previously picked bearing — let it run its course
            if (b.LookOverrideUntil > 0f)
            {
                try { c.CancelOverrideLookTarget(); } catch { }
                b.LookOverrideUntil = 0f;
            }
            if (Time.time < b.CrewArcAt)
                return;
            b.CrewArcAt = Time.time + 1.5f;

            Seat mySeat = self.seat;
            if (mySeat == null || mySeat.vehicle == null || mySeat.vehicle.dead)
                return;
            if (self.IsDriver()) // the driver keeps its own heading
                return;
            ActorManager am = ActorManager.instance;
            if (am == null || am.actors == null)
                return;

            // On failure the index stays 0, so the gunner simply takes the first candidate.
            int mySeatIndex = 0;
            try
            {
                for (int i = 0; i < mySeat.vehicle.seats.Count; i++)
                {
                    if (mySeat.vehicle.seats[i] == mySeat) { mySeatIndex = i; break; }
                }
            }
            catch { /* harmless fallback to seat index 0 */ }

            float rangeLimit = Mathf.Clamp(S.CrewArcRange.V, 10f, 250f);
            float rangeSqr = rangeLimit * rangeLimit;
            Vector3 here = self.Position();

            _arcCandidates.Clear();
            for (int i = 0; i < am.actors.Count; i++)
            {
                Actor a = am.actors[i];
                if (a == null || a.dead || a.isDeactivated || a.team == self.team)
                    continue;
                if ((a.Position() - here).sqrMagnitude > rangeSqr)
                    continue;
                _arcCandidates.Add(a);
                // Stops at eight, so the candidates are the first eight in actor order, not the
                // nearest eight.
                if (_arcCandidates.Count >= 8)
                    break; // plenty of choice; don't keep scanning the whole ActorManager
            }
            if (_arcCandidates.Count == 0)
                return; // nobody close enough — nothing to arc over

            // The modulo spreads seats over the candidates, e.g. seat 5 with 3 candidates looks at
            // candidate 2.
            Actor aim = _arcCandidates[mySeatIndex % _arcCandidates.Count];
            // Cleared straight away so the shared buffer holds no actor references between calls.
            _arcCandidates.Clear();
            if (aim == null)
                return;
            try
            {
                c.SetOverrideLookTarget(aim.transform);
                b.LookOverrideUntil = Time.time + Mathf.Clamp(S.CrewArcDuration.V, 0.5f, 20f);
            }
            catch
            {
                b.LookOverrideUntil = 0f; // never leave the AI stuck in a retry-every-frame state
            }
        }

        // ---- casualty reaction (event handler) ----

        /// <summary>Actor death hook. Passes the death on to the morale, danger memory, local force,
        /// contact handoff and support systems, then lets nearby friendly AI react: with a chance
        /// that falls off with distance, an AI without a spotted target is alerted and turned toward
        /// the threat, and it takes some suppression. The alert never gives it a target.</summary>
        public static void OnActorDied(Actor victim, DamageInfo info, bool silent)
        {
            if (victim == null)
                return;
            if (!S.MasterEnabled.V)
                return;
            // A silent death skips even the global systems below.
            if (silent)
                return; // silent death — not a real engagement
            if (!S.CasualtyAwareness.V && !S.MoraleEnabled.V &&
                !S.DangerMemory.V && !S.LeaderLossShock.V && !S.ContactHandoff.V &&
                !S.FiringPositionMemory.V)
                return;

            // Global reactions first — none of these touch vanilla targeting state.
            MoraleSystem.OnCasualty(victim, info.sourceActor);
            // These are called whenever any listed feature is on, even if their own feature is
            // off.
            DangerSystem.RegisterDeath(victim);
            LocalForceSystem.OnLeaderLost(victim);
            LegacySystem.HandOffContact(victim);
            SupportSystem.RegisterKill(info.sourceActor, victim);

            ActorManager am = ActorManager.instance;
            if (am == null || am.actors == null)
                return;

            // Casualty heed.
            if (!S.CasualtyAwareness.V)
                return;
            float radius = Mathf.Clamp(S.CasualtyAlertRadius.V, 1f, 300f);
            float rSqr = radius * radius;
            Vector3 origin = victim.Position();
            int victimTeam = victim.team;
            Actor source = info.sourceActor;
            bool sourceIsActor = source != null && !source.dead;

            float alertChance = Mathf.Clamp01(S.CasualtyAlertChance.V);
            float suppression = Mathf.Clamp(S.CasualtySuppression.V, 0f, 1f);

            int alerted = 0;
            for (int i = 0; i < am.actors.Count; i++)
            {
                Actor a = am.actors[i];
                if (a == null || a.dead || a.isDeactivated)
                    continue;
                if (a == victim)
                    continue;
                if (a.team != victimTeam)
                    continue;
                if (!a.aiControlled)
                    continue;
                Vector3 d = a.Position() - origin;
                if (d.sqrMagnitude > rSqr)
                    continue;
                AiActorController c = a.controller as AiActorController;
                if (c == null)
                    continue;

                float dist = d.magnitude;
                // Example: radius 50 m, 10 m away gives prox 0.8, so an alert chance of 0.5
                // becomes 0.4.
                float prox = 1f - Mathf.Clamp01(dist / radius); // 1 at the casualty's feet, 0 at the radius edge
                if (UnityEngine.Random.value > alertChance * prox)
                    continue; // didn't notice this time

                Brain bb = Brains.Get(c);
                try
                {
                    if (!c.HasSpottedTarget())
                    {
                        c.SetAlert();
                        // Face the danger source if there is one, otherwise back along the shot,
                        // or toward the fallen man.
                        Vector3 lookFrom = sourceIsActor ? source.Position() - a.Position()
                            : (info.direction.sqrMagnitude > 0.01f ? -info.direction : origin - a.Position());
                        lookFrom.y = 0f;
                        if (lookFrom.sqrMagnitude > 0.01f)
                            c.takingFireDirection = lookFrom.normalized;
                    }
                    // Suppression is added even to AI that already has a target, and is capped at
                    // 1.
                    if (bb != null && suppression > 0f)
                        bb.Suppression = Mathf.Clamp01(bb.Suppression + suppression * prox);
                    // Counts every friendly that passed the roll, whether or not it was turned.
                    alerted++;
                }
                catch { /* controller gone mid-event — ignore */ }
            }

            if (alerted > 0)
                Log.Debug("Casualty at " + origin + " alerted " + alerted + " nearby friendlies.");
        }
    }
}
