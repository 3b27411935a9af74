/*
 * An extension method that returns the last-write time in UTC of the file an assembly was loaded
 * from.
 */
using System;
using System.IO;
using System.Reflection;

namespace RalmeVia.Module.PRPay22.Modules
{
    public static class AssemblyExtensions
    {
        public static DateTime GetLastModified(this Assembly assembly)
        {
            // Location is an empty string for an assembly loaded from bytes, and FileInfo throws
            // on an empty path.
            var info = new FileInfo(assembly.Location);

            return info.LastWriteTimeUtc;
        }
    }
}
