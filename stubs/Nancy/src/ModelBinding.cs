// Stand-in for Nancy 1.x (no registry serves it): binds a model from the JSON body, then the form,
// the query and the route captures, matching names without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Nancy.Json;
using Newtonsoft.Json.Linq;

namespace Nancy.ModelBinding
{
    public static class ModuleExtensions
    {
        public static TModel Bind<TModel>(this NancyModule module)
        {
            return (TModel)Bind(module.Context, typeof(TModel));
        }

        private static object Bind(NancyContext context, Type type)
        {
            var request = context.Request;
            object model = null;
            var fromBody = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            var contentType = request.Headers.ContentType ?? string.Empty;
            if (contentType.IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                request.Body.Position = 0;
                var json = new StreamReader(request.Body, Encoding.UTF8).ReadToEnd();
                request.Body.Position = 0;

                if (!string.IsNullOrWhiteSpace(json))
                {
                    model = JsonSettings.Deserialize(json, type);
                    var token = JToken.Parse(json) as JObject;
                    if (token != null)
                    {
                        fromBody.UnionWith(token.Properties().Select(p => p.Name));
                    }
                }
            }

            if (model == null)
            {
                model = Activator.CreateInstance(type);
            }

            // A collection model is returned as the JSON body made it, or empty, and no form,
            // query or route values are bound into it; Nancy's binder can fill a list from indexed
            // form fields.
            if (model is IEnumerable)
            {
                return model;
            }

            // Form values come first, then the query, then the route captures.
            var sources = new[] { (DynamicDictionary)request.Form, (DynamicDictionary)request.Query, context.Parameters };
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                if (fromBody.Contains(property.Name))
                {
                    continue;
                }

                var source = sources.FirstOrDefault(s => s != null && s.Keys.Contains(property.Name, StringComparer.OrdinalIgnoreCase));
                if (source == null)
                {
                    continue;
                }

                object value;
                if (TryConvert((string)source[property.Name], property.PropertyType, out value))
                {
                    property.SetValue(model, value, null);
                }
            }

            return model;
        }

        /// <summary>Text the property's type cannot be made from is left out.</summary>
        private static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = text;
                return true;
            }

            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            try
            {
                var target = Nullable.GetUnderlyingType(type) ?? type;
                value = target.IsEnum ? Enum.Parse(target, text, true) : TypeDescriptor.GetConverter(target).ConvertFromInvariantString(text);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is NotSupportedException || e.InnerException is FormatException)
            {
                // Text that cannot be converted leaves the property unset with no error here,
                // where Nancy's binder throws a ModelBindingException.
                return false;
            }
        }
    }
}
