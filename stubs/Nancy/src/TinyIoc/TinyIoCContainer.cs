// Stand-in for Nancy's TinyIoC (no registry serves it): registrations (instance, factory, singleton,
// multi-instance), child containers that fall back to their parent, building unregistered concrete
// classes through their greediest satisfiable constructor, and auto-registration of interfaces that
// have a single implementation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Nancy.Bootstrapper;

namespace Nancy.TinyIoc
{
    public sealed class NamedParameterOverloads : Dictionary<string, object>
    {
    }

    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type)
            : base("Unable to resolve type: " + type.FullName)
        {
        }
    }

    public sealed class TinyIoCContainer
    {
        private readonly TinyIoCContainer _parent;
        private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();
        private readonly HashSet<Type> _notAutoRegistered = new HashSet<Type>();
        private bool _autoRegister;

        public TinyIoCContainer()
        {
        }

        private TinyIoCContainer(TinyIoCContainer parent)
        {
            _parent = parent;
        }

        public TinyIoCContainer GetChildContainer()
        {
            return new TinyIoCContainer(this);
        }

        /// <summary>
        /// From now on an interface or abstract class that is not registered resolves to its single
        /// implementation in the loaded assemblies, a new instance each time.
        /// </summary>
        public void AutoRegister()
        {
            _autoRegister = true;
        }

        /// <summary>An interface or abstract type is a singleton unless told otherwise.</summary>
        public RegisterOptions Register(Type registerType, Type registerImplementation)
        {
            var singleton = registerType.IsInterface || registerType.IsAbstract;
            return Add(registerType, new Registration(this, registerImplementation, singleton));
        }

        public RegisterOptions Register<TRegister, TImplementation>()
            where TRegister : class
            where TImplementation : class, TRegister
        {
            return Register(typeof(TRegister), typeof(TImplementation));
        }

        public RegisterOptions Register<TRegister>(TRegister instance)
            where TRegister : class
        {
            return Add(typeof(TRegister), new Registration(this, instance));
        }

        /// <summary>The factory runs on every resolve.</summary>
        public RegisterOptions Register<TRegister>(Func<TinyIoCContainer, NamedParameterOverloads, TRegister> factory)
            where TRegister : class
        {
            // The factory always gets an empty NamedParameterOverloads, since this stub's Resolve
            // takes no overloads. TinyIoC passes on the overloads given to the resolve.
            return Add(typeof(TRegister), new Registration(this, c => factory(c, new NamedParameterOverloads())));
        }

        public T Resolve<T>()
            where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type resolveType)
        {
            var registration = Find(resolveType);
            if (registration != null)
            {
                return registration.Get(this);
            }

            if (resolveType.IsInterface || resolveType.IsAbstract)
            {
                var owner = this;
                while (owner != null && !owner._autoRegister)
                {
                    owner = owner._parent;
                }

                if (owner == null)
                {
                    throw new TinyIoCResolutionException(resolveType);
                }

                lock (owner._notAutoRegistered)
                {
                    if (owner._notAutoRegistered.Contains(resolveType))
                    {
                        throw new TinyIoCResolutionException(resolveType);
                    }
                }

                var implementations = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic && !IsSystemAssembly(a))
                    .SelectMany(AppDomainAssemblyTypeScanner.GetTypes)
                    .Where(t => resolveType.IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters)
                    .Take(2)
                    .ToList();
                if (implementations.Count != 1)
                {
                    lock (owner._notAutoRegistered)
                    {
                        owner._notAutoRegistered.Add(resolveType);
                    }

                    throw new TinyIoCResolutionException(resolveType);
                }

                owner.Add(resolveType, new Registration(owner, implementations[0], false));
                return Resolve(resolveType);
            }

            return Build(resolveType);
        }

        internal object Build(Type type)
        {
            if (!type.IsClass || type.IsAbstract || type == typeof(string) || type.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(type))
            {
                throw new TinyIoCResolutionException(type);
            }

            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                object[] arguments;
                try
                {
                    arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
                }
                catch (TinyIoCResolutionException)
                {
                    continue;
                }

                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown by the constructor leaves here as itself. TinyIoC
                    // instead wraps it in a TinyIoCResolutionException.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }

            throw new TinyIoCResolutionException(type);
        }

        private static bool IsSystemAssembly(Assembly assembly)
        {
            var name = assembly.GetName().Name;
            return name == "mscorlib" || name == "netstandard" || name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("Mono.");
        }

        private Registration Find(Type type)
        {
            for (var container = this; container != null; container = container._parent)
            {
                lock (container._registrations)
                {
                    Registration registration;
                    if (container._registrations.TryGetValue(type, out registration))
                    {
                        return registration;
                    }
                }
            }

            return null;
        }

        private RegisterOptions Add(Type type, Registration registration)
        {
            lock (_registrations)
            {
                _registrations[type] = registration;
            }

            return new RegisterOptions(registration);
        }

        internal sealed class Registration
        {
            private readonly TinyIoCContainer _owner;
            private readonly Type _implementation;
            private readonly Func<TinyIoCContainer, object> _factory;
            private object _instance;
            private bool _hasInstance;

            public Registration(TinyIoCContainer owner, Type implementation, bool singleton)
            {
                _owner = owner;
                _implementation = implementation;
                Singleton = singleton;
            }

            public Registration(TinyIoCContainer owner, object instance)
            {
                _owner = owner;
                _instance = instance;
                _hasInstance = true;
                Singleton = true;
            }

            public Registration(TinyIoCContainer owner, Func<TinyIoCContainer, object> factory)
            {
                _owner = owner;
                _factory = factory;
            }

            public bool Singleton { get; set; }

            /// <summary>
            /// A singleton is built once in the container that holds its registration; other
            /// registrations are built in the container asked.
            /// </summary>
            public object Get(TinyIoCContainer container)
            {
                if (_factory != null)
                {
                    return _factory(container);
                }

                if (!Singleton && _implementation != null)
                {
                    return container.Build(_implementation);
                }

                lock (this)
                {
                    if (!_hasInstance)
                    {
                        _instance = _owner.Build(_implementation);
                        _hasInstance = true;
                    }

                    return _instance;
                }
            }
        }
    }

    public sealed class RegisterOptions
    {
        private readonly TinyIoCContainer.Registration _registration;

        internal RegisterOptions(TinyIoCContainer.Registration registration)
        {
            _registration = registration;
        }

        public RegisterOptions AsSingleton()
        {
            _registration.Singleton = true;
            return this;
        }

        public RegisterOptions AsMultiInstance()
        {
            _registration.Singleton = false;
            return this;
        }
    }
}
