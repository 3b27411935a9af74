/*
 * Resolves assemblies the runtime cannot find by serving them from this assembly's embedded
 * resources. Attach hooks the current domain's AssemblyResolve event to ResolveAssembly.
 * ResolveAssembly checks a cache of names that failed before, then assemblies already loaded, then
 * the resource table filled in the static constructor. A matching resource is read into memory,
 * inflated first if its name ends in .zip, and loaded from bytes together with a symbol resource
 * when one is listed. Attach must run before the first use of an embedded assembly, since
 * resolution happens only through the event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Holds full requested names that found nothing; only the keys are checked. An entry is
        /// added before any fallback load, so a nested resolve of the same name ends at once.
        /// </summary>
        static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        
		/// <summary>
		/// Maps a lower-case simple name, culture-prefixed for satellites, to the manifest resource
		/// that holds it.
		/// </summary>
		static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        /// <summary>
        /// Uses the same key scheme for symbol resources; nothing in this class adds to it, so
        /// lookups find nothing and assemblies load without symbols.
        /// </summary>
        static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        static AssemblyLoader()
        {
            assemblyNames.Add("itextsharp", "costura.itextsharp.dll.zip");
        }
		
		/// <summary>
		/// A null culture becomes an empty string, the same as the invariant culture's name, so
		/// both count as neutral when compared.
		/// </summary>
		static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }

            return culture.Name;
        }

        /// <summary>
        /// Compares only simple name and culture, ignoring case, so a loaded assembly of any
        /// version or key satisfies the request; returns null when none matches.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;

            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (String.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && String.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;

                }
            }

            return null;
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns zero, leaving the destination positioned
        /// at its end.
        /// </summary>
        static void CopyTo(Stream source, Stream destination)
        {
            byte[] buffer = new byte[81920];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Resources ending in .zip are inflated fully into a MemoryStream rewound to the start,
        /// and the resource and deflate streams are disposed before returning. Other names return
        /// the manifest stream itself, which is null when the resource is absent.
        /// </summary>
        static Stream LoadStream(string fullname)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            if (fullname.EndsWith(".zip"))
            {
                using (var stream = executingAssembly.GetManifestResourceStream(fullname))
                using (var deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(deflateStream, memStream);
                    memStream.Position = 0;
                    return memStream;
                }
            }

            return executingAssembly.GetManifestResourceStream(fullname);
        }

        /// <summary>
        /// Returns null when the name has no entry, which callers treat as not embedded.
        /// </summary>
        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        /// <summary>
        /// Sizes the buffer from Length and fills it in one Read, so the stream must report its
        /// length.
        /// </summary>
        static byte[] ReadStream(Stream stream)
        {
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);

            return buffer;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // Builds the lookup key: the requested name lower-cased, prefixed with the culture
            // name and a dot when one is set, so MyLib in culture fr becomes fr.mylib.
            var requestedAssemblyFileName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !String.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                requestedAssemblyFileName = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, requestedAssemblyFileName); 
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, requestedAssemblyFileName))
            {
                if (stream == null)
                {
                    return null;
                }
                assemblyData = ReadStream(stream);
            }

            // A missing symbol entry gives a null stream, which using accepts, and the assembly
            // bytes then load on their own.
            using (var stream = LoadStream(symbolNames, requestedAssemblyFileName))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);

                    return Assembly.Load(assemblyData, symbolData);
                }

                return Assembly.Load(assemblyData);
            }
        }

        public static Assembly ResolveAssembly(string assemblyName)
        {
            // The key is the name string exactly as requested, so another spelling of the same
            // assembly is looked up afresh.
            if (nullCache.ContainsKey(assemblyName))
            {
                return null;
            }

            var requestedAssemblyName = new AssemblyName(assemblyName);

            // Already-loaded assemblies win, so one loaded earlier from bytes or disk is reused
            // rather than loaded a second time.
            var existingAssembly = ReadExistingAssembly(requestedAssemblyName);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);
            if (assembly == null)
            {
                // cache null results.
                nullCache.Add(assemblyName, true);

                // The fallback runs only when Flags equals Retargetable alone; with any other
                // flags the method returns null.
                if(requestedAssemblyName.Flags == AssemblyNameFlags.Retargetable)
                {
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }
           
            return assembly;
        }
		
		
        public static void Attach()
        {
            var currentDomain = AppDomain.CurrentDomain;

            // Each call adds another handler.
            currentDomain.AssemblyResolve += (s, e) => ResolveAssembly(e.Name);
        }        
    }
}
