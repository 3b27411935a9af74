/*
 * Saga message for creating informative forms. It carries the company, the form type, an amendment
 * reason and the 500/1500 threshold options, and holds data only.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateForm
{
    public class InformativesCreateFormsSaga : ISaga
    {
        public string CompanyId { get; set; }
        public string AmendmentReason { get; set; }
        public bool CreateI480SPLessThan500 { get; set; }
        public bool AllowMoreThan1500InA { get; set; }
        public InformativeType InformativeType { get; set; }
    }
}
