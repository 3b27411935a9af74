using simplyCQRS.Saga;
using RalmeVia.Module.PRPay20.Data.Enums;

namespace RalmeVia.Module.PRPay20.CQRS.Sagas
{
    /// <summary>
    /// Saga that orchestrates the W2C EFile generation process
    /// </summary>
    public class W2CCreateIrsEFileSaga : ISaga
    {
        // Input parameters
        public string CompanyId { get; set; }
        /// <summary>
        /// Selects the output format of the corrected wage statement file; defaults to the enum's
        /// zero value when unset.
        /// </summary>
        public W2EFileType EFileType { get; set; }
        /// <summary>
        /// Optional reference used only for resubmissions.
        /// </summary>
        public string ResubmitNumber { get; set; }

        public W2CCreateIrsEFileSaga()
        {

        }
    }
}
