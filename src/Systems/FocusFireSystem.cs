using System.Collections.Generic;
using UnityEngine;
using UngodlyRavenfieldAI.Core;
using UngodlyRavenfieldAI.Cfg;

namespace UngodlyRavenfieldAI.Systems
{
    // One shared target per squad rather than whatever each member noticed first.
    //
    // Picking the worst threat and burning it down first takes out shooters and
    // launchers before they take anyone else.
    //
    // The mechanism is Squad.attackTarget, which the squad's members engage.
    public static class FocusFireSystem
    {
        // Active calls, keyed by team/squad. A call ends when the target dies,
        // the squad changes its target, or the call expires.
        private static readonly Dictionary<int, Call> _calls = new Dictionary<int, Call>(32);

        private static float _sweepAt;

        // Diagnostics only.
        public static int ActiveCalls { get { return _calls.Count; } }

        private static int KeyOf(Squad sq)
        {
            // Unique while squad numbers stay below 65536, for example team 1, squad 3 gives
            // 65539.
            return (sq.team * 65536) + sq.number;
        }

        public static void ClearAll()
        {
            if (_calls.Count == 0) return;
            foreach (KeyValuePair<int, Call> kv in _calls)
            {
                try
                {
                    Squad sq = kv.Value.Squad;
                    // Only unset what we set.
                    if (sq != null && sq.attackTarget == kv.Value.Target)
                        sq.attackTarget = null;
                }
                catch { }
            }
            _calls.Clear();
        }

        // Once per tick from SquadCoordinator, before the per-body walk. Releases
        // calls whose squad or target is gone, which have expired, or whose squad
        // has moved to another target.
        public static void Sweep()
        {
            // Turning the feature off clears every call immediately, without waiting for the sweep
            // interval.
            if (!S.MasterEnabled.V || !S.FocusFire.V) { ClearAll(); return; }
            if (_calls.Count == 0) return;
            if (Time.time < _sweepAt) return;
            _sweepAt = Time.time + 1f;

            List<int> done = null;
            // Keys are only collected here; removing entries while enumerating the dictionary
            // would throw.
            foreach (KeyValuePair<int, Call> kv in _calls)
            {
                Call call = kv.Value;
                Squad sq = call.Squad;

                bool release =
                    sq == null || sq.disbanded
                    || call.Target == null || call.Target.dead || call.Target.isDeactivated
                    || Time.time >= call.Expiry;

                // Handed over on their own - nothing left to maintain.
                if (!release && sq.attackTarget != call.Target) release = true;

                if (release)
                {
                    if (done == null) done = new List<int>(4);
                    done.Add(kv.Key);
                }
            }
            if (done == null) return;
            for (int i = 0; i < done.Count; i++)
            {
                Call call = _calls[done[i]];
                try
                {
                    // Leave it set if the squad has since chosen its own target.
                    if (call.Squad != null && call.Squad.attackTarget == call.Target)
                        call.Squad.attackTarget = null;
                }
                catch { }
                _calls.Remove(done[i]);
            }
        }

        public static void Tick(Brain b, float dt)
        {
            if (!S.MasterEnabled.V) return;
            if (!S.SquadTacticsEnabled.V || !S.FocusFire.V) return;
            AiActorController c = b.Ctrl;
            Actor self = b.Act;
            if (c == null || self == null || self.dead) return;
            if (!c.isSquadLeader) return;

            // The player's squads are never re-targeted automatically.
            if (c.IsOnPlayerSquad()) return;

            Squad squad = c.squad;
            if (squad == null || squad.disbanded) return;
            int key = KeyOf(squad);

            // Hold a living call instead of re-deciding it.
            if (_calls.TryGetValue(key, out Call existing))
            {
                // Forget it once the leader has lost sight of it or moved on,
                // after a grace period.
                if (!c.HasSpottedTarget() || c.GetTarget() != existing.Target)
                {
                    if (Time.time - b.FocusCalledAt > Mathf.Clamp(S.FocusFireGrace.V, 0.5f, 15f))
                    {
                        try
                        {
                            if (squad.attackTarget == existing.Target) squad.attackTarget = null;
                        }
                        catch { }
                        _calls.Remove(key);
                    }
                }
                // With a call in place the leader never issues a new one, even to a worse threat.
                return;
            }

            // Leave any designation in place that was not made here.
            if (squad.attackTarget != null) return;

            // A squad holding an ambush keeps its own plan.
            if (S.AmbushBeatsDesignation.V && AmbushSystem.IsHolding(squad)) return;

            if (Time.time < b.FocusDecideAt) return;
            // The decision time advances before the threshold and chance checks, so the leader
            // rolls at most once every 1.5s.
            b.FocusDecideAt = Time.time + 1.5f;

            Actor seen = c.GetTarget();
            if (seen == null || seen.dead || !c.HasSpottedTarget()) return;

            float threat = b.TargetThreat;
            // Below the threat threshold, only a structure-type target or a highlighted reported
            // target still qualifies.
            if (threat < Mathf.Clamp(S.FocusFireThreshold.V, 0f, 4f))
            {
                bool structure = false;
                bool reported = false;
                try
                {
                    structure = seen.GetTargetType() != Actor.TargetType.Infantry;
                    reported = S.ReportedTargetsFocused.V && seen.IsHighlighted();
                }
                catch { }
                if (!structure && !reported) return;
            }

            float chance = S.FocusFireChance.V * b.T.SquadCohesion;

            // Outnumbered, the worst threat is where focus goes.
            if (S.OutnumberedFocusFire.V && LocalForceSystem.IsOutnumbered(b))
                chance *= Mathf.Clamp(S.OutnumberedFocusBonus.V, 1f, 4f);

            chance = Mathf.Clamp01(chance);
            if ((float)b.Rng.NextDouble() > chance) return;

            try
            {
                // The squad target is set before the call is recorded; if this throws, no call
                // tracks it.
                squad.attackTarget = seen;
                Call call = new Call
                {
                    Squad = squad,
                    Target = seen,
                    Expiry = Time.time + Mathf.Clamp(S.FocusFireDuration.V, 1f, 60f)
                };
                _calls[key] = call;
                b.FocusCalledAt = Time.time;
                Log.Debug("Squad " + squad.number + " (team " + squad.team
                    + ") calling out " + seen.name + " (threat " + threat.ToString("0.0") + ").");
            }
            catch { }
        }

        private sealed class Call
        {
            public Squad Squad;
            public Actor Target;
            public float Expiry;
        }
    }
}
