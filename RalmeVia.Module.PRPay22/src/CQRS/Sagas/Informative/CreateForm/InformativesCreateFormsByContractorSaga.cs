/*
 * Saga message identifying the company, contractor and informative for which forms are created,
 * together with an amendment reason, the informative type and two boolean options.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateForm
{
    public class InformativesCreateFormsByContractorSaga : ISaga
    {
        public string CompanyId { get; set; }
        public string ContractorId { get; set; }
        public string InformativeId { get; set; }
        public string AmendmentReason { get; set; }
        public bool CreateI480SPLessThan500 { get; set; }
        public bool AllowMoreThan1500InA { get; set; }

        public InformativeType InformativeType { get; set; }
    }
}
