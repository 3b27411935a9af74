/*
 * Fills a member by mapping the whole IRS941eFileModel to T, so a map from that model to T must
 * already be registered.
 */
using AutoMapper;
 using RalmeVia.Module.PRPay22.eFiles;
 using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
 using RalmeVia.Utils.Extensions;
 
 namespace RalmeVia.Module.PRPay22.eFilesMappings
 {
     public class PartResolver<T> : ValueResolver<IRS941eFileModel, T>
     {
         protected override T ResolveCore(IRS941eFileModel source)
         {
             return Mapper.Map<T>(source);
         }
     }
 }
