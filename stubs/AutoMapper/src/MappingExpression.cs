// Stand-in for AutoMapper (no served version compiles the code, which mixes its 2.x to 5.x APIs): the fluent map and member options, value resolvers and type converters.
using System;
using System.Linq.Expressions;

namespace AutoMapper
{
    public interface IMappingExpression<TSource, TDestination>
    {
        /// <summary>
        /// Configures a destination member, given as d => d.Member (or d => d.Member.Inner).
        /// </summary>
        IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember,
            Action<IMemberConfigurationExpression<TSource>> memberOptions);

        /// <summary>
        /// Configures the destination member of that name; throws when TDestination has none.
        /// </summary>
        IMappingExpression<TSource, TDestination> ForMember(string name,
            Action<IMemberConfigurationExpression<TSource>> memberOptions);

        /// <summary>
        /// The map in the other direction (created if missing), matched by member names only.
        /// </summary>
        IMappingExpression<TDestination, TSource> ReverseMap();

        IMappingExpression<TSource, TDestination> AfterMap(Action<TSource, TDestination> afterFunction);

        /// <summary>
        /// The whole conversion is the function's; no member is mapped.
        /// </summary>
        void ConvertUsing(Func<TSource, TDestination> mappingFunction);

        void ConvertUsing(TypeConverter<TSource, TDestination> converter);

        /// <summary>
        /// The converter is built per mapping, through ConstructServicesUsing when the call gives one.
        /// </summary>
        void ConvertUsing<TTypeConverter>() where TTypeConverter : TypeConverter<TSource, TDestination>;

        /// <summary>
        /// Builds the destination from the source instead of its parameterless constructor; the members
        /// are mapped onto it afterwards.
        /// </summary>
        IMappingExpression<TSource, TDestination> ConstructUsing(Func<TSource, TDestination> ctor);
    }

    public interface IMemberConfigurationExpression<TSource>
    {
        /// <summary>
        /// The member's value comes from the function. A NullReferenceException thrown inside it (a null
        /// somewhere in s.A.B.C) gives null, so the member gets its default value.
        /// </summary>
        void MapFrom<TMember>(Func<TSource, TMember> sourceMember);

        void Ignore();

        void UseValue(object value);

        void UseValue<TValue>(TValue value);

        /// <summary>
        /// Used when the member's source value is null.
        /// </summary>
        void NullSubstitute(object nullSubstitute);

        /// <summary>
        /// When false for the source, the member is left as it is.
        /// </summary>
        void PreCondition(Func<TSource, bool> condition);

        void ResolveUsing(Func<TSource, object> resolver);

        void ResolveUsing<TResolverSource, TResult>(Func<TResolverSource, TResult> resolver);

        /// <summary>
        /// The member's value comes from a ValueResolver, built per mapping (through
        /// ConstructServicesUsing when the call gives one) and given the source object.
        /// </summary>
        IResolverConfigurationExpression<TSource, TValueResolver> ResolveUsing<TValueResolver>();
    }

    public interface IResolverConfigurationExpression<TSource, TValueResolver>
    {
        /// <summary>
        /// The resolver is given this member of the source instead of the whole source.
        /// </summary>
        void FromMember(Func<TSource, object> sourceMember);
    }

    public interface IMappingOperationOptions
    {
        /// <summary>
        /// Builds the value resolvers and type converters that this mapping needs.
        /// </summary>
        void ConstructServicesUsing(Func<Type, object> constructor);
    }

    internal interface IValueResolver
    {
        object Resolve(object source);
    }

    internal interface ITypeConverter
    {
        object Convert(object source);
    }

    public abstract class ValueResolver<TSource, TDestination> : IValueResolver
    {
        object IValueResolver.Resolve(object source)
        {
            return ResolveCore((TSource)source);
        }

        protected abstract TDestination ResolveCore(TSource source);
    }

    public abstract class TypeConverter<TSource, TDestination> : ITypeConverter
    {
        object ITypeConverter.Convert(object source)
        {
            return ConvertCore((TSource)source);
        }

        protected abstract TDestination ConvertCore(TSource source);
    }
}
