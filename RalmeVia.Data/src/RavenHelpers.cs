/*
 * Adds If to three query types, so a query is changed only when a condition holds, without
 * breaking a fluent chain.
 */
using System;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Data
{
    public static class RavenHelpers
    {
        public static IRavenQueryable<T> If<T>(this IRavenQueryable<T> query, bool should, params Func<IRavenQueryable<T>, IRavenQueryable<T>>[] transforms)
        {
            if (!should) 
                return query;

            // When should is true, the transforms run in the given order, each receiving the
            // previous result; with no transforms, query is returned unchanged.
            return transforms.Aggregate(query, (current, transform) => transform(current));
        }

        public static IQueryable<T> If<T>(this IQueryable<T> query, bool should, params Func<IQueryable<T>, IQueryable<T>>[] transforms)
        {
            if (!should)
                return query;

            return transforms.Aggregate(query, (current, transform) => transform(current));
        }

        public static IDocumentQuery<T> If<T>(this IDocumentQuery<T> query, bool should, params Func<IDocumentQuery<T>, IDocumentQuery<T>>[] transforms)
        {
            if (!should)
                return query;

            return transforms.Aggregate(query, (current, transform) => transform(current));
        }
    }
}
