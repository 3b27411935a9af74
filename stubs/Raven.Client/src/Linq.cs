// Stand-in for Raven.Client.Linq of the RavenDB 2.5 client (no registry serves it): the queryable
// the session hands out and the LINQ operators that keep it a Raven query. Queries run in the
// client over the stored documents (see QueryRun).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Raven.Client.Document;
using Raven.Client.Indexes;

namespace Raven.Client.Linq
{
    public interface IRavenQueryable : IQueryable
    {
    }

    public interface IRavenQueryable<T> : IOrderedQueryable<T>, IRavenQueryable
    {
        /// <summary>
        /// Fills stats when the query runs: TotalResults counts the matches before Skip/Take.
        /// </summary>
        IRavenQueryable<T> Statistics(out RavenQueryStatistics stats);

        IRavenQueryable<T> Customize(Action<IDocumentQueryCustomization> action);

        /// <summary>
        /// Runs the transformer over the page of results; Where/OrderBy written after it still
        /// name the fields of the index entries.
        /// </summary>
        IRavenQueryable<TResult> TransformWith<TTransformer, TResult>() where TTransformer : AbstractTransformerCreationTask, new();
    }

    public static class RavenQueryableExtensions
    {
        public static IRavenQueryable<T> Where<T>(this IRavenQueryable<T> source, Expression<Func<T, bool>> predicate)
        {
            return (IRavenQueryable<T>)Queryable.Where(source, predicate);
        }

        public static IRavenQueryable<T> OrderBy<T, TK>(this IRavenQueryable<T> source, Expression<Func<T, TK>> keySelector)
        {
            return (IRavenQueryable<T>)Queryable.OrderBy(source, keySelector);
        }

        public static IRavenQueryable<T> OrderByDescending<T, TK>(this IRavenQueryable<T> source, Expression<Func<T, TK>> keySelector)
        {
            return (IRavenQueryable<T>)Queryable.OrderByDescending(source, keySelector);
        }

        public static IRavenQueryable<TResult> Select<T, TResult>(this IRavenQueryable<T> source, Expression<Func<T, TResult>> selector)
        {
            return (IRavenQueryable<TResult>)Queryable.Select(source, selector);
        }

        public static IRavenQueryable<T> Skip<T>(this IRavenQueryable<T> source, int count)
        {
            return (IRavenQueryable<T>)Queryable.Skip(source, count);
        }

        public static IRavenQueryable<T> Take<T>(this IRavenQueryable<T> source, int count)
        {
            return (IRavenQueryable<T>)Queryable.Take(source, count);
        }

        public static IRavenQueryable<TResult> As<TResult>(this IRavenQueryable source)
        {
            return LinqExtensions.As<TResult>(source);
        }

        public static IRavenQueryable<T> Statistics<T>(this IRavenQueryable<T> source, out RavenQueryStatistics stats)
        {
            return source.Statistics(out stats);
        }

        public static bool In<T>(this T field, IEnumerable<T> values)
        {
            return values.Contains(field);
        }

        public static bool In<T>(this T field, params T[] values)
        {
            return values.Contains(field);
        }
    }

    internal class RavenQueryable<T> : IRavenQueryable<T>
    {
        readonly RavenQueryProvider _provider;

        public RavenQueryable(RavenQueryProvider provider, Expression expression)
        {
            _provider = provider;
            Expression = expression ?? Expression.Constant(this);
        }

        public Expression Expression { get; private set; }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public IQueryProvider Provider
        {
            get { return _provider; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new QueryRun(_provider, Expression).Results(false).Select(r => (T)r.Value).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IRavenQueryable<T> Statistics(out RavenQueryStatistics stats)
        {
            stats = new RavenQueryStatistics();
            return (IRavenQueryable<T>)_provider.CreateQuery<T>(Expression.Call(QueryOperators.Method("Statistics", typeof(T)), Expression, Expression.Constant(stats)));
        }

        public IRavenQueryable<T> Customize(Action<IDocumentQueryCustomization> action)
        {
            return (IRavenQueryable<T>)_provider.CreateQuery<T>(Expression.Call(QueryOperators.Method("Customize", typeof(T)), Expression, Expression.Constant(action)));
        }

        public IRavenQueryable<TResult> TransformWith<TTransformer, TResult>() where TTransformer : AbstractTransformerCreationTask, new()
        {
            return (IRavenQueryable<TResult>)_provider.CreateQuery<TResult>(Expression.Call(QueryOperators.Method("TransformWith", typeof(T), typeof(TResult)), Expression, Expression.Constant(new TTransformer(), typeof(AbstractTransformerCreationTask))));
        }

        /// <summary>
        /// The query's filters as Lucene text, which DeleteByIndex and UpdateByIndex accept.
        /// </summary>
        public override string ToString()
        {
            return new QueryRun(_provider, Expression).ToLucene();
        }
    }

    internal class RavenQueryProvider : IQueryProvider
    {
        public RavenQueryProvider(DocumentSession session, QuerySource source)
        {
            Session = session;
            Source = source;
        }

        public DocumentSession Session { get; private set; }
        public QuerySource Source { get; private set; }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new RavenQueryable<TElement>(this, expression);
        }

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = QueryRun.ElementTypeOf(expression.Type);
            return (IQueryable)Activator.CreateInstance(typeof(RavenQueryable<>).MakeGenericType(elementType), this, expression);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return (TResult)Execute(expression);
        }

        public object Execute(Expression expression)
        {
            return new QueryRun(this, expression).Scalar();
        }
    }

    /// <summary>
    /// Markers for the Raven-only operators inside a query's expression; QueryRun reads them and
    /// they are never called.
    /// </summary>
    internal static class QueryOperators
    {
        public static MethodInfo Method(string name, params Type[] typeArguments)
        {
            return typeof(QueryOperators).GetMethod(name).MakeGenericMethod(typeArguments);
        }

        public static IQueryable<T> As<T>(IQueryable source)
        {
            throw new NotSupportedException();
        }

        public static IQueryable<T> ProjectFromIndexFieldsInto<T>(IQueryable source)
        {
            throw new NotSupportedException();
        }

        public static IQueryable<T> Search<T>(IQueryable<T> source, Expression<Func<T, object>> field, string terms)
        {
            throw new NotSupportedException();
        }

        public static IQueryable<T> Statistics<T>(IQueryable<T> source, RavenQueryStatistics stats)
        {
            throw new NotSupportedException();
        }

        public static IQueryable<T> Customize<T>(IQueryable<T> source, Action<IDocumentQueryCustomization> action)
        {
            throw new NotSupportedException();
        }

        public static IQueryable<TResult> TransformWith<T, TResult>(IQueryable<T> source, AbstractTransformerCreationTask transformer)
        {
            throw new NotSupportedException();
        }
    }
}
