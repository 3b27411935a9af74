/*
 * Message that carries a company id and an optional Year, which is null when no year is given.
 */
using Raven.Abstractions.Data;
using simplyCQRS;
using simplyCQRS.Query;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByCompanyIdQuery : IQuery
    {
        public string CompanyId { get; set; }
        public int? Year { get; set; }
    }
}
