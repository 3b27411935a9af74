/*
 * Applies an e-file status change to a stored IRS941 record. It loads the record by the saga's Id,
 * overwrites the status and rejection reason, and copies the XML, e-file id, submitted date and
 * confirmation number only when the saga supplies them. The record is then saved through
 * IRS941SaveCommand. The 941-PR submission handlers execute this saga after a successful send to
 * mark the return Submitted.
 */
namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    using System;

    using RalmeVia.Module.PRPay15.CQRS.Commands;
    using RalmeVia.Module.PRPay15.CQRS.Queries;
    using RalmeVia.Module.PRPay15.Data.Enums;

    using BrataLorServer.Models.V1.Enums;

    using simplyCQRS;
    using simplyCQRS.Saga;

    public class IRS941PReFileUpdateStatusSaga : ISaga
    {
        public string Id { get; set; }

        public DateTime? SubmittedDate { get; set; }

        public EfileStatusType EFileStatus { get; set; }

        public string EFileRejectedReason { get; set; }

        public string EFileId { get; set; }

        public string ConfirmationNumber { get; set; }

        public string XML { get; set; }
    }

    public class IRS941PReFileUpdateStatusSagaHandler : SagaHandler<IRS941PReFileUpdateStatusSaga>
    {
        public override void Handle(IRS941PReFileUpdateStatusSaga saga)
        {
            var _941 = Bus.Query<Data.Entities.IRS941>(new CQRS.Queries.IRS941Query() { IRS941Id = saga.Id });

            // Status and rejection reason are always overwritten, so an empty reason clears any
            // earlier one.
            _941.EFileStatus = saga.EFileStatus;
            _941.EFileRejectedReason = saga.EFileRejectedReason;

            if (!string.IsNullOrEmpty(saga.XML))
            {
                _941.XML = saga.XML;
            }

            if (!string.IsNullOrEmpty(saga.EFileId))
            {
                _941.EFileId = saga.EFileId;
            }

            if (saga.SubmittedDate.HasValue)
            {
                _941.SubmittedDate = saga.SubmittedDate.Value;
            }

            // A confirmation number is kept only with an Accepted status; one sent with any other
            // status is ignored.
            if (saga.EFileStatus == EfileStatusType.Accepted && !string.IsNullOrEmpty(saga.ConfirmationNumber))
            {
                _941.ConfirmationNumber = saga.ConfirmationNumber;
            }

            Bus.Send(new IRS941SaveCommand { IRS941 = _941 });
        }
    }
}
