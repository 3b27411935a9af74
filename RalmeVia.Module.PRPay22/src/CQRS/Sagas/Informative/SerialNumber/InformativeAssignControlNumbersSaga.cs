/*
 * Carries a company id, an informative type and an amended flag as a saga request. It is paired
 * with a result whose single count is named LeftUnassigned.
 */
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    public class InformativeAssignControlNumbersSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }

    public class InformativeAssignControlNumbersSagaResult
    {
        public long LeftUnassigned { get; set; }
    }
}
