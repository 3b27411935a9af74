/*
 * Carries the company id and print options that the 480.6C PDF handler reads.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    public class I480_6CCreatePdfSaga : ISaga
    {
        
        public string CompanyId
        {
            get; set;
        }

        public InformativesPrintModel PrintOptions {
            get; set;
        }
    }
}
