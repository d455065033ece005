// Stand-in for Soomla's UnitySingleton (the SDK's base of its one-per-app components): the
// instance is found or created on its own GameObject, registered once, and kept across scenes
// when the subclass asks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Traceback.Singletons
{
    public abstract class UnitySingleton : MonoBehaviour
    {
        private static readonly Dictionary<Type, UnitySingleton> s_instances = new Dictionary<Type, UnitySingleton>();

        protected virtual bool DontDestroySingleton { get { return false; } }

        protected virtual void InitAfterRegisteringAsSingleInstance() { }

        public static T GetSynchronousCodeGeneratedInstance<T>() where T : UnitySingleton
        {
            UnitySingleton instance;
            if (s_instances.TryGetValue(typeof(T), out instance) && instance != null) { return (T)instance; }
            var go = new GameObject(typeof(T).Name);
            instance = go.AddComponent<T>();
            s_instances[typeof(T)] = instance;
            if (instance.DontDestroySingleton) { DontDestroyOnLoad(go); }
            instance.InitAfterRegisteringAsSingleInstance();
            return (T)instance;
        }
    }
}
