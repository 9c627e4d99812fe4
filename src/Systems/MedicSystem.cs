using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;
using UnityEngine;

namespace UngodlyRavenfieldAI.Systems {
    /// <summary>
    /// Fire-team support. Squadmates that carry a medi-pack/ammo box walk to a wounded or needy buddy within
    /// <c>MedicSeekRange</c>; a hurt or low-on-ammo squadmate seeks out one carrying the top-up itself.
    /// </summary>
    public static class MedicSystem {
        /// <summary>
        /// Runs once per brain per update. Any gate that fails returns before the seek timer is
        /// touched, so a blocked actor re-checks on the very next tick.
        /// </summary>
        public static void Tick(Brain b, float dt) {
            if (!S.MasterEnabled.V || (!S.MedicBehaviour.V && !S.ResupplyBehaviour.V)) return;
            var c = b.Ctrl; var self = b.Act;
            if (c == null || self == null || self.dead || self.fallenOver) return;
            if (c.HasSpottedTarget()) return;                                      // never break off from a fight for this
            if (self.IsSeated() || self.IsSwimming() || self.parachuteDeployed) return;
            if (c.isDefaultMovementOverridden || c.IsFollowingScriptedPath()) return;   // scripted missions / other squad systems stay in control
            if (c.IsEnteringVehicle()) return;
            if (c.IsOnPlayerSquad()) return;                                       // don't shadow the player's own systems
            var sq = c.squad;
            if (sq == null || sq.members == null || sq.members.Count < 2) return;
            // Throttles the search to one pass every 2.5 s. The timer is stamped before the work,
            // so a failed or fruitless pass still waits the full interval.
            if (Time.time < b.SupportSeekAt) return;
            b.SupportSeekAt = Time.time + 2.5f;

            // (a) Self has a medi-pack and a buddy is hurt → walk over and top them up.
            if (TryBeSupport(b, c, self, sq)) return;

            // (b) Self is hurt / out of ammo → go to a squadmate carrying a top-up.
            TrySeekSupport(b, c, self, sq);
        }

        /// <summary>Medic duty: move toward the most-needing squadmate if we have a top-up and they need one.</summary>
        private static bool TryBeSupport(Brain b, AiActorController c, Actor self, Squad sq) {
            // Each branch only counts when its behaviour toggle is on, the slot index is inside
            // the weapons array, the item is full, and the squad-wide cooldown is idle. A
            // half-used pack never sends anyone walking.
            bool providesHealth = false, providesAmmo = false;
            try {
                providesHealth = S.MedicBehaviour.V && self.hasMedipack && self.weapons != null
                                 && self.medipackSlot < self.weapons.Length && self.weapons[self.medipackSlot] != null
                                 && self.weapons[self.medipackSlot].AmmoFull() && !sq.MedipackCoolingDown();
                providesAmmo = S.ResupplyBehaviour.V && self.hasAmmoBox && self.weapons != null
                               && self.ammoBoxSlot < self.weapons.Length && self.weapons[self.ammoBoxSlot] != null
                               && self.weapons[self.ammoBoxSlot].AmmoFull() && !sq.ResupplyCoolingDown();
            } catch { return false; }
            if (!providesHealth && !providesAmmo) return false;

            bool anyoneNeeds = false, healthNeeded = false;
            // The squad-level checks are cheap early-outs before the per-member scan. If they say
            // no one needs anything, FindNeediest is never run.
            try { healthNeeded = providesHealth && sq.MemberNeedsHealth(); anyoneNeeds = healthNeeded || (providesAmmo && sq.MemberNeedsResupply()); } catch { return false; }
            if (!anyoneNeeds) return false;

            // The search is for the hurt only while someone needs health; else for the needy of ammo.
            var target = FindNeediest(self, sq, healthNeeded);
            if (target == null) return false;

            float dist = Vector3.Distance(self.Position(), target.Position());
            // Inside 6 m this reports success without issuing a Goto. That keeps Tick from falling
            // into TrySeekSupport for an actor that is already standing by its buddy.
            if (dist < 6f) return true;                                            // arrived — hold (let the actual top-up do the work)
            // The range is clamped to 5–200 m whatever the setting says. Here "too far" returns
            // false so the actor may still seek support for itself.
            if (dist > Mathf.Clamp(S.MedicSeekRange.V, 5f, 200f)) return false;    // too far to bother
            try {
                if (!c.CanCalculateNewPath()) return false;
                // A priority-20 claim can be refused by a stronger movement intent. In that case
                // the whole support attempt is dropped for this 2.5 s window.
                if (!MovementIntent.TryClaim(b, 20)) return false;   // an attack/stand-down outranks the rush
                c.Goto(target.Position(), false);
                Log.Debug(self.name + " moving to support " + target.name + " (" + dist.ToString("0") + "m).");
                return true;
            } catch { return false; }
        }

        /// <summary>
        /// Returns null when no teammate qualifies. For ammo, every needy member scores the same,
        /// so distance alone decides.
        /// </summary>
        private static Actor FindNeediest(Actor self, Squad sq, bool health) {
            Actor best = null; float bestScore = float.MinValue;
            for (int i = 0; i < sq.members.Count; i++) {
                var m = sq.members[i]; if (m == null) continue;
                var a = m.actor; if (a == null || a.dead || a.isDeactivated || a == self || a.IsSeated()) continue;
                float need;
                // Members at 80 health or more are ignored. Example: at health 30, standing 20 m
                // away, need = 70 - 10 = 60.
                if (health) { if (a.health >= 80f) continue; need = 100f - a.health; }
                else { bool nr = false; try { nr = a.needsResupply; } catch { } if (!nr) continue; need = 50f; }
                // Each metre costs half a point. A buddy 10 HP more hurt wins unless they are over
                // 20 m further away.
                need -= Vector3.Distance(self.Position(), a.Position()) * 0.5f;   // prefer the closer of equally hurt
                if (need > bestScore) { bestScore = need; best = a; }
            }
            return best;
        }

        /// <summary>Self-preservation / low-resources: head for a squadmate carrying a full medi-pack or ammo box.</summary>
        private static void TrySeekSupport(Brain b, AiActorController c, Actor self, Squad sq) {
            // The health threshold is clamped to 1–95, so a setting of 0 or 100 cannot make every
            // actor or no actor count as hurt.
            bool needsHealth = S.MedicBehaviour.V && self.health < Mathf.Clamp(S.MedicHealthThreshold.V, 1f, 95f);
            bool needsAmmo = false; try { needsAmmo = S.ResupplyBehaviour.V && self.needsResupply; } catch { }
            // The posture system's low-ammo check is a second trigger, and it still needs
            // ResupplyBehaviour to be on.
            if (!needsAmmo && S.ResupplyBehaviour.V && PostureSystem.IsLowOnAmmo(b)) needsAmmo = true;
            if (!needsHealth && !needsAmmo) return;

            float range = Mathf.Clamp(S.MedicSeekRange.V, 5f, 200f);
            // Starting bestSqr at range² both caps the search radius and avoids a square root per
            // member. For example, a 50 m range gives 2500.
            Actor best = null; float bestSqr = range * range;
            for (int i = 0; i < sq.members.Count; i++) {
                var m = sq.members[i]; if (m == null) continue;
                var a = m.actor; if (a == null || a.dead || a.isDeactivated || a.IsSeated() || a == self) continue;
                bool carries = false;
                try {
                    // A carrier qualifies only if its pack or box is full, the same rule
                    // TryBeSupport applies to itself.
                    if (needsHealth && a.hasMedipack && a.weapons != null && a.medipackSlot < a.weapons.Length
                        && a.weapons[a.medipackSlot] != null && a.weapons[a.medipackSlot].AmmoFull()) carries = true;
                    if (!carries && needsAmmo && a.hasAmmoBox && a.weapons != null && a.ammoBoxSlot < a.weapons.Length
                        && a.weapons[a.ammoBoxSlot] != null && a.weapons[a.ammoBoxSlot].AmmoFull()) carries = true;
                } catch { }
                if (!carries) continue;
                float dSqr = (a.Position() - self.Position()).sqrMagnitude;
                if (dSqr < bestSqr) { bestSqr = dSqr; best = a; }
            }
            if (best == null) return;
            // 36 is 6 m squared, the same radius at which a carrier stops approaching in
            // TryBeSupport.
            if (bestSqr < 36f) return;                   // already within ~6m — topped-up logic will pick it up
            try {
                if (!c.CanCalculateNewPath()) return;
                // Claims at priority 60, higher than the carrier's 20.
                if (!MovementIntent.TryClaim(b, 60)) return;   // don't divert from a fight to grab ammo
                c.Goto(best.Position(), false);
                Log.Debug(self.name + " (health " + self.health.ToString("0") + ") heading to " + best.name + " for support.");
            } catch { }
        }
    }
}
