// Stand-in for AutoMapper (no served version compiles the code, which mixes its 2.x to 5.x APIs): what a map holds, and the fluent expressions that fill it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper.Configuration.Conventions;
using AutoMapper.Impl;

namespace AutoMapper.Configuration
{
    /// <summary>
    /// One map from a source type to a destination type.
    /// </summary>
    internal class TypeMap
    {
        private readonly List<MemberConfig> _members = new List<MemberConfig>();
        private readonly Dictionary<string, MemberConfig> _membersByKey =
            new Dictionary<string, MemberConfig>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Action<object, object>> _afterMaps = new List<Action<object, object>>();

        public TypeMap(Type sourceType, Type destinationType, MemberList memberList)
        {
            SourceType = sourceType;
            DestinationType = destinationType;
            MemberList = memberList;
        }

        public Type SourceType { get; private set; }
        public Type DestinationType { get; private set; }
        public MemberList MemberList { get; private set; }

        /// <summary>ConvertUsing: replaces the whole mapping.</summary>
        public Func<object, MappingContext, object> Converter { get; set; }

        /// <summary>ConstructUsing: builds the destination.</summary>
        public Func<object, object> Constructor { get; set; }

        public bool HasConverter
        {
            get { return Converter != null; }
        }

        public IEnumerable<MemberConfig> Members
        {
            get { return _members; }
        }

        public IEnumerable<Action<object, object>> AfterMaps
        {
            get { return _afterMaps; }
        }

        public void AddAfterMap(Action<object, object> afterMap)
        {
            _afterMaps.Add(afterMap);
        }

        /// <summary>
        /// The configuration of a top-level destination member (a key without a dot), or null.
        /// </summary>
        public MemberConfig FindMember(string name)
        {
            MemberConfig member;
            return _membersByKey.TryGetValue(name, out member) ? member : null;
        }

        /// <summary>
        /// Repeated ForMember calls on one member add to the same configuration.
        /// </summary>
        public MemberConfig GetMember(MemberInfo[] path)
        {
            var key = string.Join(".", path.Select(m => m.Name));
            MemberConfig member;
            if (!_membersByKey.TryGetValue(key, out member))
            {
                member = new MemberConfig(path);
                _members.Add(member);
                _membersByKey.Add(key, member);
            }
            return member;
        }
    }

    /// <summary>
    /// What ForMember said about one destination member.
    /// </summary>
    internal class MemberConfig
    {
        public MemberConfig(MemberInfo[] path)
        {
            Path = path;
        }

        public MemberInfo[] Path { get; private set; }
        public bool Ignored { get; set; }

        /// <summary>MapFrom, ResolveUsing or UseValue: the value for a source.</summary>
        public Func<object, MappingContext, object> ValueSource { get; private set; }

        /// <summary>The declared type of what ValueSource returns.</summary>
        public Type ValueType { get; private set; }

        /// <summary>FromMember: what a resolver is given instead of the source.</summary>
        public Func<object, object> ResolverInput { get; set; }

        public bool HasNullSubstitute { get; set; }
        public object NullSubstitute { get; set; }
        public Func<object, bool> PreCondition { get; set; }

        public void SetValueSource(Func<object, MappingContext, object> valueSource, Type valueType)
        {
            ValueSource = valueSource;
            ValueType = valueType;
            ResolverInput = null;
            Ignored = false;
        }
    }

    /// <summary>
    /// The maps of a configuration or profile, one per pair of types: CreateMap on a pair that has a
    /// map already returns that map, so both calls configure it.
    /// </summary>
    internal class TypeMapStore
    {
        private readonly ConcurrentDictionary<Tuple<Type, Type>, TypeMap> _maps =
            new ConcurrentDictionary<Tuple<Type, Type>, TypeMap>();

        public IEnumerable<TypeMap> All
        {
            get { return _maps.Values; }
        }

        public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>(MemberList memberList)
        {
            var typeMap = _maps.GetOrAdd(Tuple.Create(typeof(TSource), typeof(TDestination)),
                key => new TypeMap(key.Item1, key.Item2, memberList));
            return new MappingExpression<TSource, TDestination>(typeMap, this);
        }

        public TypeMap Find(Type sourceType, Type destinationType)
        {
            TypeMap typeMap;
            _maps.TryGetValue(Tuple.Create(sourceType, destinationType), out typeMap);
            return typeMap;
        }

        public void AddRange(TypeMapStore other)
        {
            foreach (var typeMap in other.All)
                _maps[Tuple.Create(typeMap.SourceType, typeMap.DestinationType)] = typeMap;
        }
    }

    internal class ProfileExpression : IProfileExpression
    {
        private readonly TypeMapStore _maps;

        public ProfileExpression(TypeMapStore maps)
        {
            _maps = maps;
        }

        public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            return _maps.CreateMap<TSource, TDestination>(MemberList.Destination);
        }

        public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>(MemberList memberList)
        {
            return _maps.CreateMap<TSource, TDestination>(memberList);
        }
    }

    internal class MappingExpression<TSource, TDestination> : IMappingExpression<TSource, TDestination>
    {
        private readonly TypeMap _typeMap;
        private readonly TypeMapStore _store;

        public MappingExpression(TypeMap typeMap, TypeMapStore store)
        {
            _typeMap = typeMap;
            _store = store;
        }

        public IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember,
            Action<IMemberConfigurationExpression<TSource>> memberOptions)
        {
            // This stub accepts a nested path such as d => d.A.B, and the mapping later walks
            // through A to set B, building A when it is null. AutoMapper's ForMember throws on any
            // expression that does not resolve to a top-level member of the destination.
            var path = MemberPath(destinationMember);
            memberOptions(new MemberConfigurationExpression<TSource>(_typeMap.GetMember(path)));
            return this;
        }

        public IMappingExpression<TSource, TDestination> ForMember(string name,
            Action<IMemberConfigurationExpression<TSource>> memberOptions)
        {
            var member = TypeMembers.DestinationMembers(typeof(TDestination))
                             .FirstOrDefault(m => m.Name == name)
                         ?? TypeMembers.DestinationMembers(typeof(TDestination))
                             .FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
            if (member == null)
                throw new ArgumentException(string.Format("{0} has no writable member {1}.", typeof(TDestination).FullName, name));
            memberOptions(new MemberConfigurationExpression<TSource>(_typeMap.GetMember(new[] { member })));
            return this;
        }

        public IMappingExpression<TDestination, TSource> ReverseMap()
        {
            return _store.CreateMap<TDestination, TSource>(MemberList.None);
        }

        public IMappingExpression<TSource, TDestination> AfterMap(Action<TSource, TDestination> afterFunction)
        {
            _typeMap.AddAfterMap((source, destination) => afterFunction((TSource)source, (TDestination)destination));
            return this;
        }

        public void ConvertUsing(Func<TSource, TDestination> mappingFunction)
        {
            _typeMap.Converter = (source, context) => mappingFunction((TSource)source);
        }

        public void ConvertUsing(TypeConverter<TSource, TDestination> converter)
        {
            _typeMap.Converter = (source, context) => ((ITypeConverter)converter).Convert(source);
        }

        public void ConvertUsing<TTypeConverter>() where TTypeConverter : TypeConverter<TSource, TDestination>
        {
            _typeMap.Converter = (source, context) =>
                ((ITypeConverter)context.CreateService(typeof(TTypeConverter))).Convert(source);
        }

        public IMappingExpression<TSource, TDestination> ConstructUsing(Func<TSource, TDestination> ctor)
        {
            _typeMap.Constructor = source => ctor((TSource)source);
            return this;
        }

        /// <summary>
        /// d => d.A or d => d.A.B (a conversion to object around it is dropped).
        /// </summary>
        private static MemberInfo[] MemberPath(LambdaExpression lambda)
        {
            var body = lambda.Body;
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                body = ((UnaryExpression)body).Operand;
            var path = new List<MemberInfo>();
            var memberExpression = body as MemberExpression;
            while (memberExpression != null)
            {
                path.Insert(0, memberExpression.Member);
                body = memberExpression.Expression;
                memberExpression = body as MemberExpression;
            }
            if (path.Count == 0 || !(body is ParameterExpression))
                throw new ArgumentException("ForMember needs a member of the destination, not " + lambda);
            return path.ToArray();
        }
    }

    internal class MemberConfigurationExpression<TSource> : IMemberConfigurationExpression<TSource>
    {
        private readonly MemberConfig _member;

        public MemberConfigurationExpression(MemberConfig member)
        {
            _member = member;
        }

        public void MapFrom<TMember>(Func<TSource, TMember> sourceMember)
        {
            _member.SetValueSource((source, context) =>
            {
                try
                {
                    return sourceMember((TSource)source);
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            }, typeof(TMember));
        }

        public void Ignore()
        {
            _member.Ignored = true;
        }

        public void UseValue(object value)
        {
            _member.SetValueSource((source, context) => value, typeof(object));
        }

        public void UseValue<TValue>(TValue value)
        {
            _member.SetValueSource((source, context) => value, typeof(TValue));
        }

        public void NullSubstitute(object nullSubstitute)
        {
            _member.HasNullSubstitute = true;
            _member.NullSubstitute = nullSubstitute;
        }

        public void PreCondition(Func<TSource, bool> condition)
        {
            _member.PreCondition = source => condition((TSource)source);
        }

        public void ResolveUsing(Func<TSource, object> resolver)
        {
            _member.SetValueSource((source, context) => resolver((TSource)source), typeof(object));
        }

        public void ResolveUsing<TResolverSource, TResult>(Func<TResolverSource, TResult> resolver)
        {
            _member.SetValueSource((source, context) => resolver((TResolverSource)source), typeof(TResult));
        }

        public IResolverConfigurationExpression<TSource, TValueResolver> ResolveUsing<TValueResolver>()
        {
            var member = _member;
            member.SetValueSource((source, context) =>
            {
                var input = member.ResolverInput != null ? member.ResolverInput(source) : source;
                return ((IValueResolver)context.CreateService(typeof(TValueResolver))).Resolve(input);
            }, ResolvedType(typeof(TValueResolver)));
            return new ResolverConfigurationExpression<TSource, TValueResolver>(member);
        }

        /// <summary>
        /// TDestination of the ValueResolver the type derives from.
        /// </summary>
        private static Type ResolvedType(Type resolverType)
        {
            for (var type = resolverType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ValueResolver<,>))
                    return type.GetGenericArguments()[1];
            }
            return typeof(object);
        }
    }

    internal class ResolverConfigurationExpression<TSource, TValueResolver> : IResolverConfigurationExpression<TSource, TValueResolver>
    {
        private readonly MemberConfig _member;

        public ResolverConfigurationExpression(MemberConfig member)
        {
            _member = member;
        }

        public void FromMember(Func<TSource, object> sourceMember)
        {
            _member.ResolverInput = source => sourceMember((TSource)source);
        }
    }
}
