using System;
using System.Collections.Generic;

namespace DORVIREN.MINDASuite.Core.Infrastructure
{
    /// <summary>
    /// The objects the composition root registers, by type; BuildUp hands them to an object's properties.
    /// </summary>
    public static class IoC
    {
        private static readonly Dictionary<Type, object> _registered = new Dictionary<Type, object>();

        public static void Register<T>(T instance)
        {
            // Registering the same T again replaces the earlier instance. Lookup is by T exactly,
            // so register under the type the properties declare.
            lock (_registered) _registered[typeof(T)] = instance;
        }

        /// <summary>
        /// Sets each public settable property whose type is registered.
        /// </summary>
        public static void BuildUp(object target)
        {
            lock (_registered)
            {
                foreach (var property in target.GetType().GetProperties())
                {
                    object instance;
                    // A property matches only on its exact declared type. A matching property is
                    // overwritten even if it already has a value.
                    if (property.CanWrite && property.GetSetMethod() != null && _registered.TryGetValue(property.PropertyType, out instance))
                        property.SetValue(target, instance);
                }
            }
        }
    }
}
