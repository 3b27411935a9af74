// Stand-in for the index-definition evaluation of the RavenDB 2.5 server (no registry serves it):
// Raven evaluates Map/Reduce/TransformResults over JSON, where a member of null is null and a
// cast never fails. This rewrites such a lambda so that it behaves the same way when compiled and
// run over objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Raven.Client.Document
{
    internal class NullSafe : ExpressionVisitor
    {
        static readonly MethodInfo CastMethod = typeof(NullSafe).GetMethod("Cast", BindingFlags.Static | BindingFlags.Public);

        public static LambdaExpression Rewrite(LambdaExpression lambda)
        {
            return (LambdaExpression)new NullSafe().Visit(lambda);
        }

        static bool CanBeNull(Type type)
        {
            return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        }

        /// <summary>
        /// The value when it is a T; a JSON value converted to T; otherwise default(T).
        /// </summary>
        public static T Cast<T>(object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            if (value == null)
            {
                return default(T);
            }
            try
            {
                if (value is JToken)
                {
                    return (T)JsonHelper.Convert(value, typeof(T));
                }
                return (T)JsonHelper.Coerce(value, typeof(T));
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// inner == null ? default : access(inner), with inner evaluated once.
        /// </summary>
        static Expression Guard(Expression inner, Type resultType, Func<Expression, Expression> access)
        {
            if (!CanBeNull(inner.Type) || inner is ConstantExpression && ((ConstantExpression)inner).Value != null)
            {
                return access(inner);
            }
            var variable = Expression.Variable(inner.Type);
            return Expression.Block(resultType, new[] { variable },
                Expression.Assign(variable, inner),
                Expression.Condition(Expression.Equal(variable, Expression.Constant(null, inner.Type)),
                    Expression.Default(resultType), access(variable), resultType));
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            if (node.Expression == null)
            {
                return node;
            }
            var inner = Visit(node.Expression);
            if (Nullable.GetUnderlyingType(inner.Type) != null)
            {
                if (node.Member.Name == "Value")
                {
                    return Expression.Call(inner, inner.Type.GetMethod("GetValueOrDefault", Type.EmptyTypes));
                }
                return node.Update(inner);
            }
            return Guard(inner, node.Type, i => Expression.MakeMemberAccess(i, node.Member));
        }

        protected override Expression VisitUnary(UnaryExpression node)
        {
            if (node.NodeType != ExpressionType.Convert && node.NodeType != ExpressionType.ConvertChecked && node.NodeType != ExpressionType.TypeAs)
            {
                return base.VisitUnary(node);
            }
            var operand = Visit(node.Operand);
            if (node.Type.IsAssignableFrom(operand.Type) || node.Method != null)
            {
                return node.Update(operand);
            }
            if (Nullable.GetUnderlyingType(operand.Type) == node.Type)
            {
                return Expression.Call(operand, operand.Type.GetMethod("GetValueOrDefault", Type.EmptyTypes));
            }
            if (!operand.Type.IsValueType || operand.Type == typeof(object))
            {
                return Expression.Call(CastMethod.MakeGenericMethod(node.Type), Expression.Convert(operand, typeof(object)));
            }
            return node.Update(operand);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var instance = node.Object == null ? null : Visit(node.Object);
            var arguments = node.Arguments.Select(Visit).ToList();

            if (node.Method.DeclaringType == typeof(Enumerable))
            {
                arguments = arguments.Select((a, i) => i == 0 ? OrEmpty(a) : a is LambdaExpression ? LambdaOrEmpty((LambdaExpression)a) : a).ToList();
            }

            if (instance == null || Nullable.GetUnderlyingType(instance.Type) != null)
            {
                return node.Update(instance, arguments);
            }
            return Guard(instance, node.Type, i => Expression.Call(i, node.Method, arguments));
        }

        static Type ElementType(Type sequence)
        {
            if (sequence == typeof(string))
            {
                return null;
            }
            var enumerable = sequence.IsGenericType && sequence.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? sequence
                : sequence.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }

        /// <summary>
        /// sequence ?? an empty one, so Sum, Select, SelectMany, ... of a null list see no items.
        /// </summary>
        static Expression OrEmpty(Expression sequence)
        {
            var elementType = ElementType(sequence.Type);
            if (elementType == null || sequence.Type.IsValueType)
            {
                return sequence;
            }
            Expression empty = null;
            if (sequence.Type.IsAssignableFrom(elementType.MakeArrayType()))
            {
                empty = Expression.Convert(Expression.NewArrayBounds(elementType, Expression.Constant(0)), sequence.Type);
            }
            else if (!sequence.Type.IsAbstract && sequence.Type.GetConstructor(Type.EmptyTypes) != null)
            {
                empty = Expression.New(sequence.Type);
            }
            return empty == null ? sequence : Expression.Coalesce(sequence, empty);
        }

        static Expression LambdaOrEmpty(LambdaExpression lambda)
        {
            var body = OrEmpty(lambda.Body);
            return body == lambda.Body ? lambda : Expression.Lambda(lambda.Type, body, lambda.Parameters);
        }
    }
}
