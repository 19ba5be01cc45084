// Stand-in for UnityEngine.ScriptableObject: assets made at run time, with Awake / OnEnable on creation.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = string.Empty;
            Engine.RegisterAsset(asset);
            return asset;
        }
    }
}
