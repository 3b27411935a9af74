/*
 * Concatenates CSS embedded as manifest resources in an assembly, compresses it with the YUI
 * CssCompressor with comments removed, and returns UTF-8 bytes. Files named in sortedFiles come
 * first and in that order. Every other resource whose name contains ".css." is appended after
 * them, in manifest order.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Yahoo.Yui.Compressor;
using RalmeVia.Utils.Web;

namespace RalmeVia.Utils.Web
{

    public static class CssMinifier
    {
        public static Byte[] Run(Assembly assembly, String[] sortedFiles)
        {
            StringBuilder sb = new StringBuilder();
            List<string> resources = new List<string>(assembly.GetManifestResourceNames());
            foreach (var orderedFile in sortedFiles)
            {
                // Matching is by suffix, so "site.css" finds "App.Static.site.css". The first
                // match wins, and a name with no matching resource is skipped without error.
                var resourceFile = resources.Where(r => r.EndsWith("." + orderedFile)).Select(r => r).FirstOrDefault();

                if (resourceFile == null)
                    continue;

                // Removing the claimed resource keeps the second loop from appending it again.
                resources.Remove(resourceFile);

                using (Stream stream = assembly.GetManifestResourceStream(resourceFile))
                {
                    if (stream == null)
                        continue;
                    using (var reader = new StreamReader(stream))
                    {
                        sb.Append(reader.ReadToEnd());
                    }
                }
            }

            foreach (var resource in resources)
            {
                // Only names with a ".css." segment, such as App.css.theme.css, are appended here.
                // App.Static.theme.css is not, because its ".css" ends the name.
                if (!resource.Contains(".css."))
                {
                    continue;
                }

                using (Stream stream = assembly.GetManifestResourceStream(resource))
                {
                    if (stream == null)
                        continue;

                    using (var reader = new StreamReader(stream))
                    {
                        sb.Append(reader.ReadToEnd());
                    }
                }
            }


            CssCompressor compressor = new CssCompressor
            {
                CompressionType = CompressionType.Standard,
                RemoveComments = true
            };

            return Encoding.UTF8.GetBytes(compressor.Compress(sb.ToString()));
        }

        private static List<string> GetResources(string location)
        {
            return Directory.GetFiles(location + @"\Static", "*.css", SearchOption.AllDirectories).ToList();
        }
    }
}
