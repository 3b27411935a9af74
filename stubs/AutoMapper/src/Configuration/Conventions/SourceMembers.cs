// Stand-in for AutoMapper (no served version compiles the code, which mixes its 2.x to 5.x APIs): the naming conventions that pair destination members with source members.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AutoMapper.Configuration.Conventions
{
    /// <summary>
    /// Finds the source of a destination member by name, ignoring case: a property or field of the
    /// same name, else a parameterless Name() or GetName() method, else a flattened path (CompanyName
    /// from Company.Name, at any depth).
    /// </summary>
    internal static class SourceMembers
    {
        private static readonly ConcurrentDictionary<Tuple<Type, string>, MemberInfo[]> Paths =
            new ConcurrentDictionary<Tuple<Type, string>, MemberInfo[]>();

        /// <summary>
        /// The members to read one after the other, or null when nothing matches.
        /// </summary>
        public static MemberInfo[] Find(Type sourceType, string destinationName)
        {
            return Paths.GetOrAdd(Tuple.Create(sourceType, destinationName), key => Search(key.Item1, key.Item2));
        }

        /// <summary>
        /// Reads the path; a null on the way gives null.
        /// </summary>
        public static object GetValue(MemberInfo[] path, object source)
        {
            var value = source;
            foreach (var member in path)
            {
                if (value == null)
                    return null;
                value = TypeMembers.GetValue(member, value);
            }
            return value;
        }

        private static MemberInfo[] Search(Type type, string name)
        {
            var readable = Readable(type);
            var direct = readable.FirstOrDefault(m => m.Name == name)
                         ?? readable.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase))
                         ?? GetMethod(type, name);
            if (direct != null)
                return new[] { direct };

            foreach (var member in readable.Where(m => m.Name.Length < name.Length
                                                       && name.StartsWith(m.Name, StringComparison.OrdinalIgnoreCase))
                         .OrderByDescending(m => m.Name.Length))
            {
                var rest = Search(TypeMembers.MemberType(member), name.Substring(member.Name.Length));
                if (rest != null)
                    return new[] { member }.Concat(rest).ToArray();
            }
            return null;
        }

        private static List<MemberInfo> Readable(Type type)
        {
            var members = new List<MemberInfo>();
            members.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0));
            members.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            return members;
        }

        private static MethodInfo GetMethod(Type type, string name)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.DeclaringType != typeof(object)
                                     && m.GetParameters().Length == 0
                                     && !m.IsGenericMethodDefinition
                                     && m.ReturnType != typeof(void)
                                     && (string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)
                                         || string.Equals(m.Name, "Get" + name, StringComparison.OrdinalIgnoreCase)));
        }
    }

    /// <summary>
    /// Reflection over the members that maps read and write.
    /// </summary>
    internal static class TypeMembers
    {
        private static readonly ConcurrentDictionary<Type, MemberInfo[]> Destinations =
            new ConcurrentDictionary<Type, MemberInfo[]>();

        /// <summary>
        /// Public properties with a public setter and public non-readonly fields; a member hidden by
        /// one of the same name in a derived class counts once.
        /// </summary>
        public static MemberInfo[] DestinationMembers(Type type)
        {
            return Destinations.GetOrAdd(type, t =>
            {
                var members = new List<MemberInfo>();
                members.AddRange(t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0));
                members.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => !f.IsInitOnly && !f.IsLiteral));
                return members
                    .GroupBy(m => m.Name)
                    .Select(g => g.OrderByDescending(m => Depth(m.DeclaringType)).First())
                    .ToArray();
            });
        }

        public static Type MemberType(MemberInfo member)
        {
            var property = member as PropertyInfo;
            if (property != null)
                return property.PropertyType;
            var field = member as FieldInfo;
            if (field != null)
                return field.FieldType;
            return ((MethodInfo)member).ReturnType;
        }

        public static object GetValue(MemberInfo member, object target)
        {
            var property = member as PropertyInfo;
            if (property != null)
                return property.GetValue(target, null);
            var field = member as FieldInfo;
            if (field != null)
                return field.GetValue(target);
            return ((MethodInfo)member).Invoke(target, null);
        }

        public static void SetValue(MemberInfo member, object target, object value)
        {
            var property = member as PropertyInfo;
            if (property != null)
                property.SetValue(target, value, null);
            else
                ((FieldInfo)member).SetValue(target, value);
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (; type != null; type = type.BaseType)
                depth++;
            return depth;
        }
    }
}
