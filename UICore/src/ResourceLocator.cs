using System;
using System.Collections.Generic;

namespace UI.Core
{
    /// <summary>
    /// Shared instances by type. An unregistered class with a public parameterless constructor is
    /// created on first request and kept; any other unregistered type cannot be resolved.
    /// </summary>
    public static class ResourceLocator
    {
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static void Register<T>(T instance)
        {
            lock (Instances)
            {
                Instances[typeof(T)] = instance;
            }
        }

        public static T GetInstance<T>()
        {
            var type = typeof(T);
            lock (Instances)
            {
                if (Instances.TryGetValue(type, out var instance))
                {
                    return (T)instance;
                }

                if (!type.IsClass || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    throw new InvalidOperationException($"No instance of {type.FullName} is registered.");
                }

                var created = Activator.CreateInstance<T>();
                Instances[type] = created;
                return created;
            }
        }
    }
}
