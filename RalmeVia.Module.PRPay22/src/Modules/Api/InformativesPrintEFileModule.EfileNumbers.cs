/*
 * Turns a possibly "Amended"-suffixed informative type and an optional FilterByAmended query flag
 * into an e-file confirmation numbers query sent through Bus.
 */
using Nancy;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using simplyCQRS;
using System;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public partial class InformativesPrintEFileModule : NancyModule
    {
        public InformativesEFileConfirmationNumbersQuery.Result GetAllEfileNumbers(string companyId, string rawInformativeType)
        {
            // A missing or unparsable FilterByAmended value leaves filterByAmended false.
            bool.TryParse((string)Request.Query.FilterByAmended, out bool filterByAmended);

            var amended = false;
            // For example, "W2Amended" with FilterByAmended=true gives amended true; without the
            // flag it stays false.
            if (filterByAmended)
                amended = rawInformativeType.Contains("Amended");

            // Removing "Amended" first makes "W2Amended" and "W2" look up the same type.
            var informativeType = QueryHelper.GetInformativeType(rawInformativeType.Replace("Amended", string.Empty));
            
            return Bus.Query<InformativesEFileConfirmationNumbersQuery.Result>(new InformativesEFileConfirmationNumbersQuery
            {
                CompanyId = companyId,
                Amended = amended,
                InformativeType = informativeType,
                FilterByAmended = filterByAmended,
            });
        }
    }
}
