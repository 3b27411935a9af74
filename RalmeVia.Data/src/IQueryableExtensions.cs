/*
 * Sorts a queryable by a property path given as a string, such as "Address.City", for both the
 * first and later sort keys. Each string-based method passes its Queryable method name to
 * ApplyOrder, which builds the key lambda by reflection and invokes that Queryable method. A typed
 * ThenBy keeps Raven queries in their Raven type.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Raven.Client.Linq;

namespace RalmeVia.Data
{
    public static class IQueryableExtensions
    {
        public static IOrderedQueryable<T> OrderBy<T>(
            this IQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "OrderBy");
        }

        public static IOrderedQueryable<T> OrderByDescending<T>(
            this IQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "OrderByDescending");
        }

        public static IOrderedQueryable<T> ThenBy<T>(
            this IOrderedQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "ThenBy");
        }

        public static IOrderedQueryable<T> ThenByDescending<T>(
            this IOrderedQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "ThenByDescending");
        }

        public static IOrderedQueryable<T> ApplyOrder<T>(
            IQueryable<T> source, string property, string methodName)
        {
            // Example: "Address.City" on T yields x => x.Address.City with key type string, if
            // City is a string. A name that GetProperty cannot find gives null, and
            // Expression.Property then throws.
            string[] props = property.Split('.');
            Type type = typeof(T);
            ParameterExpression arg = Expression.Parameter(type, "x");
            Expression expr = arg;
            foreach (string prop in props)
            {
                // use reflection (not ComponentModel) to mirror LINQ
                PropertyInfo pi = type.GetProperty(prop);
                expr = Expression.Property(expr, pi);
                type = pi.PropertyType;
            }
            var delegateType = typeof(Func<,>).MakeGenericType(typeof(T), type);
            LambdaExpression lambda = Expression.Lambda(delegateType, expr, arg);

            // Requiring two generic arguments and two parameters picks the overload without an
            // IComparer; Single throws unless exactly one method matches.
            object result = typeof(Queryable).GetMethods().Single(
                    method => method.Name == methodName
                            && method.IsGenericMethodDefinition
                            && method.GetGenericArguments().Length == 2
                            && method.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(T), type)
                    .Invoke(null, new object[] { source, lambda });
            return (IOrderedQueryable<T>)result;
        }

        /// <summary>
        /// Casting back to IRavenQueryable lets later Raven-specific query calls keep chaining; the
        /// cast relies on the provider returning that type.
        /// </summary>
        public static IRavenQueryable<T> ThenBy<T, TK>(this IRavenQueryable<T> source, Expression<Func<T, TK>> keySelector)
        {
            return (IRavenQueryable<T>)Queryable.ThenBy(source, keySelector);
        }
    }
}
