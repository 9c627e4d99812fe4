// Stand-in for the Unity engine's scene render settings (UnityEngine.RenderSettings, FogMode): plain
// fields the host or a test sets; the plug-in reads fog and ambient light from them.
namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogEndDistance = 300f, fogDensity = 0.01f;
        public static Color ambientLight = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
