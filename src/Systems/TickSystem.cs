using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;

namespace UngodlyRavenfieldAI.Systems
{
    /// <summary>
    /// AI tick budget — replacement of ActorManager.UpdateAI's fixed per-frame AI cap.
    ///
    /// Stock UpdateAI ticks at most a fixed number of AIs per frame, rotating through the
    /// manager's list from lastAiUpdateEnd. This replacement keeps that rotation — it starts at
    /// the same offset, walks the list in the same order, skips the player's slot and dead
    /// actors, and writes lastAiUpdateEnd the same way — but the cap is configurable and can
    /// optionally adapt to the measured frame time.
    /// </summary>
    public static class TickSystem
    {
        private static AccessTools.FieldRef<ActorManager, int> _lastEnd;
        private static AccessTools.FieldRef<ActorManager, int> _playerIdx;
        private static AccessTools.FieldRef<ActorManager, int> _aiTicked;
        private static AccessTools.FieldRef<ActorManager, int> _aiMaxTick;
        private static AccessTools.FieldRef<ActorManager, float> _aiFill;
        private static bool _bound;
        private static bool _bindFailed;

        public static int LastTicked;   // AIs ticked last pass
        public static int LastBudget;   // cap applied last pass
        public static int AdaptiveCap;  // current adaptive cap, for the overlay / diagnostics

        private static float _smoothedFrameMs = -1f;

        private static int ResolveCap()
        {
            int ceiling = Mathf.Clamp(S.AiTickCap.V, 20, 600);
            if (!S.AdaptiveAiBudget.V)
            {
                AdaptiveCap = ceiling;
                return ceiling;
            }

            // Adaptive policy: smooth the frame time, then step the cap down while over the
            // frame-time target and back up while comfortably under it, between floor and ceiling.
            float frameMs = Time.unscaledDeltaTime * 1000f;
            if (frameMs > 0f && frameMs < 1000f)
                _smoothedFrameMs = _smoothedFrameMs < 0f ? frameMs : Mathf.Lerp(_smoothedFrameMs, frameMs, 0.03f);
            if (_smoothedFrameMs < 0f)
            {
                AdaptiveCap = ceiling;
                return ceiling;
            }

            int floor = Mathf.Clamp(S.MinAiTickCap.V, 10, 600);
            // Floor never exceeds ceiling, so the clamp below is well formed.
            floor = Mathf.Min(floor, ceiling);
            float target = 1000f / Mathf.Clamp(S.TargetFrameRate.V, 20f, 300f);
            if (AdaptiveCap <= 0) AdaptiveCap = ceiling;  // first pass → start at ceiling, step down if needed
            // The band from 8% under to 8% over the target avoids oscillation; steps go down by 2
            // and up by 1, so the cap backs off faster than it recovers.
            if (_smoothedFrameMs > target * 1.08f)
                AdaptiveCap = Mathf.Max(floor, AdaptiveCap - 2);
            else if (_smoothedFrameMs < target * 0.92f)
                AdaptiveCap = Mathf.Min(ceiling, AdaptiveCap + 1);
            AdaptiveCap = Mathf.Clamp(AdaptiveCap, floor, ceiling);
            return AdaptiveCap;
        }

        public static bool Bind()
        {
            // A failed bind is final for the session; no retry each frame.
            if (_bindFailed) return false;
            if (_bound) return true;
            try
            {
                _lastEnd    = AccessTools.FieldRefAccess<ActorManager, int>("lastAiUpdateEnd");
                _playerIdx  = AccessTools.FieldRefAccess<ActorManager, int>("playerActorIndex");
                _aiTicked   = AccessTools.FieldRefAccess<ActorManager, int>("ai_ticked");
                _aiMaxTick  = AccessTools.FieldRefAccess<ActorManager, int>("ai_maxTickCount");
                _aiFill     = AccessTools.FieldRefAccess<ActorManager, float>("ai_tickFillRatio");
                _bound = true;
                Log.Info("AI tick budget: bound to ActorManager internals successfully.");
                return true;
            }
            catch (Exception e)
            {
                _bindFailed = true;
                Log.Warn("AI tick budget: could not bind to ActorManager internals (" + e.Message +
                         "). The thinking cap will stay at Ravenfield's stock value of 50; everything else in the mod is unaffected.");
                return false;
            }
        }

        public static bool Replace(ActorManager __instance)
        {
            if (!S.MasterEnabled.V || !S.UncapAiTicks.V) return true;
            if (!Bind()) return true;                       // can't bind → run stock untouched
            if (__instance == null) return true;            // defensive; stock will surface the issue

            try
            {
                // Returning false skips stock UpdateAI, so nothing ticks while paused.
                if (Time.timeScale == 0f) return false;     // paused: nothing to tick

                List<AiActorController> ctrls = __instance.aiActorControllers;
                List<ActorData> data = __instance.actorData;
                if (ctrls == null || data == null) return true;  // nothing to do; let stock no-op

                int n = ctrls.Count;
                if (n == 0) return false;

                int last = _lastEnd(__instance);
                // An offset outside the list is reset to 0 before indexing.
                if (last < 0 || last >= n) last = 0;         // guard against a stale value after enlistment

                // The fill ratio spreads the whole list over about 0.2s: at 60fps (0.0167s), n=300
                // gives ceil(0.083*300)=25 per frame, below a higher configured cap.
                float fill = Time.smoothDeltaTime / 0.2f;
                int cap = Mathf.Min(ResolveCap(), Mathf.CeilToInt(fill * n));
                if (cap < 1) cap = 1;
                int budget = cap;

                int player = _playerIdx(__instance);
                int dataCount = data.Count;

                // Walk the list from the stored offset, stepping over the player's slot and
                // dead actors.
                for (int i = 0; i < n; i++)
                {
                    int idx = (last + i) % n;
                    if (idx == player) continue;           // the player isn't an AI
                    if (idx >= dataCount || data[idx].dead) continue;  // no data or dead
                    AiActorController ctrl = ctrls[idx];
                    if (ctrl == null) continue;

                    ctrl.TickAiCoroutines();
                    budget--;
                    // Written after each tick so the next frame resumes just past the last AI
                    // handled.
                    _lastEnd(__instance) = (idx + 1) % n;

                    if (budget <= 0) break;
                }

                // The number actually ticked; it can be less than cap when the list runs out
                // first.
                int ticked = cap - budget;
                _aiTicked(__instance) = ticked;
                _aiMaxTick(__instance) = cap;
                _aiFill(__instance) = fill;
                LastTicked = ticked;
                LastBudget = cap;
                return false;
            }
            catch (Exception e)
            {
                Log.Error("AI tick budget failed, falling back to stock behaviour: " + e.Message);
                // Marks binding as failed so all later calls run stock instead of erroring again.
                _bindFailed = true;  // don't spam; stock will take over this pass
                return true;
            }
        }
    }
}
