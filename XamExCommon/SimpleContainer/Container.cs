using System;
using System.Collections.Generic;

namespace SimpleContainer
{
    /// <summary>
    /// Holds one instance per service type: the app registers its services at start and the
    /// library resolves them.
    /// </summary>
    public class Container
    {
        public static Container Instance { get; } = new Container();

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Register<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public T Resolve<T>()
        {
            if (!services.TryGetValue(typeof(T), out object service))
            {
                throw new InvalidOperationException(typeof(T).FullName + " is not registered.");
            }
            return (T)service;
        }
    }
}
