/*
 * Applies an e-file status change to a stored 94x PIN registration and saves it directly through
 * the RavenDB session. The handler returns without changes when no registration matches the id.
 * Otherwise it sets the fields the same way as the 941 status update: status and rejection reason
 * always, XML, eFile id and date only when supplied.
 */
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Reports;
namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS94xPinRegistrationEfileUpdateStatusSagaHandler : SagaHandler<IRS94xPinRegistrationEfileUpdateStatusSaga>
    {
        private readonly IDocumentSession _session;

        public IRS94xPinRegistrationEfileUpdateStatusSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS94xPinRegistrationEfileUpdateStatusSaga saga)
        {
            var pin = Bus.Query(new IRS94xPinRegistrationQuery { Id = saga.Id });
            // An unknown id is silently ignored, so callers get no sign that nothing was updated.
            if (pin == null)
                return;

            pin.EFileStatus = saga.EFileStatus;
            pin.EFileRejectedReason = saga.EFileRejectedReason;
            if (!string.IsNullOrEmpty(saga.XML))
                pin.XML = saga.XML;
            if (!string.IsNullOrEmpty(saga.EFileId))
                pin.EFileId = saga.EFileId;
            if (saga.SubmittedDate.HasValue)
                pin.SubmittedDate = saga.SubmittedDate.Value;
            if (saga.EFileStatus == EfileStatusType.Accepted && !string.IsNullOrEmpty(saga.ConfirmationNumber))
                pin.ConfirmationNumber = saga.ConfirmationNumber;
            // A registration without an id is handed to the session first so SaveChanges persists
            // it as a new document.
            if (string.IsNullOrEmpty(pin.Id))
                _session.Store(pin);
            _session.SaveChanges();
        }
    }
}
