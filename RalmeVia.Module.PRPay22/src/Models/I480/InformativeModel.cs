/*
 * Adds an untyped Informative payload and two integer counts, Total and Skipped, to
 * InformativeReturnBase; both counts start at zero.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class InformativeModel : InformativeReturnBase
    {
        public object Informative { get; set; }
        public int Total { get; set; }
        public int Skipped { get; set; }
    }
}
