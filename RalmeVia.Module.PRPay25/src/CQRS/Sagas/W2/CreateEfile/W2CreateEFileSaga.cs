/*
 * Plain data object implementing simplyCQRS's ISaga that carries a company identifier, an e-file
 * type and a resubmit number, without behavior.
 */
using RalmeVia.Module.PRPay25.Data.Enums;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay25.CQRS.Sagas.W2.CreateEfile
{
    public class W2CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public W2EFileType EFileType { get; set; }
        public string ResubmitNumber { get; set; }

        /// <summary>
        /// Leaves both strings null and EFileType at the enum's zero value until the setters are
        /// used.
        /// </summary>
        public W2CreateEFileSaga()
        {
        }
    }
}
