/*
 * Carries a company id, a list of informative ids and an InformativeType as a saga message, with
 * no logic of its own.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative
{
    using System.Collections.Generic;

    using RalmeVia.Module.PRPay22.Data.Enums;

    using simplyCQRS.Saga;

    public class InformativesSelectPdfPreviewSaga : ISaga
    {
        public string CompanyId { get; set; }

        public List<string> InformativeIds { get; set; }

        public InformativeType InformativeType { get; set; }
    }
}
