// Stand-in for AutoMapper (no served version compiles the code, which mixes its 2.x to 5.x APIs): the static Mapper the code configures and maps through.
using System;
using AutoMapper.Impl;

namespace AutoMapper
{
    /// <summary>
    /// One process-wide configuration. Initialize replaces it with a new one; CreateMap and AddProfile
    /// add to the current one.
    /// </summary>
    public static class Mapper
    {
        private static volatile MapperConfiguration _configuration = new MapperConfiguration();

        public static void Initialize(Action<IMapperConfigurationExpression> action)
        {
            _configuration = new MapperConfiguration(action);
        }

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            return _configuration.Maps.CreateMap<TSource, TDestination>(MemberList.Destination);
        }

        public static void AddProfile<TProfile>() where TProfile : Profile, new()
        {
            _configuration.AddProfile(new TProfile());
        }

        public static void AssertConfigurationIsValid()
        {
            _configuration.AssertConfigurationIsValid();
        }

        /// <summary>
        /// The map is chosen by the source's runtime type.
        /// </summary>
        public static TDestination Map<TDestination>(object source)
        {
            return Map<TDestination>(source, null);
        }

        public static TDestination Map<TDestination>(object source, Action<IMappingOperationOptions> opts)
        {
            return (TDestination)Context(opts).Map(source, typeof(object), typeof(TDestination), null);
        }

        public static TDestination Map<TSource, TDestination>(TSource source)
        {
            return Map<TSource, TDestination>(source, (Action<IMappingOperationOptions>)null);
        }

        public static TDestination Map<TSource, TDestination>(TSource source, Action<IMappingOperationOptions> opts)
        {
            return (TDestination)Context(opts).Map(source, typeof(TSource), typeof(TDestination), null);
        }

        /// <summary>
        /// Maps onto the existing destination: members the map does not reach keep their values.
        /// </summary>
        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return Map(source, destination, null);
        }

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination,
            Action<IMappingOperationOptions> opts)
        {
            return (TDestination)Context(opts).Map(source, typeof(TSource), typeof(TDestination), destination);
        }

        private static MappingContext Context(Action<IMappingOperationOptions> opts)
        {
            var context = new MappingContext(_configuration);
            if (opts != null)
                opts(context);
            return context;
        }
    }
}
