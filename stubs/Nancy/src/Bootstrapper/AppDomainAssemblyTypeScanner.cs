// Stand-in for Nancy 1.x (no registry serves it): finds the types of every assembly that uses Nancy:
// those loaded in the domain and those beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Nancy.Bootstrapper
{
    public static class AppDomainAssemblyTypeScanner
    {
        private static readonly object Sync = new object();
        private static IList<Type> _types;
        private static bool _loadedFromBaseDirectory;

        public static IEnumerable<Type> Types
        {
            get
            {
                lock (Sync)
                {
                    if (_types == null)
                    {
                        UpdateTypes();
                    }

                    return _types;
                }
            }
        }

        /// <summary>Scans again, so assemblies loaded since the last scan are seen.</summary>
        public static void UpdateTypes()
        {
            lock (Sync)
            {
                if (!_loadedFromBaseDirectory)
                {
                    LoadFromBaseDirectory();
                    _loadedFromBaseDirectory = true;
                }

                // Only assemblies that reference Nancy by this exact name are scanned, so Nancy's
                // own types are never found. Nancy 1.x by default also scans its own assembly and
                // assemblies whose references start with "Nancy".
                var nancy = typeof(NancyModule).Assembly.GetName().Name;
                _types = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == nancy))
                    .SelectMany(GetTypes)
                    .ToList();
            }
        }

        /// <summary>The concrete types assignable to the given one.</summary>
        internal static IEnumerable<Type> TypesOf<T>()
        {
            return Types.Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface);
        }

        internal static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static void LoadFromBaseDirectory()
        {
            var nancy = typeof(NancyModule).Assembly.GetName().Name;
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name), StringComparer.OrdinalIgnoreCase);
            var files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
                .Concat(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.exe"));

            foreach (var file in files)
            {
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    if (loaded.Contains(name.Name))
                    {
                        continue;
                    }

                    if (Assembly.ReflectionOnlyLoadFrom(file).GetReferencedAssemblies().Any(r => r.Name == nancy))
                    {
                        Assembly.Load(name);
                    }
                }
                catch (BadImageFormatException)
                {
                    // Not a managed assembly.
                }
            }
        }
    }
}
