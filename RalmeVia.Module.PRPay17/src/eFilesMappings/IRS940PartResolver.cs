/*
 * Lets an AutoMapper member take its value by mapping the whole IRS940eFileModel to T through the
 * static Mapper.
 */
using RalmeVia.Module.PRPay17.eFiles.IRS940V2019v2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using AutoMapper;

namespace RalmeVia.Module.PRPay17.eFilesMappings
{
    public class IRS940PartResolver<T> : ValueResolver<IRS940eFileModel, T>
    {
        protected override T ResolveCore(IRS940eFileModel source)
        {
            return Mapper.Map<T>(source);
        }
    }
}
