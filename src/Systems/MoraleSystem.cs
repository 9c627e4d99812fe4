using System.Collections.Generic;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;
using UnityEngine;

namespace UngodlyRavenfieldAI.Systems {
    /// <summary>
    /// Squad morale as a smoothed, clamped scalar (1.0 baseline): updated on casualties and kills,
    /// recovers toward baseline over time.
    /// </summary>
    public static class MoraleSystem {
        /// <summary>
        /// LastTouched is the Time.time of the last adjustment. Decay is worked out lazily from it
        /// on read instead of being ticked every frame.
        /// </summary>
        private struct Entry { public float Value; public float LastTouched; }
        private static readonly Dictionary<int, Entry> _morale = new Dictionary<int, Entry>(64);

        /// <summary>Drops all tracked squad morale.</summary>
        public static void Clear() { _morale.Clear(); }

        /// <summary>
        /// Packs team and squad number into one key, which stays unique while number is below
        /// 65536. Example: team 1, squad 3 gives 65539. A null squad maps to int.MinValue.
        /// </summary>
        private static int KeyOf(Squad sq) { return sq == null ? int.MinValue : (sq.team * 65536 + sq.number); }

        /// <summary>Current morale for the squad this controller belongs to (1.0 baseline, or 1.0 when off/none).</summary>
        public static float Of(AiActorController c) {
            if (c == null) return 1.0f;
            if (!S.MasterEnabled.V || !S.MoraleEnabled.V) return 1.0f;
            Squad sq = c.squad;
            if (sq == null) return 1.0f;
            int key = KeyOf(sq);
            Entry e;
            if (!_morale.TryGetValue(key, out e)) return 1.0f;
            return Recovered(e);
        }

        /// <summary>A stored entry as read now, recovered toward baseline since it was last touched.</summary>
        private static float Recovered(Entry e) {
            // Rate is clamped to 0.001–2 per second. With rate 0.1, a squad at 0.6 reads about
            // 0.85 after 10 s, since 1 - 0.4·e^-1 ≈ 0.853.
            float rate = Mathf.Clamp(S.MoraleRecoveryRate.V, 0.001f, 2f);
            float age = Time.time - e.LastTouched;
            // Exponential recovery toward baseline while the squad isn't suffering.
            return Mathf.Clamp(1f + (e.Value - 1f) * Mathf.Exp(-rate * age), S.MoraleFloor.V, S.MoraleCeiling.V);
        }

        /// <summary>Convenience: <see cref="Of"/> pre-scaled by the morale effect strength for callers that want a damped factor.</summary>
        public static float FactorFor(AiActorController c) {
            float m = Of(c);
            float strength = Mathf.Clamp(S.MoraleEffectStrength.V, 0f, 2f);
            // Strength 0 always gives a neutral 1.0 and strength 2 doubles the deviation. Example:
            // morale 0.8 with strength 0.5 gives 0.9.
            return 1f + (m - 1f) * strength;
        }

        /// <summary>As <see cref="FactorFor(AiActorController)"/>, taking the brain handle. Null-safe → neutral 1.0.</summary>
        public static float FactorFor(Brain b) { return b != null ? FactorFor(b.Ctrl) : 1.0f; }

        private static void Adjust(Squad sq, float delta) {
            // Zero deltas are skipped, so they do not reset LastTouched and restart the decay
            // clock.
            if (sq == null || Mathf.Approximately(delta, 0f)) return;
            int key = KeyOf(sq);
            Entry e;
            float baseline = 1.0f;
            if (_morale.TryGetValue(key, out e)) {
                // First decay toward baseline for elapsed time…
                float rate = Mathf.Clamp(S.MoraleRecoveryRate.V, 0.001f, 2f);
                // The decay so far is baked into Value before the delta is added, so Of() can keep
                // measuring decay from the new LastTouched without counting the old stretch twice.
                baseline = 1f + (e.Value - 1f) * Mathf.Exp(-rate * (Time.time - e.LastTouched));
            }
            e.Value = Mathf.Clamp(baseline + delta, S.MoraleFloor.V, S.MoraleCeiling.V);
            e.LastTouched = Time.time;
            _morale[key] = e;
        }

        /// <summary>
        /// A death lowers the victim's squad morale, scaled by that squad's size (and, optionally, that of
        /// nearby friendly squads); a kill by an enemy raises the killer's squad morale.
        /// </summary>
        public static void OnCasualty(Actor victim, Actor killer) {
            if (!S.MasterEnabled.V || !S.MoraleEnabled.V) return;
            if (victim == null) return;
            try {
                var victimCtrl = victim.controller as AiActorController;
                if (victimCtrl != null && victimCtrl.squad != null) {
                    // An empty member list is treated as size 1 and a null list as size 4.
                    // Example: a 2-man squad gets factor 2, and a 12-man squad gets 0.4 from the
                    // clamp floor.
                    int squadSize = victimCtrl.squad.members != null ? Mathf.Max(1, victimCtrl.squad.members.Count) : 4;
                    float sizeFactor = Mathf.Clamp(4f / squadSize, 0.4f, 2f);  // small squads feel it more
                    // Abs() keeps the loss negative and the kill gain positive even if the
                    // settings are entered with the wrong sign.
                    Adjust(victimCtrl.squad, -Mathf.Abs(S.MoraleLossPerCasualty.V) * sizeFactor);

                    // Witnessed losses: a casualty close to an ally depresses that nearby squad too,
                    // a fraction of the loss. Opt-in.
                    if (S.WitnessedLosses.V) SpreadToWitnesses(victim, victimCtrl.squad);
                }
                if (killer != null && !ReferenceEquals(killer, victim)) {
                    // Returning here is safe because the victim's own loss has already been
                    // applied above.
                    if (killer.team == victim.team) return;  // a friendly killing another friendly is a casualty, not a kill
                    var kCtrl = killer.controller as AiActorController;
                    if (kCtrl != null && kCtrl.squad != null) {
                        Adjust(kCtrl.squad, Mathf.Abs(S.MoraleGainPerKill.V));
                    }
                }
            } catch { }
        }

        /// <summary>Each friendly squad (other than the victim's own, which already gets the full loss)
        /// whose actors are within the witness radius of the death takes a fraction of the
        /// morale loss. Bounded by team + radius; one pass over the actor list per death.</summary>
        private static void SpreadToWitnesses(Actor victim, Squad ownSquad) {
            ActorManager am = ActorManager.instance;
            if (am == null || am.actors == null) return;
            float radius = Mathf.Clamp(S.WitnessRadius.V, 5f, 200f);
            float radiusSqr = radius * radius;
            float share = Mathf.Clamp01(S.WitnessShare.V);
            if (share <= 0f) return;
            Vector3 pos = victim.Position();
            // Each squad takes the share once, wherever its members stand in the list.
            var seen = new HashSet<int>();
            for (int i = 0; i < am.actors.Count; i++) {
                Actor a = am.actors[i];
                if (a == null || a.dead || a.isDeactivated || !a.aiControlled) continue;
                if (a.team != victim.team) continue;
                if ((a.Position() - pos).sqrMagnitude > radiusSqr) continue;
                var c = a.controller as AiActorController;
                // Only AI-controlled friendlies in another squad count. The victim's own squad
                // already took the full loss.
                if (c == null || c.squad == null || ReferenceEquals(c.squad, ownSquad)) continue;
                if (!seen.Add(KeyOf(c.squad))) continue;
                Adjust(c.squad, -Mathf.Abs(S.MoraleLossPerCasualty.V) * share);
            }
        }

        /// <summary>Per-squad morale readout for the debug overlay (compact, single-line).</summary>
        public static string Summary() {
            // Aggregates only squads that have been adjusted at least once. Squads still at
            // baseline are not in the average.
            if (_morale.Count == 0) return "morale n/a";
            float lo = float.MaxValue, hi = float.MinValue, sum = 0f;
            foreach (var kv in _morale) {
                float v = Recovered(kv.Value);
                if (v < lo) lo = v;
                if (v > hi) hi = v;
                sum += v;
            }
            return "morale " + (sum / _morale.Count).ToString("0.00") + " (" + lo.ToString("0.0") + "-" + hi.ToString("0.0") + ") across " + _morale.Count;
        }
    }
}
