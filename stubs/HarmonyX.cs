// Stand-in for HarmonyX's Harmony.UnpatchSelf(), which the BepInEx build of Harmony offers and
// Lib.Harmony lacks: it removes every patch made under this instance's id.
namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        public static void UnpatchSelf(this Harmony harmony) { harmony.UnpatchAll(harmony.Id); }
    }
}
