/*
 * Loads a stored informative return through the query bus, keyed by the posted object's Id, the
 * company and the form type, and maps it onto the caller's chosen return type.
 */
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public partial class InformativesBaseModule : NancyModule
    {
        /// <summary>
        /// postedInformative is dynamic, so a missing Id property only fails at run time.
        /// </summary>
        private T GetOriginalI480<T>(dynamic postedInformative, string companyId, InformativeType informativeType) where T : InformativeReturnBase
        {
            var i480Result = Bus.Query<InformativeModel>(new InformativeByIdQuery
            {
                Id = postedInformative.Id,
                CompanyId = companyId,
                Form = informativeType
            });

            // Only the Informative part of the query result is mapped to T.
            return this.Map<T>(i480Result.Informative);
        }
    }
}
