// Stand-in for FreshMvvm's IOC container: registered services are single instances, built by constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FreshMvvm
{
    public class FreshIOC
    {
        public static FreshIOC Container { get; } = new FreshIOC();

        readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();
        readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        /// <summary>Maps TService to TImplementation, replacing an earlier registration and its instance.</summary>
        public void Register<TService, TImplementation>() where TImplementation : TService
        {
            lock (_types)
            {
                _types[typeof(TService)] = typeof(TImplementation);
                _instances.Remove(typeof(TService));
            }
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>A registered service gives its one instance; any other class is built anew.</summary>
        public object Resolve(Type type)
        {
            lock (_types)
            {
                if (_instances.TryGetValue(type, out var instance))
                    return instance;
                if (_types.TryGetValue(type, out var implementation))
                    return _instances[type] = Create(implementation);
            }
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException($"Nothing is registered for {type.FullName}");
            return Create(type);
        }

        object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new InvalidOperationException($"{type.FullName} has no public constructor");
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}
