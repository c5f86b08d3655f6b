/*
 * Hands out the program's services: the start registers a factory for each type, Resolve calls it.
 */
using System;
using System.Collections.Concurrent;

namespace Utilities
{
    public static class DependencyManager
    {
        private static readonly ConcurrentDictionary<Type, Func<object>> Factories =
            new ConcurrentDictionary<Type, Func<object>>();

        public static void Register<T>(Func<T> factory)
        {
            Factories[typeof(T)] = () => factory();
        }

        public static T Resolve<T>()
        {
            return (T) Factories[typeof(T)]();
        }
    }
}
