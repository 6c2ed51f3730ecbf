// Stand-in for BepInEx: the plug-in attribute, the plug-in base class and its console log.
using System.Reflection;
using BepInEx.Logging;

namespace BepInEx
{
    /// <summary>
    /// The stub keeps only Name; the BepInEx attribute also exposes GUID and Version.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public string Name = Name;
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>()!.Name);
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info: {sourceName}] {data}");
        public void LogError(object data) => Console.WriteLine($"[Error: {sourceName}] {data}");
    }
}
