// Stand-in for the query engine of the RavenDB 2.5 client and server (no registry serves it): a
// LINQ query over a collection or an index is run here, in the client, over the stored documents
// or the index entries computed from them (see IndexRunner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;
using Raven.Client.Linq;

namespace Raven.Client.Document
{
    /// <summary>
    /// Where a query reads from: the documents of an entity type's collection, or an index.
    /// </summary>
    internal class QuerySource
    {
        public Type EntityType { get; set; }
        public AbstractIndexCreationTask Index { get; set; }

        public bool IsReduce
        {
            get { return Index != null && Index.Definition.Reduce != null; }
        }
    }

    /// <summary>
    /// One queryable entry: a document (Fields is the document itself), an index entry of a
    /// document (Key and Document name it), or a reduce result (no Key).
    /// </summary>
    internal class Row
    {
        public JObject Fields { get; set; }
        public string Key { get; set; }
        public JObject Document { get; set; }
    }

    internal class Materialized
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }

    internal class Customization : IDocumentQueryCustomization
    {
        public bool Tracking = true;

        /// <summary>
        /// Each wait option here only returns this and has no effect. In the real client it makes
        /// the query wait until the index is no longer stale, but here results are computed from
        /// the stored documents when the query runs.
        /// </summary>
        public IDocumentQueryCustomization WaitForNonStaleResultsAsOfNow()
        {
            return this;
        }

        public IDocumentQueryCustomization WaitForNonStaleResultsAsOfNow(TimeSpan waitTimeout)
        {
            return this;
        }

        public IDocumentQueryCustomization WaitForNonStaleResults()
        {
            return this;
        }

        public IDocumentQueryCustomization WaitForNonStaleResults(TimeSpan waitTimeout)
        {
            return this;
        }

        public IDocumentQueryCustomization WaitForNonStaleResultsAsOfLastWrite(TimeSpan waitTimeout)
        {
            return this;
        }

        public IDocumentQueryCustomization NoTracking()
        {
            Tracking = false;
            return this;
        }

        /// <summary>
        /// NoCaching is ignored here, while the real client turns off response caching for the
        /// query.
        /// </summary>
        public IDocumentQueryCustomization NoCaching()
        {
            return this;
        }
    }

    /// <summary>
    /// Runs one query expression. As in Raven, every Where, Search and OrderBy before a Select
    /// works on the entries (by field name, whatever type the lambda names), all filters apply
    /// before the ordering and Skip/Take, and As/OfType/ProjectFromIndexFieldsInto/TransformWith
    /// only change what the page is turned into. Operators Raven cannot run (Distinct, a Where
    /// after Select, ...) run in memory on the results.
    /// </summary>
    internal class QueryRun
    {
        readonly RavenQueryProvider _provider;
        readonly List<Func<Row, bool>> _filters = new List<Func<Row, bool>>();
        readonly List<Func<string>> _lucene = new List<Func<string>>();
        readonly List<Tuple<Func<Row, object>, bool, bool>> _sorts = new List<Tuple<Func<Row, object>, bool, bool>>();
        readonly List<RavenQueryStatistics> _stats = new List<RavenQueryStatistics>();
        readonly List<LambdaExpression> _selectors = new List<LambdaExpression>();
        readonly List<MethodCallExpression> _rest = new List<MethodCallExpression>();
        int _skip;
        int? _take;
        bool _tracking = true;
        bool _fromIndexFields;
        Type _resultType;
        AbstractTransformerCreationTask _transformer;

        public QueryRun(RavenQueryProvider provider, Expression expression)
        {
            _provider = provider;
            var calls = new List<MethodCallExpression>();
            var node = expression;
            while (node is MethodCallExpression)
            {
                var call = (MethodCallExpression)node;
                calls.Insert(0, call);
                node = call.Arguments[0];
            }
            _resultType = ElementTypeOf(node.Type);

            var selecting = false;
            var absorbed = 0;
            while (absorbed < calls.Count && Absorb(calls[absorbed], ref selecting))
            {
                absorbed++;
            }
            _rest.AddRange(calls.Skip(absorbed));
        }

        QuerySource Source
        {
            get { return _provider.Source; }
        }

        public static Type ElementTypeOf(Type sequenceType)
        {
            if (sequenceType.IsGenericType && sequenceType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return sequenceType.GetGenericArguments()[0];
            }
            var enumerable = sequenceType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
        }

        static object Evaluate(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Quote)
            {
                expression = ((UnaryExpression)expression).Operand;
            }
            var constant = expression as ConstantExpression;
            if (constant != null)
            {
                return constant.Value;
            }
            if (expression is LambdaExpression)
            {
                return ((LambdaExpression)expression).Compile();
            }
            return Expression.Lambda(expression).Compile().DynamicInvoke();
        }

        static LambdaExpression LambdaOf(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Quote)
            {
                expression = ((UnaryExpression)expression).Operand;
            }
            return expression as LambdaExpression;
        }

        bool Absorb(MethodCallExpression call, ref bool selecting)
        {
            var method = call.Method;
            if (method.DeclaringType == typeof(QueryOperators))
            {
                switch (method.Name)
                {
                    case "Statistics":
                        _stats.Add((RavenQueryStatistics)Evaluate(call.Arguments[1]));
                        return true;
                    case "Customize":
                        var customization = new Customization();
                        ((Action<IDocumentQueryCustomization>)Evaluate(call.Arguments[1]))(customization);
                        _tracking &= customization.Tracking;
                        return true;
                    case "Search":
                        if (selecting)
                        {
                            return false;
                        }
                        var path = RowLambda.PathOf(LambdaOf(call.Arguments[1]));
                        var terms = (string)Evaluate(call.Arguments[2]);
                        _filters.Add(TextSearch.Filter(path, terms));
                        _lucene.Add(() => string.Format("{0}:({1})", path, terms));
                        return true;
                    case "As":
                    case "ProjectFromIndexFieldsInto":
                        if (selecting)
                        {
                            return false;
                        }
                        _resultType = method.GetGenericArguments()[0];
                        _fromIndexFields |= method.Name == "ProjectFromIndexFieldsInto";
                        return true;
                    case "TransformWith":
                        if (selecting)
                        {
                            return false;
                        }
                        _transformer = (AbstractTransformerCreationTask)Evaluate(call.Arguments[1]);
                        _resultType = method.GetGenericArguments()[1];
                        return true;
                }
                return false;
            }

            if (method.DeclaringType != typeof(Queryable))
            {
                return false;
            }

            switch (method.Name)
            {
                case "Where":
                    var predicate = LambdaOf(call.Arguments[1]);
                    if (selecting || predicate.Parameters.Count != 1)
                    {
                        return false;
                    }
                    _filters.Add(RowLambda.Predicate(predicate));
                    _lucene.Add(() => LuceneQuery.FromExpression(predicate));
                    return true;
                case "OrderBy":
                case "OrderByDescending":
                case "ThenBy":
                case "ThenByDescending":
                    if (selecting || call.Arguments.Count != 2)
                    {
                        return false;
                    }
                    if (method.Name.StartsWith("OrderBy"))
                    {
                        _sorts.Clear();
                    }
                    var keySelector = LambdaOf(call.Arguments[1]);
                    _sorts.Add(Tuple.Create(RowLambda.Value(keySelector), method.Name.EndsWith("Descending"), IsNumericSort(RowLambda.PathOf(keySelector))));
                    return true;
                case "Skip":
                    _skip = (int)Evaluate(call.Arguments[1]);
                    return true;
                case "Take":
                    var take = (int)Evaluate(call.Arguments[1]);
                    _take = _take.HasValue ? Math.Min(_take.Value, take) : take;
                    return true;
                case "Select":
                    var selector = LambdaOf(call.Arguments[1]);
                    if (selector.Parameters.Count != 1)
                    {
                        return false;
                    }
                    _selectors.Add(selector);
                    selecting = true;
                    return true;
                case "OfType":
                case "Cast":
                    if (selecting)
                    {
                        return false;
                    }
                    _resultType = method.GetGenericArguments()[0];
                    return true;
            }
            return false;
        }

        bool IsNumericSort(string path)
        {
            SortOptions option;
            return path != null && Source.Index != null && Source.Index.Definition.SortOptions.TryGetValue(path, out option)
                && option == SortOptions.Long;
        }

        /// <summary>
        /// Matches in order, with the statistics filled and Skip/Take applied.
        /// </summary>
        List<Row> Rows(bool page = true)
        {
            IEnumerable<Row> rows = IndexRunner.SourceRows(_provider.Session.Commands, Source);
            foreach (var filter in _filters)
            {
                rows = rows.Where(filter);
            }
            if (Source.Index != null && !Source.IsReduce && !_fromIndexFields)
            {
                rows = rows.GroupBy(r => r.Key, StringComparer.OrdinalIgnoreCase).Select(g => g.First());
            }
            var list = rows.ToList();
            // Only TotalResults and SkippedResults are filled here, and SkippedResults is always
            // zero. The real server also reports staleness and the index used, and counts the
            // duplicate entries it skipped.
            foreach (var stats in _stats)
            {
                stats.TotalResults = list.Count;
                stats.SkippedResults = 0;
            }

            if (_sorts.Count > 0)
            {
                IOrderedEnumerable<Row> ordered = null;
                foreach (var sort in _sorts)
                {
                    var comparer = new ValueComparer(sort.Item3);
                    var key = sort.Item1;
                    ordered = ordered == null
                        ? (sort.Item2 ? list.OrderByDescending(key, comparer) : list.OrderBy(key, comparer))
                        : (sort.Item2 ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
                }
                list = ordered.ToList();
            }

            if (page)
            {
                // With no Take, every match after Skip is returned here, whereas the real client
                // asks the server for a default page of 128 results.
                list = list.Skip(_skip).Take(_take ?? int.MaxValue).ToList();
            }
            return list;
        }

        List<Materialized> Materialize(List<Row> rows, bool track)
        {
            var session = _provider.Session;
            var type = _transformer != null ? _transformer.FromType : _resultType;
            List<Materialized> results;
            if (Source.IsReduce || _fromIndexFields)
            {
                results = rows.Select(r => new Materialized { Value = JsonHelper.Convert(r.Fields, type) }).ToList();
            }
            else
            {
                var tracking = track && _tracking && _transformer == null && _selectors.Count == 0;
                results = rows.Select(r => new Materialized { Key = r.Key, Value = session.MaterializeDocument(r.Key, r.Document, type, tracking) }).ToList();
            }

            if (_transformer != null)
            {
                results = _transformer.Transform(results.Select(r => r.Value))
                    .Select(v => new Materialized { Value = JsonHelper.Convert(v, _resultType) })
                    .ToList();
            }

            foreach (var selector in _selectors)
            {
                var compiled = selector.Compile();
                foreach (var result in results)
                {
                    result.Value = compiled.DynamicInvoke(result.Value);
                }
            }
            return results;
        }

        /// <summary>
        /// The results of a query whose expression is a sequence. Stream reads them untracked.
        /// </summary>
        public List<Materialized> Results(bool forStream)
        {
            var results = Materialize(Rows(), !forStream);
            if (_rest.Count == 0)
            {
                return results;
            }
            var values = (IEnumerable)InMemory(results.Select(r => r.Value), _rest);
            return values.Cast<object>().Select(v => new Materialized { Value = v }).ToList();
        }

        /// <summary>
        /// The value of a query that ends in Count, Any, FirstOrDefault, ...
        /// </summary>
        public object Scalar()
        {
            var last = _rest[_rest.Count - 1];
            var name = last.Method.Name;
            var onRows = _rest.Count == 1 && last.Method.DeclaringType == typeof(Queryable)
                && new[] { "Count", "LongCount", "Any", "First", "FirstOrDefault", "Single", "SingleOrDefault" }.Contains(name)
                && (last.Arguments.Count == 1 || _selectors.Count == 0);
            if (!onRows)
            {
                return InMemory(Materialize(Rows(), true).Select(r => r.Value), _rest);
            }

            if (last.Arguments.Count == 2)
            {
                var predicate = LambdaOf(last.Arguments[1]);
                _filters.Add(RowLambda.Predicate(predicate));
            }

            switch (name)
            {
                case "Count":
                    return Rows().Count;
                case "LongCount":
                    return (long)Rows().Count;
                case "Any":
                    return Rows().Count > 0;
            }

            _take = Math.Min(_take ?? int.MaxValue, name.StartsWith("Single") ? 2 : 1);
            var elementType = ElementTypeOf(last.Arguments[0].Type);
            var values = Cast(Materialize(Rows(), true).Select(r => r.Value), elementType);
            var enumerableMethod = typeof(Enumerable).GetMethods()
                .Single(m => m.Name == name && m.GetParameters().Length == 1)
                .MakeGenericMethod(elementType);
            try
            {
                return enumerableMethod.Invoke(null, new object[] { values });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        static object Cast(IEnumerable<object> values, Type elementType)
        {
            return typeof(Enumerable).GetMethod("ToList").MakeGenericMethod(elementType)
                .Invoke(null, new[] { typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(elementType).Invoke(null, new object[] { values }) });
        }

        /// <summary>
        /// Applies the remaining operators with LINQ to Objects.
        /// </summary>
        object InMemory(IEnumerable<object> values, List<MethodCallExpression> calls)
        {
            object current = Cast(values, ElementTypeOf(calls[0].Arguments[0].Type));
            foreach (var call in calls)
            {
                var method = call.Method;
                if (method.DeclaringType == typeof(QueryOperators))
                {
                    if (method.Name == "As" || method.Name == "ProjectFromIndexFieldsInto")
                    {
                        var type = method.GetGenericArguments()[0];
                        current = Cast(((IEnumerable)current).Cast<object>().Select(v => JsonHelper.Convert(v, type)), type);
                    }
                    else if (method.Name != "Statistics" && method.Name != "Customize")
                    {
                        throw new NotSupportedException(method.Name + " after a projection is not supported.");
                    }
                    continue;
                }

                if (method.DeclaringType != typeof(Queryable))
                {
                    throw new NotSupportedException("Query operator " + method.Name + " is not supported.");
                }
                var arguments = new List<object> { current };
                arguments.AddRange(call.Arguments.Skip(1).Select(Evaluate));
                try
                {
                    current = EnumerableEquivalent(method).Invoke(null, arguments.ToArray());
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            return current;
        }

        static MethodInfo EnumerableEquivalent(MethodInfo queryableMethod)
        {
            var typeArguments = queryableMethod.GetGenericArguments();
            var expected = queryableMethod.GetParameters().Select(p => ToEnumerableType(p.ParameterType)).ToArray();
            foreach (var candidate in typeof(Enumerable).GetMethods().Where(m => m.Name == queryableMethod.Name
                && m.GetGenericArguments().Length == typeArguments.Length && m.GetParameters().Length == expected.Length))
            {
                MethodInfo method;
                try
                {
                    method = candidate.MakeGenericMethod(typeArguments);
                }
                catch (ArgumentException)
                {
                    continue;
                }
                if (method.GetParameters().Select(p => p.ParameterType).SequenceEqual(expected))
                {
                    return method;
                }
            }
            throw new NotSupportedException("Query operator " + queryableMethod.Name + " is not supported.");
        }

        static Type ToEnumerableType(Type type)
        {
            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                var arguments = type.GetGenericArguments();
                if (definition == typeof(Expression<>))
                {
                    return arguments[0];
                }
                if (definition == typeof(IQueryable<>))
                {
                    return typeof(IEnumerable<>).MakeGenericType(arguments);
                }
                if (definition == typeof(IOrderedQueryable<>))
                {
                    return typeof(IOrderedEnumerable<>).MakeGenericType(arguments);
                }
            }
            return type == typeof(IQueryable) ? typeof(IEnumerable) : type;
        }

        /// <summary>
        /// The filters as Lucene text, e.g. "(CompanyId:companies/1 AND PayDate:[2020-01-01T00:00:00.0000000 TO NULL])".
        /// </summary>
        public string ToLucene()
        {
            return string.Join(" AND ", _lucene.Select(l => l()));
        }

        /// <summary>
        /// The keys of the documents behind the matches (for set-based operations).
        /// </summary>
        public List<Row> AllRows()
        {
            return Rows(false);
        }
    }

    /// <summary>
    /// Orders values as the index does: nulls first, strings without regard to case, and fields
    /// sorted as numbers (Sort(x, SortOptions.Long)) by their numeric value.
    /// </summary>
    internal class ValueComparer : IComparer<object>
    {
        readonly bool _numeric;

        public ValueComparer(bool numeric)
        {
            _numeric = numeric;
        }

        public int Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }
            if (_numeric)
            {
                decimal a, b;
                var hasA = decimal.TryParse(System.Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out a);
                var hasB = decimal.TryParse(System.Convert.ToString(y, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out b);
                if (hasA || hasB)
                {
                    return !hasA ? -1 : !hasB ? 1 : a.CompareTo(b);
                }
            }
            if (x is string || y is string)
            {
                return string.Compare(x.ToString(), y.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            if (x.GetType() != y.GetType())
            {
                y = JsonHelper.Coerce(y, x.GetType());
            }
            return Comparer<object>.Default.Compare(x, y);
        }
    }
}
