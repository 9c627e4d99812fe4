using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Systems
{
    /// <summary>
    /// Attack the flag, then hold it: once a bot's objective point is under attack it presses
    /// forward harder, then stays nearby once the point is secured instead of wandering off.
    /// </summary>
    public static class CaptureSystem
    {
        /// <summary>Per-bot, throttled: how contested/threatened its capture point is right now, 0..1.</summary>
        public static void Tick(Brain b, float dt)
        {
            // Urgency and consolidation are zeroed whenever the feature is off or the bot cannot
            // act, so readers never act on stale values.
            if (!S.MasterEnabled.V || !S.CaptureTempo.V)
            {
                b.CaptureUrgency = 0f;
                b.Consolidating = false;
                return;
            }
            AiActorController c = b.Ctrl;
            Actor self = b.Act;
            if (c == null || self == null || self.dead)
            {
                b.CaptureUrgency = 0f;
                b.Consolidating = false;
                return;
            }
            if (Time.time < b.CaptureCheckAt) return;
            // The point state is sampled at most once per second for each bot.
            b.CaptureCheckAt = Time.time + 1f;

            CapturePoint pt;
            if ((pt = b.ObjectivePoint) == null)
            {
                b.CaptureUrgency = 0f;
                b.Consolidating = false;
                return;
            }
            try
            {
                float control = Mathf.Clamp01(pt.control);
                bool ownedByUs = pt.owner == self.team;
                bool underAttack = false;
                // If IsUnderAttack throws, the plain contested flag is used instead.
                try { underAttack = pt.isContested || pt.IsUnderAttack(); }
                catch { underAttack = pt.isContested; }

                // Urgency rises as control falls: control 0.25 on a point under attack gives 0.75,
                // and no objective gives 0.
                b.CaptureUrgency = (underAttack && b.Objective != ObjectiveMode.None)
                    ? Mathf.Clamp01(1f - control) : 0f;
                // The bot holds a point its team owns until control reaches the configured level,
                // clamped to 0..1.
                b.Consolidating = ownedByUs && control < Mathf.Clamp01(S.ConsolidateUntilControl.V);
            }
            catch
            {
                b.CaptureUrgency = 0f;
                b.Consolidating = false;
            }
        }

        /// <summary>Forward-movement caution factor: contested point => more likely to keep pushing.</summary>
        public static float UrgencyFactor(Brain b)
        {
            if (b == null || b.CaptureUrgency <= 0f) return 1f;
            if (!S.MasterEnabled.V || !S.CaptureTempo.V) return 1f;
            float maxF = Mathf.Clamp(S.CaptureUrgencyStrength.V, 1f, 3f);
            // Example: strength 2 at urgency 0.5 gives 1.5; the result ranges from 1 to the
            // strength, which is capped at 3.
            return Mathf.Lerp(1f, maxF, b.CaptureUrgency);
        }

        /// <summary>True when the bot just secured its objective and should hold it rather than move on.</summary>
        public static bool IsConsolidating(Brain b)
        {
            return b != null && b.Consolidating && S.MasterEnabled.V && S.CaptureTempo.V && S.ConsolidateAfterCapture.V;
        }

        /// <summary>Hold-radius multiplier while consolidating (stay close to the point).</summary>
        public static float ConsolidationHold(Brain b)
        {
            if (!IsConsolidating(b)) return 1f;
            // The strength is kept between 1 and 3, so consolidating never shrinks the hold
            // radius.
            return Mathf.Clamp(S.ConsolidateStrength.V, 1f, 3f);
        }
    }
}
