/*
 * Carries status changes for one 941 record. Its handler leaves the stored values in place when
 * XML or EFileId is empty or SubmittedDate is null.
 */
using simplyCQRS.Saga;
using BrataLorServer.Models.V1.Enums;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS941PReFileUpdateStatusSaga : ISaga
    {
        public string Id { get; set; }

        public System.DateTime? SubmittedDate { get; set; }

        public EfileStatusType EFileStatus { get; set; }

        public string EFileRejectedReason { get; set; }

        public string EFileId { get; set; }

        public string ConfirmationNumber { get; set; }

        public string XML { get; set; }
    }
}
