/*
 * Holds one module's settings and finds a module's configuration by reflection. The constructor
 * derives the name, path and database from the category and year. Abstract members let each module
 * register services in a TinyIoC container, run migrations and check replication.
 * GetModuleConfigCurrent searches the calling assembly and creates the first matching type.
 */
using System;
using System.Linq;
using System.Reflection;
using Nancy.TinyIoc;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace RalmeVia.Config
{
    public abstract class ModuleConfig
    {
        protected ModuleConfig(string productCategory, int suiteYear, string productCode, bool eFileQueue)
        {
            this.EFileQueue = eFileQueue;
            this.ProductCategory = productCategory;
            // The last two digits of the year are appended: "Tax" with 2019 gives "Tax19". A year
            // of 0 gives an empty name. A one-digit year such as 5 gives "5", and Substring(2)
            // throws on it.
            this.Name = suiteYear != 0 ? productCategory + suiteYear.ToString().Substring(2) : string.Empty;
            this.SuiteYear = suiteYear;
            // Lower-cases the derived name, so "Tax19" becomes "tax19" and a year of 0 gives an
            // empty path.
            this.ModulePath = this.Name.ToLower();
            this.ProductCode = productCode;
            this.AllowedUrls = new List<string>();
        }

        public bool EFileQueue { get; set; }
        public string ProductCategory { get; set; }
        public string Name { get; set; }
        public string ModulePath { get; set; }
        public int SuiteYear { get; set; }
        public List<string> AllowedUrls { get; set; }
        public string ProductCode { get; set; }

        public string Database
        {
            get
            {
                // A module with year 0 uses the shared RalmeVia database; the others use one named
                // after their module.
                if (this.SuiteYear == 0)
                    return "RalmeVia";
                else
                    return this.Name;
            }
        }

        public abstract void SetDependencies(TinyIoCContainer container);
        public abstract void InitializeLicensing(TinyIoCContainer container);
        public abstract void SetRequestDependencies(TinyIoCContainer container);
        public abstract void SetConfigTables(TinyIoCContainer container);
        public abstract void GatherStatistics(TinyIoCContainer container);
        public abstract void RunMigrations(TinyIoCContainer container);
        public abstract void CheckReplicationStatus();
        public abstract string Version { get; }

        #region Configuration

        /// <summary>
        /// Returns null when no type matches. A match is built with Activator.CreateInstance, so it
        /// needs a public parameterless constructor that passes its own values to the protected
        /// one.
        /// </summary>
        public static ModuleConfig GetModuleConfig(Assembly assembly)
        {
            var type = FindDerivedTypes(assembly, typeof(ModuleConfig));

            ModuleConfig config = null;

            if (type != null)
            {
                config = (ModuleConfig)Activator.CreateInstance(type);
            }

            return config;
        }

        public static ModuleConfig GetModuleConfigCurrent()
        {
            // Uses the assembly of the method that called this one, not this library's.
            var assembly = Assembly.GetCallingAssembly();

            return GetModuleConfig(assembly);
        }

        #endregion Configuration

        #region Helpers

        private static Type FindDerivedTypes(Assembly assembly, Type baseType)
        {
            // The first match in GetTypes order wins. IsAssignableFrom also accepts ModuleConfig
            // itself.
            return assembly.GetTypes().Where(baseType.IsAssignableFrom).FirstOrDefault();
        }

        private static Func<T> GetConstructor<T>(T instance) where T : class, new()
        {
            // Only typeof(T) is used; the instance argument just fixes T. Each call to the
            // compiled delegate creates a new T.
            var constructor = typeof(T).GetConstructor(new Type[] { });
            var newExpression = Expression.New(constructor);

            return Expression.Lambda<Func<T>>(newExpression).Compile();
        }

        #endregion Helpers
    }
}
