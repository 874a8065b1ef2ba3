// Stand-in for the Unity engine's ScriptableObject (UnityEngine); a plain replacement so the game's scripts run.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            LifeCycle life = LifeCycle.For(type);
            LifeCycle.Call(life.Awake, so);
            LifeCycle.Call(life.OnEnable, so);
            return so;
        }
    }
}
