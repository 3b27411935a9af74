/*
 * Stores one W2 for a company, with its figures in W2Data; AmendedBy, SerialNumber and
 * EFileConfirmationNumber are plain values.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class W2 : RavenEntity
    {
        public string CompanyId { get; set; }
        public W2Data Data { get; set; }
        public string AmendedBy { get; set; }
        public long SerialNumber { get; set; }
        public string EFileConfirmationNumber { get; set; }
    }
}
