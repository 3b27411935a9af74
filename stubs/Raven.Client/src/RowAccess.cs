// Stand-in for the query matching of the RavenDB 2.5 server (no registry serves it): LINQ
// predicates and sort keys read the fields of index entries and documents by name, Search does
// wildcard term matching, and Lucene query text is parsed and matched for the set-based
// operations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;

namespace Raven.Client.Document
{
    /// <summary>
    /// Turns a lambda over T into one over a Row: a member path on the parameter (x.A.B) reads
    /// field "A.B" (or "A_B", as index fields of nested members are named), and a comparison of
    /// a field with a value matches when any of the field's values does, as with a multi-valued
    /// index field; strings compare without regard to case.
    /// </summary>
    internal class RowLambda : ExpressionVisitor
    {
        static readonly MethodInfo GetMethod = typeof(RowLambda).GetMethod("Get", BindingFlags.Static | BindingFlags.Public);
        static readonly MethodInfo CompareMethod = typeof(RowLambda).GetMethod("Compare", BindingFlags.Static | BindingFlags.Public);
        static readonly MethodInfo WholeMethod = typeof(RowLambda).GetMethod("Whole", BindingFlags.Static | BindingFlags.Public);

        readonly ParameterExpression _parameter;
        readonly ParameterExpression _row = Expression.Parameter(typeof(Row), "row");

        RowLambda(ParameterExpression parameter)
        {
            _parameter = parameter;
        }

        public static Func<Row, bool> Predicate(LambdaExpression lambda)
        {
            var visitor = new RowLambda(lambda.Parameters[0]);
            return Expression.Lambda<Func<Row, bool>>(visitor.Visit(lambda.Body), visitor._row).Compile();
        }

        public static Func<Row, object> Value(LambdaExpression lambda)
        {
            var visitor = new RowLambda(lambda.Parameters[0]);
            return Expression.Lambda<Func<Row, object>>(Expression.Convert(visitor.Visit(lambda.Body), typeof(object)), visitor._row).Compile();
        }

        public static string PathOf(LambdaExpression lambda)
        {
            Type type;
            return PathOf(lambda.Body, lambda.Parameters[0], out type);
        }

        static Expression StripConvert(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Convert || expression.NodeType == ExpressionType.ConvertChecked || expression.NodeType == ExpressionType.TypeAs)
            {
                expression = ((UnaryExpression)expression).Operand;
            }
            return expression;
        }

        static bool IsScalar(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid)
                || (type != typeof(object) && typeof(IEnumerable).IsAssignableFrom(type));
        }

        /// <summary>
        /// "A.B" for x.A.B (through casts), with the type of the last member; null when the
        /// expression is not a member path on the parameter.
        /// </summary>
        public static string PathOf(Expression expression, ParameterExpression parameter, out Type type)
        {
            type = null;
            var member = StripConvert(expression) as MemberExpression;
            if (member == null || member.Expression == null || !(member.Member is PropertyInfo || member.Member is FieldInfo))
            {
                return null;
            }
            type = member.Type;
            var inner = StripConvert(member.Expression);
            if (inner == parameter)
            {
                return member.Member.Name;
            }
            Type innerType;
            var innerPath = PathOf(inner, parameter, out innerType);
            if (innerPath == null || IsScalar(innerType))
            {
                return null;
            }
            return innerPath + "." + member.Member.Name;
        }

        bool Uses(Expression expression)
        {
            var finder = new ParameterFinder(_parameter);
            finder.Visit(expression);
            return finder.Found;
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            Type type;
            var path = PathOf(node, _parameter, out type);
            if (path != null)
            {
                return Expression.Call(GetMethod.MakeGenericMethod(node.Type), _row, Expression.Constant(path));
            }
            return base.VisitMember(node);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            if (node == _parameter)
            {
                return Expression.Convert(Expression.Call(WholeMethod, _row, Expression.Constant(node.Type, typeof(Type))), node.Type);
            }
            return base.VisitParameter(node);
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            var op = node.NodeType;
            if (op == ExpressionType.Equal || op == ExpressionType.NotEqual || op == ExpressionType.LessThan
                || op == ExpressionType.LessThanOrEqual || op == ExpressionType.GreaterThan || op == ExpressionType.GreaterThanOrEqual)
            {
                Type type;
                var path = PathOf(node.Left, _parameter, out type);
                var other = node.Right;
                if (path == null || Uses(other))
                {
                    path = PathOf(node.Right, _parameter, out type);
                    other = node.Left;
                    op = Flip(op);
                }
                if (path != null && !Uses(other))
                {
                    return Expression.Call(CompareMethod, _row, Expression.Constant(path), Expression.Constant(type, typeof(Type)),
                        Expression.Constant(op), Expression.Convert(other, typeof(object)));
                }
            }
            return base.VisitBinary(node);
        }

        static ExpressionType Flip(ExpressionType op)
        {
            switch (op)
            {
                case ExpressionType.LessThan: return ExpressionType.GreaterThan;
                case ExpressionType.LessThanOrEqual: return ExpressionType.GreaterThanOrEqual;
                case ExpressionType.GreaterThan: return ExpressionType.LessThan;
                case ExpressionType.GreaterThanOrEqual: return ExpressionType.LessThanOrEqual;
            }
            return op;
        }

        /// <summary>
        /// The value at a path: nested objects first, then the flattened field name ("A_B"),
        /// then the document key for "Id" and the last-modified time for "LastModified".
        /// </summary>
        public static JToken Resolve(Row row, string path)
        {
            JToken current = row.Fields;
            foreach (var segment in path.Split('.'))
            {
                if (current is JObject)
                {
                    current = current[segment];
                }
                else if (current is JArray)
                {
                    current = new JArray(current.Where(c => c is JObject).Select(c => c[segment]).Where(c => c != null)
                        .SelectMany(c => c is JArray ? c.Children().ToArray() : new[] { c }));
                }
                else
                {
                    current = null;
                }
                if (current == null)
                {
                    break;
                }
            }

            if (current == null && path.Contains('.'))
            {
                current = row.Fields[path.Replace('.', '_')];
            }
            if (current == null && path == "Id" && row.Key != null)
            {
                current = row.Key;
            }
            if (current == null && path == "LastModified" && row.Document != null)
            {
                current = row.Document["@metadata"]["Last-Modified"];
            }
            return current;
        }

        public static T Get<T>(Row row, string path)
        {
            var value = JsonHelper.ToValue(Resolve(row, path), typeof(T));
            return value == null ? default(T) : (T)value;
        }

        public static object Whole(Row row, Type type)
        {
            return JsonHelper.Convert(row.Fields, type);
        }

        public static bool Compare(Row row, string path, Type type, ExpressionType op, object value)
        {
            var token = Resolve(row, path);
            var isList = type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
            var candidates = token is JArray && !isList ? token.Children().ToList() : new List<JToken> { token };
            if (op == ExpressionType.NotEqual)
            {
                return !candidates.Any(c => CompareValues(JsonHelper.ToValue(c, type), value, ExpressionType.Equal));
            }
            return candidates.Any(c => CompareValues(JsonHelper.ToValue(c, type), value, op));
        }

        public static bool CompareValues(object a, object b, ExpressionType op)
        {
            if (a == null || b == null)
            {
                var bothNull = a == null && b == null;
                return op == ExpressionType.Equal ? bothNull : op == ExpressionType.NotEqual && !bothNull;
            }
            int result;
            if (a is string || b is string)
            {
                result = string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                try
                {
                    b = JsonHelper.Coerce(b, a.GetType());
                }
                catch (Exception)
                {
                    return op == ExpressionType.NotEqual;
                }
                result = Comparer.Default.Compare(a, b);
            }
            switch (op)
            {
                case ExpressionType.Equal: return result == 0;
                case ExpressionType.NotEqual: return result != 0;
                case ExpressionType.LessThan: return result < 0;
                case ExpressionType.LessThanOrEqual: return result <= 0;
                case ExpressionType.GreaterThan: return result > 0;
                default: return result >= 0;
            }
        }

        class ParameterFinder : ExpressionVisitor
        {
            readonly ParameterExpression _parameter;

            public ParameterFinder(ParameterExpression parameter)
            {
                _parameter = parameter;
            }

            public bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found |= node == _parameter;
                return node;
            }
        }
    }

    /// <summary>
    /// Search(): terms with * and ? wildcards joined by AND/OR (OR when none is written) match
    /// the words of a field's values, or a whole value, without regard to case.
    /// </summary>
    internal static class TextSearch
    {
        public static Func<Row, bool> Filter(string path, string terms)
        {
            var groups = new List<List<Regex>> { new List<Regex>() };
            var and = false;
            foreach (var word in (terms ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (word == "AND")
                {
                    and = true;
                    continue;
                }
                if (word == "OR")
                {
                    and = false;
                    continue;
                }
                if (!and && groups[groups.Count - 1].Count > 0)
                {
                    groups.Add(new List<Regex>());
                }
                groups[groups.Count - 1].Add(Wildcard(word.Trim('"')));
                and = false;
            }
            groups.RemoveAll(g => g.Count == 0);
            if (groups.Count == 0)
            {
                return row => true;
            }

            return row =>
            {
                var words = Words(RowLambda.Resolve(row, path)).ToList();
                return groups.Any(g => g.All(term => words.Any(w => term.IsMatch(w))));
            };
        }

        public static Regex Wildcard(string term)
        {
            var pattern = new StringBuilder("^");
            for (var i = 0; i < term.Length; i++)
            {
                var c = term[i];
                if (c == '\\' && i + 1 < term.Length)
                {
                    pattern.Append(Regex.Escape(term[++i].ToString()));
                }
                else if (c == '*')
                {
                    pattern.Append(".*");
                }
                else if (c == '?')
                {
                    pattern.Append('.');
                }
                else
                {
                    pattern.Append(Regex.Escape(c.ToString()));
                }
            }
            return new Regex(pattern.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline);
        }

        static IEnumerable<string> Words(JToken token)
        {
            yield return string.Empty;
            if (token == null)
            {
                yield break;
            }
            foreach (var value in token is JArray ? token.Children().ToArray() : new[] { token })
            {
                var text = value is JValue ? JsonHelper.Text((JValue)value) : value.ToString();
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                yield return text;
                foreach (var word in text.Split(new[] { ' ', '\t', '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    yield return word;
                }
            }
        }
    }

    /// <summary>
    /// The Lucene subset the callers write: Field:value (ids, names, numbers, true/false,
    /// [[EMPTY_STRING]], [[NULL_VALUE]], * wildcards, "quoted"), Field:[a TO b] and
    /// Field_Range:[Lx1 TO Lx9] ranges (NULL or * open), AND, OR, NOT, -, parentheses, and the
    /// default operator between clauses that have none.
    /// </summary>
    internal class LuceneQuery
    {
        readonly string _text;
        readonly bool _defaultAnd;
        int _position;

        LuceneQuery(string text, QueryOperator defaultOperator)
        {
            _text = text ?? string.Empty;
            _defaultAnd = defaultOperator == QueryOperator.And;
        }

        public static Func<Row, bool> Parse(string text, QueryOperator defaultOperator)
        {
            var query = new LuceneQuery(text, defaultOperator);
            query.SkipSpaces();
            if (query.AtEnd)
            {
                return row => true;
            }
            var result = query.ParseOr();
            query.SkipSpaces();
            if (!query.AtEnd)
            {
                throw new ArgumentException("Could not parse query at " + query._position + ": " + text);
            }
            return result;
        }

        bool AtEnd
        {
            get { return _position >= _text.Length; }
        }

        void SkipSpaces()
        {
            while (!AtEnd && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }

        /// <summary>
        /// Only the words AND, OR and NOT are operators here, while Lucene's query parser also
        /// reads &amp;&amp;, || and ! as those operators. In this stub a &amp;&amp; or || between
        /// clauses is read as a field name, and the query then fails for want of a colon. A leading
        /// ! is kept as part of the field name.
        /// </summary>
        bool Keyword(string keyword)
        {
            SkipSpaces();
            if (string.CompareOrdinal(_text, _position, keyword, 0, keyword.Length) == 0
                && (_position + keyword.Length >= _text.Length || char.IsWhiteSpace(_text[_position + keyword.Length]) || _text[_position + keyword.Length] == '('))
            {
                _position += keyword.Length;
                return true;
            }
            return false;
        }

        bool NextIsClause()
        {
            SkipSpaces();
            return !AtEnd && _text[_position] != ')' && !Peek("AND") && !Peek("OR");
        }

        bool Peek(string keyword)
        {
            var saved = _position;
            var found = Keyword(keyword);
            _position = saved;
            return found;
        }

        Func<Row, bool> ParseOr()
        {
            var left = ParseAnd();
            while (true)
            {
                // Because ParseOr calls ParseAnd for each side, AND binds tighter than OR here, so
                // "a OR b AND c" matches a, or b and c together. Lucene's query parser has no such
                // precedence: it makes the clauses on both sides of an AND required, so the same
                // text there matches only rows with both b and c.
                if (Keyword("OR") || (!_defaultAnd && NextIsClause()))
                {
                    var l = left;
                    var r = ParseAnd();
                    left = row => l(row) || r(row);
                }
                else
                {
                    return left;
                }
            }
        }

        Func<Row, bool> ParseAnd()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Keyword("AND") || (_defaultAnd && NextIsClause()))
                {
                    var l = left;
                    var r = ParseUnary();
                    left = row => l(row) && r(row);
                }
                else
                {
                    return left;
                }
            }
        }

        Func<Row, bool> ParseUnary()
        {
            SkipSpaces();
            if (Keyword("NOT") || Take('-'))
            {
                var operand = ParseUnary();
                return row => !operand(row);
            }
            Take('+');
            return ParsePrimary();
        }

        bool Take(char c)
        {
            SkipSpaces();
            if (!AtEnd && _text[_position] == c)
            {
                _position++;
                return true;
            }
            return false;
        }

        Func<Row, bool> ParsePrimary()
        {
            if (Take('('))
            {
                var inner = ParseOr();
                if (!Take(')'))
                {
                    throw new ArgumentException("Missing ) in query: " + _text);
                }
                return inner;
            }

            var start = _position;
            while (!AtEnd && _text[_position] != ':' && !char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
            var field = _text.Substring(start, _position - start);
            if (!Take(':'))
            {
                throw new ArgumentException("Expected Field:value in query: " + _text);
            }
            SkipSpaces();
            if (field == "*")
            {
                Term();
                return row => true;
            }
            if (Take('('))
            {
                var terms = new List<Func<Row, bool>>();
                // Every term in a Field:(...) group is ORed here, whatever the default operator,
                // and an AND inside the group is matched as a plain term. Lucene's parser applies
                // AND and the default operator inside the group, so with AND as the default,
                // Field:(a b) there needs both a and b.
                while (!Take(')'))
                {
                    if (Keyword("OR"))
                    {
                        continue;
                    }
                    var term = Term();
                    terms.Add(row => Match(row, field, term));
                }
                return row => terms.Any(t => t(row));
            }
            if (!AtEnd && (_text[_position] == '[' || _text[_position] == '{') && string.CompareOrdinal(_text, _position, "[[", 0, 2) != 0)
            {
                var lowInclusive = _text[_position++] == '[';
                var end = _text.IndexOfAny(new[] { ']', '}' }, _position);
                var bounds = Regex.Split(_text.Substring(_position, end - _position).Trim(), @"\s+TO\s+");
                var highInclusive = _text[end] == ']';
                _position = end + 1;
                return row => InRange(row, field, bounds[0], lowInclusive, bounds[1], highInclusive);
            }
            var value = Term();
            return row => Match(row, field, value);
        }

        string Term()
        {
            SkipSpaces();
            var builder = new StringBuilder();
            if (Take('"'))
            {
                while (!AtEnd && _text[_position] != '"')
                {
                    if (_text[_position] == '\\' && _position + 1 < _text.Length)
                    {
                        _position++;
                    }
                    builder.Append(_text[_position++]);
                }
                _position++;
                return builder.ToString();
            }
            while (!AtEnd && !char.IsWhiteSpace(_text[_position]) && _text[_position] != ')')
            {
                if (_text[_position] == '\\' && _position + 1 < _text.Length)
                {
                    builder.Append(_text[_position++]);
                }
                builder.Append(_text[_position++]);
            }
            return builder.ToString();
        }

        static List<JToken> Values(Row row, string field)
        {
            var token = RowLambda.Resolve(row, field);
            if (token == null)
            {
                return new List<JToken>();
            }
            return token is JArray ? token.Children().ToList() : new List<JToken> { token };
        }

        static bool Match(Row row, string field, string term)
        {
            var values = Values(row, field);
            if (term == "[[NULL_VALUE]]")
            {
                return values.Count == 0 || values.Any(v => v.Type == JTokenType.Null);
            }
            if (term == "[[EMPTY_STRING]]")
            {
                return values.Any(v => v.Type == JTokenType.String && (string)v == string.Empty);
            }
            if (term.Contains('*') || term.Contains('?'))
            {
                var pattern = TextSearch.Wildcard(term);
                return values.Any(v => v is JValue && JsonHelper.Text((JValue)v) != null && pattern.IsMatch(JsonHelper.Text((JValue)v)));
            }
            term = Unescape(term);
            return values.Any(v => v is JValue && TermEquals(JsonHelper.Text((JValue)v), term));
        }

        static string Unescape(string term)
        {
            return Regex.Replace(term, @"\\(.)", "$1");
        }

        static bool TermEquals(string text, string term)
        {
            if (text == null)
            {
                return false;
            }
            if (string.Equals(text, term, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            decimal a, b;
            // Lucene matches a term only when the indexed text is the same, so Field:1.0 would not
            // match a stored 1 there. This stub also treats two numbers, or two date-times longer
            // than nine characters, as equal when they parse to the same value, whatever form each
            // is written in.
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out a) && decimal.TryParse(term, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
            {
                return a == b;
            }
            DateTime da, db;
            return text.Length > 9 && term.Length > 9
                && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out da)
                && DateTime.TryParse(term, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out db)
                && da == db;
        }

        static bool InRange(Row row, string field, string low, bool lowInclusive, string high, bool highInclusive)
        {
            var numeric = field.EndsWith("_Range");
            if (numeric)
            {
                field = field.Substring(0, field.Length - "_Range".Length);
            }
            low = Bound(low);
            high = Bound(high);
            return Values(row, field).Any(v =>
            {
                var text = v is JValue ? JsonHelper.Text((JValue)v) : null;
                if (text == null)
                {
                    return false;
                }
                return (low == null || CompareTerms(text, low, numeric) is int c1 && (lowInclusive ? c1 >= 0 : c1 > 0))
                    && (high == null || CompareTerms(text, high, numeric) is int c2 && (highInclusive ? c2 <= 0 : c2 < 0));
            });
        }

        static string Bound(string bound)
        {
            if (bound == "NULL" || bound == "*")
            {
                return null;
            }
            if (bound.Length > 2 && "LDIF".IndexOf(bound[0]) >= 0 && bound[1] == 'x')
            {
                return bound.Substring(2);
            }
            return Unescape(bound);
        }

        static int? CompareTerms(string text, string bound, bool numeric)
        {
            decimal a, b;
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out a) && decimal.TryParse(bound, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
            {
                return a.CompareTo(b);
            }
            if (numeric)
            {
                return null;
            }
            DateTime da, db;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out da) && DateTime.TryParse(bound, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out db))
            {
                return da.CompareTo(db);
            }
            return string.Compare(text, bound, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The Lucene text of a Where lambda made of comparisons of fields with values, &amp;&amp;,
        /// || and !; other shapes give "*:*" (all).
        /// </summary>
        public static string FromExpression(LambdaExpression lambda)
        {
            try
            {
                return Write(lambda.Body, lambda.Parameters[0]);
            }
            catch (NotSupportedException)
            {
                return "*:*";
            }
        }

        static string Write(Expression node, ParameterExpression parameter)
        {
            Type type;
            switch (node.NodeType)
            {
                case ExpressionType.AndAlso:
                    return "(" + Write(((BinaryExpression)node).Left, parameter) + " AND " + Write(((BinaryExpression)node).Right, parameter) + ")";
                case ExpressionType.OrElse:
                    return "(" + Write(((BinaryExpression)node).Left, parameter) + " OR " + Write(((BinaryExpression)node).Right, parameter) + ")";
                case ExpressionType.Not:
                    return "(NOT " + Write(((UnaryExpression)node).Operand, parameter) + ")";
                case ExpressionType.MemberAccess:
                    var flag = RowLambda.PathOf(node, parameter, out type);
                    if (flag != null && (Nullable.GetUnderlyingType(type) ?? type) == typeof(bool))
                    {
                        return flag + ":true";
                    }
                    break;
                case ExpressionType.Equal:
                case ExpressionType.NotEqual:
                case ExpressionType.LessThan:
                case ExpressionType.LessThanOrEqual:
                case ExpressionType.GreaterThan:
                case ExpressionType.GreaterThanOrEqual:
                    var binary = (BinaryExpression)node;
                    var op = node.NodeType;
                    var path = RowLambda.PathOf(binary.Left, parameter, out type);
                    var other = binary.Right;
                    if (path == null)
                    {
                        path = RowLambda.PathOf(binary.Right, parameter, out type);
                        other = binary.Left;
                        op = op == ExpressionType.LessThan ? ExpressionType.GreaterThan
                            : op == ExpressionType.GreaterThan ? ExpressionType.LessThan
                            : op == ExpressionType.LessThanOrEqual ? ExpressionType.GreaterThanOrEqual
                            : op == ExpressionType.GreaterThanOrEqual ? ExpressionType.LessThanOrEqual : op;
                    }
                    if (path == null)
                    {
                        break;
                    }
                    var value = Expression.Lambda(Expression.Convert(other, typeof(object))).Compile().DynamicInvoke();
                    if (value != null)
                    {
                        value = JsonHelper.Coerce(value, type);
                    }
                    var term = Format(value);
                    switch (op)
                    {
                        case ExpressionType.Equal:
                            return path + ":" + term;
                        case ExpressionType.NotEqual:
                            return "(NOT " + path + ":" + term + ")";
                    }
                    var underlying = Nullable.GetUnderlyingType(type) ?? type;
                    var numeric = underlying.IsPrimitive || underlying == typeof(decimal);
                    if (numeric)
                    {
                        path += "_Range";
                        term = (underlying == typeof(decimal) || underlying == typeof(double) || underlying == typeof(float) ? "Dx" : "Lx") + term;
                    }
                    switch (op)
                    {
                        case ExpressionType.LessThan: return path + ":{NULL TO " + term + "}";
                        case ExpressionType.LessThanOrEqual: return path + ":[NULL TO " + term + "]";
                        case ExpressionType.GreaterThan: return path + ":{" + term + " TO NULL}";
                        default: return path + ":[" + term + " TO NULL]";
                    }
            }
            throw new NotSupportedException();
        }

        static string Format(object value)
        {
            if (value == null)
            {
                return "[[NULL_VALUE]]";
            }
            if (value is string && (string)value == string.Empty)
            {
                return "[[EMPTY_STRING]]";
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }
            return Raven.Abstractions.Util.RavenQuery.Escape(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
