using System.IO;
using System.Linq;
using HarmonyLib;
using UngodlyRavenfieldAI.Patches;
using Xunit;

namespace Tests
{
    public class PluginTests
    {
        [Fact]
        public void StartUpWritesTheConfigPatchesAndRetunesTheAi()
        {
            Battle.Unload();
            float stockReaction = AiActorController.PARAMETERS.REACTION_TIME;
            int appliedBefore = AiPatches.Applied, missingBefore = AiPatches.Missing;
            Battle.New();
            string cfg = Path.Combine(Battle.Root, "BepInEx", "config", "UngodlyRavenfieldAI.cfg");
            Assert.Equal(564, File.ReadAllLines(cfg).Count(l => l.Contains(" = ")));
            // The counters add up over every start in the process; this start adds 65 and no miss.
            Assert.Equal(65, AiPatches.Applied - appliedBefore);
            Assert.Equal(missingBefore, AiPatches.Missing);
            Assert.Equal(stockReaction * 0.85f, AiActorController.PARAMETERS.REACTION_TIME, 4);
        }
    }
}
