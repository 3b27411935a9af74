// Stand-in for AutoMapper (no served version compiles the code, which mixes its 2.x to 5.x APIs): the configuration objects, profiles and the configuration check.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using AutoMapper.Configuration;
using AutoMapper.Configuration.Conventions;

namespace AutoMapper
{
    /// <summary>
    /// Which members AssertConfigurationIsValid checks for a map: every destination member, or none.
    /// </summary>
    public enum MemberList
    {
        Destination,
        None
    }

    public interface IProfileExpression
    {
        IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>();

        IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>(MemberList memberList);
    }

    /// <summary>
    /// The configuration as the 4.x API names it; the 5.x IMapperConfigurationExpression derives from it,
    /// so the object Mapper.Initialize hands out serves both kinds of helper methods.
    /// </summary>
    public interface IConfiguration : IProfileExpression
    {
    }

    public interface IMapperConfigurationExpression : IConfiguration
    {
        /// <summary>
        /// Maps created on the returned profile belong to this configuration.
        /// </summary>
        IProfileExpression CreateProfile(string profileName);
    }

    /// <summary>
    /// A set of maps. The static Mapper keeps one; the constructor runs the given configuration on a
    /// new one.
    /// </summary>
    public class MapperConfiguration : IMapperConfigurationExpression
    {
        internal readonly TypeMapStore Maps = new TypeMapStore();

        private static readonly ConcurrentDictionary<Type, Type[]> Interfaces = new ConcurrentDictionary<Type, Type[]>();

        // Maps between types the code maps without any CreateMap: built by convention on first use.
        private readonly ConcurrentDictionary<Tuple<Type, Type>, TypeMap> _implicitMaps =
            new ConcurrentDictionary<Tuple<Type, Type>, TypeMap>();

        internal MapperConfiguration()
        {
        }

        public MapperConfiguration(Action<IMapperConfigurationExpression> configure)
        {
            configure(this);
        }

        IMappingExpression<TSource, TDestination> IProfileExpression.CreateMap<TSource, TDestination>()
        {
            return Maps.CreateMap<TSource, TDestination>(MemberList.Destination);
        }

        IMappingExpression<TSource, TDestination> IProfileExpression.CreateMap<TSource, TDestination>(MemberList memberList)
        {
            return Maps.CreateMap<TSource, TDestination>(memberList);
        }

        IProfileExpression IMapperConfigurationExpression.CreateProfile(string profileName)
        {
            return new ProfileExpression(Maps);
        }

        internal void AddProfile(Profile profile)
        {
            profile.ConfigureMaps();
            Maps.AddRange(profile.Maps);
        }

        /// <summary>
        /// Finds the configured map for a value: first by its runtime type, then by the declared type,
        /// then by the runtime type's base classes and interfaces.
        /// </summary>
        internal TypeMap FindTypeMap(Type runtimeType, Type declaredType, Type destinationType)
        {
            TypeMap typeMap;
            if (runtimeType != null && (typeMap = Maps.Find(runtimeType, destinationType)) != null)
                return typeMap;
            if (declaredType != null && (typeMap = Maps.Find(declaredType, destinationType)) != null)
                return typeMap;
            if (runtimeType == null)
                return null;
            for (var type = runtimeType.BaseType; type != null; type = type.BaseType)
            {
                if ((typeMap = Maps.Find(type, destinationType)) != null)
                    return typeMap;
            }
            foreach (var type in Interfaces.GetOrAdd(runtimeType, t => t.GetInterfaces()))
            {
                if ((typeMap = Maps.Find(type, destinationType)) != null)
                    return typeMap;
            }
            return null;
        }

        internal TypeMap GetImplicitTypeMap(Type sourceType, Type destinationType)
        {
            return _implicitMaps.GetOrAdd(Tuple.Create(sourceType, destinationType),
                key => new TypeMap(key.Item1, key.Item2, MemberList.None));
        }

        /// <summary>
        /// Throws when a map checked on its destination members has a writable member with no
        /// configuration and no source member of a matching name (same name, GetX() or flattened).
        /// </summary>
        internal void AssertConfigurationIsValid()
        {
            var errors = new List<string>();
            foreach (var typeMap in Maps.All)
            {
                if (typeMap.MemberList == MemberList.None || typeMap.HasConverter)
                    continue;
                var unmapped = TypeMembers.DestinationMembers(typeMap.DestinationType)
                    .Where(m => typeMap.FindMember(m.Name) == null
                                && SourceMembers.Find(typeMap.SourceType, m.Name) == null)
                    .Select(m => m.Name)
                    .ToList();
                if (unmapped.Count > 0)
                {
                    errors.Add(string.Format("{0} -> {1}: {2}", typeMap.SourceType.FullName,
                        typeMap.DestinationType.FullName, string.Join(", ", unmapped)));
                }
            }
            if (errors.Count > 0)
            {
                throw new InvalidOperationException("Unmapped members were found:" + Environment.NewLine +
                                                    string.Join(Environment.NewLine, errors));
            }
        }
    }

    /// <summary>
    /// A named group of maps. Subclasses create maps in their constructor or in Configure; adding the
    /// profile to a configuration runs Configure and adds its maps there.
    /// </summary>
    public abstract class Profile : IProfileExpression
    {
        internal readonly TypeMapStore Maps = new TypeMapStore();

        public virtual string ProfileName
        {
            get { return GetType().FullName; }
        }

        protected virtual void Configure()
        {
        }

        internal void ConfigureMaps()
        {
            Configure();
        }

        public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            return Maps.CreateMap<TSource, TDestination>(MemberList.Destination);
        }

        public IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>(MemberList memberList)
        {
            return Maps.CreateMap<TSource, TDestination>(memberList);
        }
    }
}
