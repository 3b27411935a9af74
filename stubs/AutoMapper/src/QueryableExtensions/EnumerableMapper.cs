// Stand-in for AutoMapper (no served version compiles the code, which mixes its 2.x to 5.x APIs): mapping sequences (arrays, lists, IEnumerable, queries) element by element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AutoMapper.Impl;

namespace AutoMapper.QueryableExtensions
{
    internal static class EnumerableMapper
    {
        /// <summary>
        /// The element type of an array, or of a collection type that a List of its elements can fill
        /// (List, IList, ICollection, IEnumerable and their read-only forms); null for any other type.
        /// </summary>
        public static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type == typeof(string))
                return null;
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            if (enumerable == null)
                return null;
            var elementType = enumerable.GetGenericArguments()[0];
            return type.IsAssignableFrom(typeof(List<>).MakeGenericType(elementType)) ? elementType : null;
        }

        public static object Empty(Type destinationType, Type elementType)
        {
            return Build(new ArrayList(), destinationType, elementType);
        }

        public static object Map(MappingContext context, IEnumerable source, Type sourceType, Type destinationType, Type elementType)
        {
            var sourceElementType = SequenceElementType(sourceType);
            var items = new ArrayList();
            foreach (var item in source)
                items.Add(context.MapValue(item, sourceElementType, elementType, null));
            return Build(items, destinationType, elementType);
        }

        private static Type SequenceElementType(Type type)
        {
            var enumerable = type.GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable != null ? enumerable.GetGenericArguments()[0] : typeof(object);
        }

        private static object Build(ArrayList items, Type destinationType, Type elementType)
        {
            if (destinationType.IsArray)
            {
                var array = Array.CreateInstance(elementType, items.Count);
                items.CopyTo(array);
                return array;
            }
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (var item in items)
                list.Add(item);
            return list;
        }
    }
}
