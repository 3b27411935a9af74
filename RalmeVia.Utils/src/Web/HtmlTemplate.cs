/*
 * Builds one string of script blocks, one for each embedded HTML template under a resource
 * namespace. The string is cached in MemoryCache.Default, keyed by namespace, with a one-hour
 * sliding expiry. Each resource name becomes a slash-separated key, and @Html.Partial("key")
 * markers are replaced with the referenced template's text. Templates whose key contains "Modals"
 * or "Partials" can be included this way but get no script block of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace RalmeVia.Utils.Web
{
    public static class HtmlTemplate
    {
        public static string GetTemplates(Assembly assembly, string _namespace, string type)
        {
            var cache = System.Runtime.Caching.MemoryCache.Default.GetCacheItem("HtmlTemplates" + _namespace);

            if (cache != null)
                return cache.Value.ToString();

            var resources = assembly.GetManifestResourceNames();
            var all = new Dictionary<string, string>();

            foreach (var res in resources.Where(r => r.StartsWith(_namespace)))
            {
                string name = res.Replace(_namespace + ".", string.Empty);
                // With _namespace "App.Views", the resource "App.Views.Home.index.html" yields the
                // key "Home/index": the extension is dropped and the remaining dots become
                // slashes.
                name = name.Substring(0, name.LastIndexOf(".")).Replace(".", "/");
                var stream = assembly.GetManifestResourceStream(res);
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                all.Add(name, Encoding.UTF8.GetString(bytes));
            }

            var sb = new StringBuilder();

            foreach (var item in all.Where(h => !h.Key.Contains("Modals") && !h.Key.Contains("Partials")))
            {
                var markup = item.Value;
                var regex = new Regex(@"@Html.Partial\(\""(?<template>.*?)\""\)");
                var collection = regex.Matches(markup);
                foreach (Match m in collection)
                {
                    if (all.ContainsKey(m.Groups["template"].Value))
                    {
                        // Substitution goes one level deep: matches are taken from the original
                        // markup, so markers inside an inserted partial stay unexpanded, and
                        // unknown keys are left as written.
                        markup = markup.Replace(m.Value, all[m.Groups["template"].Value]);
                    }
                }
                sb.AppendLine(string.Format(@"<script id=""{0}"" type=""{1}"">", item.Key, type));
                sb.AppendLine(markup);
                sb.AppendLine(@"</script>");
            }

            var content = sb.ToString();
            System.Runtime.Caching.MemoryCache.Default.Add("HtmlTemplates" + _namespace, content, new System.Runtime.Caching.CacheItemPolicy { SlidingExpiration = new TimeSpan(1, 0, 0) });
            return content;
        }
    }
}
