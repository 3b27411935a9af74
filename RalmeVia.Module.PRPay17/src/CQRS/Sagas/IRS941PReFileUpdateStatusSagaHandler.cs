/*
 * Applies an e-file status change to a stored 941 record and saves it through IRS941SaveCommand.
 * Status and rejection reason are always overwritten, so an empty reason clears the stored one.
 * Other fields change only when supplied.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS941PReFileUpdateStatusSagaHandler : SagaHandler<IRS941PReFileUpdateStatusSaga>
    {
        public override void Handle(IRS941PReFileUpdateStatusSaga saga)
        {
            var _941 = Bus.Query(new IRS941Query { IRS941Id = saga.Id });
            _941.EFileStatus = saga.EFileStatus;
            _941.EFileRejectedReason = saga.EFileRejectedReason;

            if (!string.IsNullOrEmpty(saga.XML))
                _941.XML = saga.XML;
            if (!string.IsNullOrEmpty(saga.EFileId))
                _941.EFileId = saga.EFileId;
            if (saga.SubmittedDate.HasValue)
                _941.SubmittedDate = saga.SubmittedDate.Value;
            // A confirmation number is kept only when the status is Accepted; for any other status
            // it is ignored.
            if (saga.EFileStatus == EfileStatusType.Accepted && !string.IsNullOrEmpty(saga.ConfirmationNumber))
                _941.ConfirmationNumber = saga.ConfirmationNumber;

            Bus.Send(new IRS941SaveCommand { IRS941 = _941 });
        }
    }
}
