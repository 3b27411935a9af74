/*
 * Carries a company id, an e-file confirmation number, and a flag that asks for all forms that
 * have a confirmation number.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CSummaryByEFileConfirmationNumberQuery : IQuery
    {
        public string CompanyId { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public bool GetAllWithConfirmationNumber { get; set; }
    }
}
