// Stands in for BepInEx's BaseUnityPlugin: a MonoBehaviour whose constructor fills Info.Metadata
// from the class's [BepInPlugin] attribute and names Logger after the plug-in.
using System;
using BepInEx.Logging;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        public PluginInfo Info { get; }
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            var meta = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Info = new PluginInfo { Metadata = meta };
            Logger = new ManualLogSource(meta != null ? meta.Name : GetType().Name);
        }
    }
}
