// Stand-in for AutoMapper (no served version compiles the code, which mixes its 2.x to 5.x APIs): one Map call, running the configured maps and the conventions.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AutoMapper.Configuration;
using AutoMapper.Configuration.Conventions;
using AutoMapper.QueryableExtensions;

namespace AutoMapper.Impl
{
    /// <summary>
    /// Maps one value to a destination type:
    /// - a configured map for the pair (by the value's runtime type, its declared type, then the runtime
    ///   type's bases and interfaces) wins, even between equal types;
    /// - else: null gives the default (an empty list for a collection); a nullable destination maps to its
    ///   underlying type; arrays, lists and IEnumerable map element by element into a new List or array;
    ///   a value the destination type can hold is kept as it is (the same reference);
    /// - enums to and from strings (by name, ignoring case; a blank string gives the default) and numbers;
    ///   anything to string and IConvertible values to each other with Convert in the invariant
    ///   culture (a blank string to a number, date or enum gives its default, or null when nullable);
    /// - two classes with no map between them are mapped member by member by the conventions alone.
    /// </summary>
    internal sealed class MappingContext : IMappingOperationOptions
    {
        private readonly MapperConfiguration _configuration;
        private Func<Type, object> _serviceConstructor;

        public MappingContext(MapperConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void ConstructServicesUsing(Func<Type, object> constructor)
        {
            _serviceConstructor = constructor;
        }

        /// <summary>
        /// A value resolver or type converter, built by ConstructServicesUsing's function when the call
        /// gave one, else by its parameterless constructor.
        /// </summary>
        public object CreateService(Type type)
        {
            return _serviceConstructor != null ? _serviceConstructor(type) : Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// The entry of Mapper.Map. With an existing destination of a class type and no map for the
        /// pair, the members are mapped onto it by the conventions.
        /// </summary>
        public object Map(object source, Type sourceType, Type destinationType, object destination)
        {
            if (destination != null && source != null
                && _configuration.FindTypeMap(source.GetType(), sourceType, destinationType) == null
                && IsPlainClass(destinationType) && IsPlainClass(source.GetType()))
            {
                return MapWithTypeMap(_configuration.GetImplicitTypeMap(source.GetType(), destinationType), source, destination);
            }
            return MapValue(source, sourceType, destinationType, destination);
        }

        public object MapValue(object value, Type declaredType, Type destinationType, object existing)
        {
            var runtimeType = value != null ? value.GetType() : null;
            var typeMap = _configuration.FindTypeMap(runtimeType, declaredType, destinationType);
            if (typeMap != null)
                return MapWithTypeMap(typeMap, value, existing);

            if (destinationType == typeof(object))
                return value;

            var destinationElementType = EnumerableMapper.ElementType(destinationType);
            if (value == null)
                return destinationElementType != null ? EnumerableMapper.Empty(destinationType, destinationElementType) : Default(destinationType);

            var text = value as string;
            var underlying = Nullable.GetUnderlyingType(destinationType);
            if (underlying != null)
                return text != null && string.IsNullOrWhiteSpace(text) ? null : MapValue(value, runtimeType, underlying, null);

            if (destinationElementType != null && value is IEnumerable && !(value is string))
                return EnumerableMapper.Map(this, (IEnumerable)value, runtimeType, destinationType, destinationElementType);

            if (destinationType.IsAssignableFrom(runtimeType))
                return value;

            if (destinationType.IsEnum)
            {
                if (text != null)
                    return string.IsNullOrWhiteSpace(text) ? Default(destinationType) : Enum.Parse(destinationType, text.Trim(), true);
                if (runtimeType.IsEnum)
                {
                    var name = Enum.GetName(runtimeType, value);
                    if (name != null && Enum.GetNames(destinationType).Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                        return Enum.Parse(destinationType, name, true);
                    return Enum.ToObject(destinationType, Convert.ChangeType(value, Enum.GetUnderlyingType(runtimeType), CultureInfo.InvariantCulture));
                }
                return Enum.ToObject(destinationType, value);
            }

            if (destinationType == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);

            if (text != null && string.IsNullOrWhiteSpace(text) && destinationType.IsValueType)
                return Default(destinationType);

            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(destinationType))
                return Convert.ChangeType(value, destinationType, CultureInfo.InvariantCulture);

            if (IsPlainClass(destinationType) && !runtimeType.IsValueType)
                return MapWithTypeMap(_configuration.GetImplicitTypeMap(runtimeType, destinationType), value, existing);

            throw new InvalidOperationException(string.Format("No map from {0} to {1}.", runtimeType.FullName, destinationType.FullName));
        }

        private object MapWithTypeMap(TypeMap typeMap, object source, object destination)
        {
            if (source == null)
            {
                // Converters from string or a nullable type are written to take null.
                if (typeMap.Converter != null
                    && (typeMap.SourceType == typeof(string) || Nullable.GetUnderlyingType(typeMap.SourceType) != null))
                    return typeMap.Converter(null, this);
                return Default(typeMap.DestinationType);
            }
            if (typeMap.Converter != null)
                return typeMap.Converter(source, this);

            if (destination == null)
            {
                destination = typeMap.Constructor != null
                    ? typeMap.Constructor(source)
                    : Activator.CreateInstance(typeMap.DestinationType, true);
            }

            foreach (var member in TypeMembers.DestinationMembers(typeMap.DestinationType))
                MapMember(typeMap.FindMember(member.Name), new[] { member }, source, destination);

            foreach (var member in typeMap.Members.Where(m => m.Path.Length > 1))
                MapMember(member, member.Path, source, destination);

            foreach (var afterMap in typeMap.AfterMaps)
                afterMap(source, destination);

            return destination;
        }

        /// <summary>
        /// A member with neither configuration nor a matching source member is left as it is.
        /// </summary>
        private void MapMember(MemberConfig config, MemberInfo[] path, object source, object destination)
        {
            if (config != null && config.Ignored)
                return;
            if (config != null && config.PreCondition != null && !config.PreCondition(source))
                return;

            object value;
            Type valueType;
            if (config != null && config.ValueSource != null)
            {
                value = config.ValueSource(source, this);
                valueType = config.ValueType;
            }
            else
            {
                var sourcePath = SourceMembers.Find(source.GetType(), path[path.Length - 1].Name);
                if (sourcePath == null && (config == null || !config.HasNullSubstitute))
                    return;
                value = sourcePath != null ? SourceMembers.GetValue(sourcePath, source) : null;
                valueType = sourcePath != null ? TypeMembers.MemberType(sourcePath[sourcePath.Length - 1]) : typeof(object);
            }

            if (value == null && config != null && config.HasNullSubstitute)
            {
                value = config.NullSubstitute;
                valueType = value != null ? value.GetType() : typeof(object);
            }

            // d => d.A.B: walk to A, building it when it is null.
            var target = destination;
            for (var i = 0; i < path.Length - 1; i++)
            {
                var next = TypeMembers.GetValue(path[i], target);
                if (next == null)
                {
                    next = Activator.CreateInstance(TypeMembers.MemberType(path[i]), true);
                    TypeMembers.SetValue(path[i], target, next);
                }
                target = next;
            }

            var leaf = path[path.Length - 1];
            var leafType = TypeMembers.MemberType(leaf);
            var existing = IsPlainClass(leafType) && CanRead(leaf) ? TypeMembers.GetValue(leaf, target) : null;
            TypeMembers.SetValue(leaf, target, MapValue(value, valueType, leafType, existing));
        }

        private static bool CanRead(MemberInfo member)
        {
            var property = member as PropertyInfo;
            return property == null || property.GetGetMethod() != null;
        }

        /// <summary>
        /// A class other than string, object, a delegate or a collection.
        /// </summary>
        private static bool IsPlainClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && type != typeof(object)
                   && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type);
        }

        private static object Default(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
