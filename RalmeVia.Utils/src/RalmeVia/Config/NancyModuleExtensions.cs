/*
 * Lets Nancy modules run AutoMapper mappings whose services are built by the TinyIoC container
 * stored in the request context under the "container" key. GetContainer looks that container up,
 * and each Map overload hands its Resolve method to AutoMapper as the service constructor.
 */
using AutoMapper;
using Nancy;
using Nancy.TinyIoc;
using System.Web;

namespace RalmeVia.Config
{
    public static class NancyModuleExtensions
    {
        public static TinyIoCContainer GetContainer(this NancyModule module)
        {
            // Returns null when there is no request context or no "container" item.
            if (module.Context == null || !module.Context.Items.ContainsKey("container")) return null;
            return (TinyIoCContainer)module.Context.Items["container"];
        }

        public static K Map<T, K>(this NancyModule module, T obj)
        {
            return Mapper.Map<T, K>(obj, options => options.ConstructServicesUsing(module.GetContainer().Resolve));
        }

        public static K Map<T, K>(this NancyModule module, T obj, K dest)
        {
            return Mapper.Map<T, K>(obj, dest, options => options.ConstructServicesUsing(module.GetContainer().Resolve));
        }

        public static K Map<K>(this NancyModule module, object obj)
        {
            return Mapper.Map<K>(obj, options => options.ConstructServicesUsing(module.GetContainer().Resolve));
        }
    }
}
