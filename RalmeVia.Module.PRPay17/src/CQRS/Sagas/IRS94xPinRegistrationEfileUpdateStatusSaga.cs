/*
 * Carries one status update for a 94x PIN registration e-file: the record id, submission time,
 * status, rejection reason, e-file id, confirmation number and submitted XML, with the same shape
 * as IRS940PReFileUpdateStatusSaga.
 */
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using simplyCQRS.Saga;
using System;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS94xPinRegistrationEfileUpdateStatusSaga : ISaga
    {
        public string Id { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public BrataLorServer.Models.V1.Enums.EfileStatusType EFileStatus { get; set; }
        public string EFileRejectedReason { get; set; }
        public string EFileId { get; set; }
        public string ConfirmationNumber { get; set; }
        public string XML { get; set; }
    }
}
