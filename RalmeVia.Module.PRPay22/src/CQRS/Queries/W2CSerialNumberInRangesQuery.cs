/*
 * Checks whether a W2C serial number falls inside any of a company's configured W2C serial number
 * ranges; a serial of zero always passes.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CSerialNumberInRangesQuery : IQuery
    {
        public string CompanyId { get; set; }

        public long SerialNumber { get; set; }
    }

    public class W2CSerialNumberInRangesQueryHandler : QueryHandler<W2CSerialNumberInRangesQuery, bool>
    {
        private readonly IDocumentSession _session;

        public W2CSerialNumberInRangesQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override bool Handle(W2CSerialNumberInRangesQuery query)
        {
            // A zero serial is accepted without loading the company.
            if (query.SerialNumber == 0) return true;

            string companyId = _session.GetStringId<Company>(query.CompanyId);

            var company = _session.Load<Company>(companyId);

            // Range bounds are inclusive: for a range of 100 to 199, serial 199 passes and 200
            // fails. A company with no range list gets false.
            return company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers != null && company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers.Any(range => range.Start <= query.SerialNumber && range.End >= query.SerialNumber);
        }
    }
}
