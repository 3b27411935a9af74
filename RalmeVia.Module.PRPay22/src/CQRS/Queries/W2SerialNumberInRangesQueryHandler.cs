/*
 * Tells whether a W2 serial number lies inside any of the company's configured serial-number
 * ranges, with both ends inclusive. A serial number of 0 returns true straight away, without
 * loading the company.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2SerialNumberInRangesQueryHandler : QueryHandler<W2SerialNumberInRangesQuery, bool>
    {
        private readonly IDocumentSession _session;
        public W2SerialNumberInRangesQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override bool Handle(W2SerialNumberInRangesQuery query)
        {
            if (query.SerialNumber == 0)
            {
                return true;
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);
            var company = _session.Load<Company>(companyId);

            // The test !(range.End < n) is the same as End >= n. For the range 100 to 200, the
            // values 100 and 200 give true and 201 gives false. A null range list gives false.
            return company.AnnualInformation.W2CompanyInfo.W2SerialNumbers != null
                   && company.AnnualInformation.W2CompanyInfo.W2SerialNumbers.Any(range => range.Start <= query.SerialNumber
                                                                                           && !(range.End < query.SerialNumber));
        }

    }
}
