/*
 * Concatenates JavaScript embedded as assembly manifest resources, minifies it with the
 * Microsoft.Ajax.Utilities Minifier and returns UTF-8 bytes. Resource selection mirrors
 * CssMinifier: each listed file is claimed once by name suffix and removed from the pool before
 * the remaining resources are taken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace RalmeVia.Utils.Web
{
    public class JsMinifier
    {
        /// <summary>
        /// Same order as CssMinifier.Run: listed files first, in order, then remaining resources
        /// whose name contains ".js.". Each file is followed by a newline and a semicolon.
        /// </summary>
        public static Byte[] Run(Assembly assembly, String[] sortedFiles)
        {
            StringBuilder sb = new StringBuilder();
            List<string> resources = new List<string>(assembly.GetManifestResourceNames());
            foreach (var orderedFile in sortedFiles)
            {
                var resourceFile = resources.Where(r => r.EndsWith("." + orderedFile)).Select(r => r).FirstOrDefault();

                if (resourceFile == null)
                    continue;

                resources.Remove(resourceFile);

                using (Stream stream = assembly.GetManifestResourceStream(resourceFile))
                {
                    if (stream == null)
                        continue;
                    using (var reader = new StreamReader(stream))
                    {
                        sb.Append(reader.ReadToEnd());
                        // The semicolon ends a file that has no trailing semicolon of its own, so
                        // the next file's first statement is not read as a continuation of it.
                        sb.Append("\n;\n");
                    }
                }
            }

            foreach (var resource in resources)
            {
                // As in CssMinifier, ".js." must appear inside the name: App.js.lib.util.js
                // qualifies, but App.Static.util.js does not.
                if (!resource.Contains(".js."))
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
                        sb.Append("\n;\n");
                    }
                }
            }


            // If minification throws, the exception is written to the console and result stays
            // empty, so the method returns a zero-length array instead of failing.
            var result = string.Empty;

            try
            {
                result = new Microsoft.Ajax.Utilities.Minifier().MinifyJavaScript(sb.ToString());
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
            }

            return Encoding.UTF8.GetBytes(result);
        }


        private static List<string> GetResources(string location)
        {
            return Directory.GetFiles(location + @"\Static", "*.js", SearchOption.AllDirectories).ToList();
        }
    }
}
