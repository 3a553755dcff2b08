// Stand-in for DryIoc: a reflection-based container with transient, singleton and instance
// registrations, optionally keyed by a service name, and constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DryIoc
{
    public interface IResolver
    {
        object Resolve(Type serviceType, object serviceKey = null, object[] args = null);
    }

    public interface IRegistrator
    {
        void Register(Type serviceType, Type implementationType, IReuse reuse = null, object serviceKey = null);

        void RegisterInstance(Type serviceType, object instance, object serviceKey = null);
    }

    public interface IContainer : IResolver, IRegistrator
    {
        T Resolve<T>();
    }

    public interface IReuse
    {
    }

    public static class Reuse
    {
        public static readonly IReuse Transient = new ReuseKind();
        public static readonly IReuse Singleton = new ReuseKind();

        private sealed class ReuseKind : IReuse
        {
        }
    }

    public static class Resolver
    {
        public static T Resolve<T>(this IResolver resolver)
        {
            return (T)resolver.Resolve(typeof(T));
        }
    }

    public class ContainerException : InvalidOperationException
    {
        public ContainerException(string message) : base(message)
        {
        }
    }

    public class Container : IContainer
    {
        private readonly Dictionary<(Type, object), Registration> _registrations = new Dictionary<(Type, object), Registration>();

        public void Register(Type serviceType, Type implementationType, IReuse reuse = null, object serviceKey = null)
        {
            // A second registration under the same type and key replaces the first here; DryIoc by
            // default appends another unkeyed registration and throws for a duplicate key.
            _registrations[(serviceType, serviceKey)] = new Registration { ImplementationType = implementationType, IsSingleton = reuse == Reuse.Singleton };
        }

        public void RegisterInstance(Type serviceType, object instance, object serviceKey = null)
        {
            _registrations[(serviceType, serviceKey)] = new Registration { Instance = instance, IsSingleton = true };
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>
        /// A registered service is built from its registration; an unregistered concrete class is
        /// built directly. The args fill constructor parameters of their type, on this service only.
        /// </summary>
        public object Resolve(Type serviceType, object serviceKey = null, object[] args = null)
        {
            args = args ?? new object[0];
            if (_registrations.TryGetValue((serviceType, serviceKey), out var registration))
            {
                if (!registration.IsSingleton)
                    return Construct(registration.ImplementationType, args);
                lock (registration)
                    return registration.Instance ?? (registration.Instance = Construct(registration.ImplementationType, args));
            }
            // This builds an unregistered concrete class, whereas a DryIoc Container on its
            // default rules throws a ContainerException for a type that was never registered.
            if (serviceKey == null && IsConstructible(serviceType))
                return Construct(serviceType, args);
            throw new ContainerException($"Unable to resolve {serviceType}" + (serviceKey == null ? "" : $" with key \"{serviceKey}\""));
        }

        private object Construct(Type type, object[] args)
        {
            var constructor = FindConstructor(type, args)
                ?? throw new ContainerException($"No constructor of {type} has parameters that can all be resolved");
            var values = constructor.GetParameters().Select(p =>
                args.FirstOrDefault(p.ParameterType.IsInstanceOfType)
                ?? (CanResolve(p.ParameterType, args) ? Resolve(p.ParameterType) : p.DefaultValue)).ToArray();
            return constructor.Invoke(values);
        }

        /// <summary>
        /// The public constructor with the most parameters whose parameters can all be resolved
        /// (or have defaults); one that needs no unregistered class built is preferred, so
        /// NavigationPage() wins over NavigationPage(Page).
        /// </summary>
        private ConstructorInfo FindConstructor(Type type, object[] args)
        {
            return type.GetConstructors()
                .OrderBy(c => c.GetParameters().All(p => IsRegistered(p.ParameterType, args) || p.HasDefaultValue) ? 0 : 1)
                .ThenByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType, args) || p.HasDefaultValue));
        }

        private bool IsRegistered(Type type, object[] args)
        {
            return args.Any(type.IsInstanceOfType) || _registrations.ContainsKey((type, null));
        }

        private bool CanResolve(Type type, object[] args)
        {
            return IsRegistered(type, args) || IsConstructible(type);
        }

        private bool IsConstructible(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
                && !type.ContainsGenericParameters && FindConstructor(type, new object[0]) != null;
        }

        private sealed class Registration
        {
            public Type ImplementationType;
            public bool IsSingleton;
            public object Instance;
        }
    }
}
