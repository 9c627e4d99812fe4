// Stands in for BepInEx's logging (BepInEx.Logging.ManualLogSource): each call writes one line to
// standard output, e.g. "[Info   :Ungodly Ravenfield AI] text".
using System;

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        readonly string _sourceName;

        public ManualLogSource(string sourceName) { _sourceName = sourceName; }

        public void LogInfo(object data) { Write("Info", data); }
        public void LogWarning(object data) { Write("Warning", data); }
        public void LogError(object data) { Write("Error", data); }

        void Write(string level, object data)
        {
            Console.WriteLine("[" + level.PadRight(7) + ":" + _sourceName + "] " + data);
        }
    }
}
