// The start: loads the plug-in into the host, builds the example battle and runs it.
// Arguments: seconds to run (default 10), then input events: KEY@seconds (a key pressed, e.g. F5@1)
// click:TEXT@seconds (a click on the control showing TEXT, e.g. click:Save@2) and
// type:CAPTION=TEXT@seconds (TEXT typed into the field drawn after CAPTION, e.g. type:Search=grenade@2).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        float seconds = 10f;
        var events = new List<KeyValuePair<int, string>>();
        foreach (string arg in args)
        {
            int at = arg.LastIndexOf('@');
            if (at < 0) { seconds = float.Parse(arg, CultureInfo.InvariantCulture); continue; }
            int frame = Mathf.RoundToInt(float.Parse(arg.Substring(at + 1), CultureInfo.InvariantCulture) / Host.FrameTime);
            events.Add(new KeyValuePair<int, string>(frame, arg.Substring(0, at)));
        }

        Host.LoadPlugin(Directory.GetCurrentDirectory());
        Host.BuildBattle();
        int frames = Mathf.RoundToInt(seconds / Host.FrameTime);
        for (int f = 1; f <= frames; f++)
        {
            var keys = new List<KeyCode>();
            string shown = null;
            foreach (var e in events)
            {
                if (e.Key != f) continue;
                shown = e.Value;
                if (e.Value.StartsWith("click:")) GUI.QueueClick(e.Value.Substring(6));
                else if (e.Value.StartsWith("type:")) { int eq = e.Value.IndexOf('='); GUI.QueueTyping(e.Value.Substring(5, eq - 5), e.Value.Substring(eq + 1)); }
                else keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), e.Value));
            }
            Host.Frame(keys.ToArray());
            if (shown != null) Console.WriteLine("[screen after " + shown + "] " + string.Join(" | ", GUI.LastFrame));
            if (f % 60 == 0) PrintSoldiers(f / 60);
        }
        UnityEngine.Object.Destroy(Host.Plugin);
    }

    static void PrintSoldiers(int second)
    {
        Console.WriteLine("-- " + second + " s");
        foreach (AiActorController c in Host.Soldiers)
        {
            Actor a = c.actor, t = c.GetTarget();
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,-8} team {1} at {2,-22} target {3,-8} order {4}",
                a.name, a.team, a.Position(), t != null ? t.name : "-", c.lastOrder ?? "-"));
        }
    }
}
