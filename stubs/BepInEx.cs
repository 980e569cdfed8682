// Stand-in for the BepInEx plug-in loader: the plug-in's base class and the attributes the loader reads.
using System;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour { }

    public class BepInPlugin : Attribute
    {
        public string GUID, Name, Version;

        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
            Version = version;
        }
    }

    public class BepInDependency : Attribute
    {
        public string DependencyGUID;

        public BepInDependency(string guid) => DependencyGUID = guid;
    }
}
