using UnityEngine;
using UngodlyRavenfieldAI.Core;
using UngodlyRavenfieldAI.Cfg;

namespace UngodlyRavenfieldAI.Core
{
    /// <summary>
    /// Shared static helpers. Mask values are raw layer bitmasks.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Bit 0 alone, which is layer 0.
        /// </summary>
        public const int GroundMask = 1;  // Default; buildings and geometry

        // Default layer plus layer 22 - the mask for "is there something between me and the ground".
        public const int AircraftHeightMask = 4194305;

        /// <summary>Default layer plus layer 23 - the line-of-fire ray.</summary>
        public const int SightMask = 8388609;

        // Main camera, looked up at most once per frame.
        private static Camera _cam;
        /// <summary>
        /// Starts at -1 so the very first call always looks the camera up, since frameCount is
        /// never negative.
        /// </summary>
        private static float  _camAt = -1f;

        public static Camera MainCamera()
        {
            // The camera is fetched once per frame. Any exception is cached as null for the rest
            // of that frame rather than retried on each call.
            if (_camAt != Time.frameCount)
            {
                _camAt = Time.frameCount;
                try { _cam = GameManager.GetMainCamera(); }
                catch { _cam = null; }
            }
            return _cam;
        }

        /// <summary>
        /// True when a position is farther from the main camera than the configured
        /// far-actor cull distance. Returns false when that distance is not positive
        /// or when there is no camera.
        /// </summary>
        public static bool IsDistantFromViewer(Vector3 pos)
        {
            // A value of zero or less turns culling off entirely.
            float maxDist = Cfg.S.FarActorCullDistance.V;
            if (maxDist <= 0f) return false;
            Camera cam = MainCamera();
            if (cam == null) return false;
            // Squared distances avoid a square root. With a 300 m cull distance, the test compares
            // against 90000.
            return (pos - cam.transform.position).sqrMagnitude > maxDist * maxDist;
        }

        // ---- Cheap vector helpers (avoids per-frame allocations) ----

        public static Vector3 Flat(Vector3 v) { v.y = 0f; return v; }

        /// <summary>
        /// Returns zero for near-vertical or zero vectors, below 0.0001 in flat length, instead of
        /// dividing by almost nothing.
        /// </summary>
        public static Vector3 FlatNorm(Vector3 v)
        {
            v.y = 0f;
            float m = v.magnitude;
            return m > 0.0001f ? v / m : Vector3.zero;
        }

        /// <summary>Right vector perpendicular to a flat direction.</summary>
        public static Vector3 Perp(Vector3 flatDir) { return new Vector3(flatDir.z, 0f, -flatDir.x); }

        // ---- Actor / vehicle helpers ----

        /// <summary>True when this bot has a squad.</summary>
        public static bool HasSquad(AiActorController c)
        {
            return c != null && c.squad != null;
        }

        public static bool IsUsableActor(Actor a)
        {
            return a != null && !a.dead && !a.isDeactivated;
        }

        /// <summary>
        /// The vehicle the bot drives, or null if it is not currently driving. Requires
        /// the driver seat, so gunners and passengers get null.
        /// </summary>
        public static Vehicle DrivenVehicle(AiActorController c)
        {
            if (c == null) return null;
            Actor seat = c.actor;
            // Seated is checked before the seat is read, so an unseated actor with a stale seat
            // reference returns null.
            if (seat == null || !seat.IsSeated()) return null;
            Seat s = seat.seat;
            if (s == null || s.vehicle == null) return null;
            if (!seat.IsDriver()) return null;
            return s.vehicle;
        }

        /// <summary>
        /// The vehicle the bot is IN, regardless of seat - driver, gunner, or passenger.
        /// </summary>
        public static Vehicle RiddenVehicle(AiActorController c)
        {
            if (c == null) return null;
            Actor seat = c.actor;
            if (seat == null || !seat.IsSeated()) return null;
            Seat s = seat.seat;
            return s != null ? s.vehicle : null;
        }

        /// <summary>
        /// Dot(up-vector, world-up) of a vehicle: +1 upright, 0 on its side, negative upside
        /// down. A missing vehicle counts as upright.
        /// </summary>
        public static float Uprightness(Vehicle v)
        {
            return v == null ? 1f : Vector3.Dot(v.transform.up, Vector3.up);
        }

        /// <summary>
        /// Height of the first surface hit at or below <paramref name="p"/>, or
        /// <see cref="float.MinValue"/> when there is nothing under it.
        /// </summary>
        public static float GroundHeightBelow(Vector3 p, float maxDrop = 400f)
        {
            RaycastHit hit;
            // The ray starts 2 m above the point and reaches 2 m further, so a surface slightly
            // above p still counts and the drop below p stays maxDrop.
            bool ok = Physics.Raycast(new Ray(p + Vector3.up * 2f, Vector3.down), out hit,
                                      maxDrop + 2f, AircraftHeightMask);
            // float.MinValue is a sentinel. Subtracting it from a height overflows toward
            // infinity, so test for it before doing arithmetic.
            return ok ? hit.point.y : float.MinValue;
        }

        /// <summary>
        /// Framerate-independent exponential approach toward a target.
        /// </summary>
        public static float Damp(float current, float target, float speed, float dt)
        {
            // The blend factor is 1 - e^(-speed·dt). At speed 5 and dt 0.1 it closes about 39% of
            // the gap, and two 0.05 steps give the same total.
            return Mathf.Lerp(current, target, 1f - Mathf.Exp(-speed * dt));
        }

        /// <summary>
        /// Height of a world point above the water level.
        /// </summary>
        public static float HeightAboveWater(Vector3 p)
        {
            return p.y - WaterLevel.GetHeight();
        }
    }
}
