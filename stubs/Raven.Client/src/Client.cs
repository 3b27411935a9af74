// Stand-in for the Raven.Client namespace of the RavenDB 2.5 client (no registry serves it): the
// store, session and query interfaces, query statistics, and the Raven-only LINQ operators.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Raven.Abstractions.Data;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Client.Indexes;
using Raven.Client.Linq;

namespace Raven.Client
{
    public interface IDocumentStore : IDisposable
    {
        string Url { get; }
        DocumentConvention Conventions { get; }
        IDatabaseCommands DatabaseCommands { get; }
        IDocumentStore Initialize();
        IDocumentSession OpenSession();
        IDocumentSession OpenSession(string database);
        BulkInsertOperation BulkInsert(string database = null, BulkInsertOptions options = null);
        void ExecuteIndex(AbstractIndexCreationTask indexCreationTask);
        void ExecuteTransformer(AbstractTransformerCreationTask transformerCreationTask);
    }

    public interface IDocumentSession : IDisposable
    {
        ISyncAdvancedSessionOperation Advanced { get; }
        IRavenQueryable<T> Query<T>();
        IRavenQueryable<T> Query<T>(string indexName);
        IRavenQueryable<T> Query<T, TIndexCreator>() where TIndexCreator : AbstractIndexCreationTask, new();
        T Load<T>(string id);
        T[] Load<T>(IEnumerable<string> ids);
        T Load<T>(ValueType id);
        void Store(object entity);
        void Store(object entity, string id);
        void Delete<T>(T entity);
        void SaveChanges();
    }

    public interface ISyncAdvancedSessionOperation
    {
        IDocumentStore DocumentStore { get; }
        int MaxNumberOfRequestsPerSession { get; set; }
        IEnumerator<StreamResult<T>> Stream<T>(IQueryable<T> query);
        IEnumerator<StreamResult<T>> Stream<T>(string startsWith, string matches = null, int start = 0, int pageSize = int.MaxValue);
        IDocumentQuery<T> LuceneQuery<T, TIndexCreator>() where TIndexCreator : AbstractIndexCreationTask, new();
        void Evict<T>(T entity);
        void Clear();
    }

    public interface IDocumentQuery<T> : IEnumerable<T>
    {
        IDocumentQuery<T> Where(string whereClause);
        QueryResult QueryResult { get; }
    }

    /// <summary>
    /// Indexes here are always up to date, so the waits return at once; NoTracking keeps the
    /// results out of the session.
    /// </summary>
    public interface IDocumentQueryCustomization
    {
        IDocumentQueryCustomization WaitForNonStaleResultsAsOfNow();
        IDocumentQueryCustomization WaitForNonStaleResultsAsOfNow(TimeSpan waitTimeout);
        IDocumentQueryCustomization WaitForNonStaleResults();
        IDocumentQueryCustomization WaitForNonStaleResults(TimeSpan waitTimeout);
        IDocumentQueryCustomization WaitForNonStaleResultsAsOfLastWrite(TimeSpan waitTimeout);
        IDocumentQueryCustomization NoTracking();
        IDocumentQueryCustomization NoCaching();
    }

    public class RavenQueryStatistics
    {
        /// <summary>Matching results before Skip and Take.</summary>
        public int TotalResults { get; set; }

        /// <summary>Always 0: results are never dropped after paging here.</summary>
        public int SkippedResults { get; set; }
    }

    public enum SearchOptions
    {
        And = 2,
        Guess = 8,
    }

    public enum EscapeQueryOptions
    {
        EscapeAll,
        AllowAllWildcards = 2,
    }

    public static class LinqExtensions
    {
        /// <summary>
        /// Changes the result type; filters and sorts that follow still name index fields.
        /// </summary>
        public static IRavenQueryable<TResult> As<TResult>(this IQueryable queryable)
        {
            return (IRavenQueryable<TResult>)queryable.Provider.CreateQuery<TResult>(
                Expression.Call(QueryOperators.Method("As", typeof(TResult)), queryable.Expression));
        }

        /// <summary>
        /// Results are read from the index entry's fields instead of the document.
        /// </summary>
        public static IRavenQueryable<TResult> ProjectFromIndexFieldsInto<TResult>(this IQueryable queryable)
        {
            return (IRavenQueryable<TResult>)queryable.Provider.CreateQuery<TResult>(
                Expression.Call(QueryOperators.Method("ProjectFromIndexFieldsInto", typeof(TResult)), queryable.Expression));
        }

        /// <summary>
        /// Full-text search of a (possibly multi-valued) field: terms are words with * and ?
        /// wildcards joined by AND or OR (OR when no operator is written).
        /// </summary>
        public static IRavenQueryable<T> Search<T>(this IQueryable<T> self, Expression<Func<T, object>> fieldSelector, string searchTerms, decimal boost = 1, SearchOptions options = SearchOptions.Guess, EscapeQueryOptions escapeQueryOptions = EscapeQueryOptions.EscapeAll)
        {
            return (IRavenQueryable<T>)self.Provider.CreateQuery<T>(
                Expression.Call(QueryOperators.Method("Search", typeof(T)), self.Expression, Expression.Quote(fieldSelector), Expression.Constant(searchTerms)));
        }

        /// <summary>
        /// A loading hint only: the included documents are read when loaded.
        /// </summary>
        public static IRavenQueryable<TResult> Include<TResult, TInclude>(this IRavenQueryable<TResult> source, Expression<Func<TResult, object>> path)
        {
            return source;
        }

        /// <summary>
        /// Customize and Statistics for a Raven query held as an IQueryable (e.g. after Where
        /// in a file that does not import Raven.Client.Linq).
        /// </summary>
        public static IRavenQueryable<T> Customize<T>(this IQueryable<T> source, Action<IDocumentQueryCustomization> action)
        {
            return ((IRavenQueryable<T>)source).Customize(action);
        }

        public static IRavenQueryable<T> Statistics<T>(this IQueryable<T> source, out RavenQueryStatistics stats)
        {
            return ((IRavenQueryable<T>)source).Statistics(out stats);
        }

        public static IRavenQueryable<TResult> OfType<TResult>(this IRavenQueryable source)
        {
            return (IRavenQueryable<TResult>)Queryable.OfType<TResult>(source);
        }

        public static T FirstOrDefault<T>(this IRavenQueryable<T> source)
        {
            return Queryable.FirstOrDefault(source);
        }

        public static T FirstOrDefault<T>(this IRavenQueryable<T> source, Expression<Func<T, bool>> predicate)
        {
            return Queryable.FirstOrDefault(source, predicate);
        }
    }
}

namespace Raven.Client.Listeners
{
    // Imported by the callers, who use nothing from it.
    internal static class NamespaceAnchor
    {
    }
}

namespace Raven.Client.Document.Async
{
    // Imported by the callers, who use nothing from it.
    internal static class NamespaceAnchor
    {
    }
}

namespace Raven.Client.Linq.Indexing
{
    // Imported by the callers, who use nothing from it.
    internal static class NamespaceAnchor
    {
    }
}
