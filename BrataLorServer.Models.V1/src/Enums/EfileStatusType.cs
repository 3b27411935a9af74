/*
 * Status values an e-filed form can carry, reported per form through EfileStatus and
 * TaxFormEfileSendResponse.
 */
namespace BrataLorServer.Models.V1.Enums
{
    public enum EfileStatusType
    {
        /// <summary>
        /// None is the first member and so has the value zero, which any unset field of this type
        /// holds.
        /// </summary>
        None,
        Queued,
        InProcess,
        Sent,
        Completed,
        Rejected,
        Accepted,
        AcceptedNotEFiledWithAgency,
        Approved,
        CertifiedSent,
        Draft,
        Efiled,
        NotStarted,
        NotSubmitted,
        Pending,
        PendingAcceptance,
        Pendiente,
        Processing,
        Recibido,
        Submitted
    }
}
