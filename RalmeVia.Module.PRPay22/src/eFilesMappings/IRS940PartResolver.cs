/*
 * Fills a member of type T from a whole IRS940eFileModel by running AutoMapper's static map to T,
 * so a map from that model to T must already be configured.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS940;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.eFilesMappings
{
    public class IRS940PartResolver<T> : ValueResolver<IRS940eFileModel, T>
    {
        protected override T ResolveCore(IRS940eFileModel source)
        {
            return Mapper.Map<T>(source);
        }
    }
}
