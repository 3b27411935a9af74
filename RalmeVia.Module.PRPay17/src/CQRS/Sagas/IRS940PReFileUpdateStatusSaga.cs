/*
 * Applies an e-file status change to a stored IRS940. It loads the record by Id, overwrites the
 * status and rejected reason, copies the optional fields only when they carry a value, and saves
 * the record back with IRS940SaveCommand.
 */
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS.Saga;
using System;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS940PReFileUpdateStatusSaga : ISaga
    {
        public string Id { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public BrataLorServer.Models.V1.Enums.EfileStatusType EFileStatus { get; set; }
        public string EFileRejectedReason { get; set; }
        public string EFileId { get; set; }
        public string ConfirmationNumber { get; set; }
        public string XML { get; set; }
    }

    public class IRS940PReFileUpdateStatusSagaHandler : SagaHandler<IRS940PReFileUpdateStatusSaga>
    {
        public override void Handle(IRS940PReFileUpdateStatusSaga saga)
        {
            var irs940 = Bus.Query(new IRS940Query
            {
                IRS940Id = saga.Id
            });

            irs940.EFileStatus = saga.EFileStatus;
            // Status and rejected reason are always overwritten, so passing an empty reason clears
            // a previous rejection.
            irs940.EFileRejectedReason = saga.EFileRejectedReason;

            // Empty XML, an empty EFileId or a missing SubmittedDate leave the stored values
            // untouched, so a later status-only update keeps the submission details.
            if (!string.IsNullOrEmpty(saga.XML))
            {
                irs940.XML = saga.XML;
            }
            if (!string.IsNullOrEmpty(saga.EFileId))
            {
                irs940.EFileId = saga.EFileId;
            }
            if (saga.SubmittedDate.HasValue)
            {
                irs940.SubmittedDate = saga.SubmittedDate.Value;
            }
            // A confirmation number is stored only for an Accepted status and only when it is
            // non-empty; for other statuses it is ignored.
            if (saga.EFileStatus == BrataLorServer.Models.V1.Enums.EfileStatusType.Accepted)
            {
                if (!string.IsNullOrEmpty(saga.ConfirmationNumber))
                {
                    irs940.ConfirmationNumber = saga.ConfirmationNumber;
                }
            }

            Bus.Send(new IRS940SaveCommand
            {
                IRS940 = irs940
            });
        }
    }
}
