/*
 * Updates a stored IRS94xPinRegistration with a new e-file status and writes it through a RavenDB
 * session. If the bus query finds nothing for the id, the handler returns without saving anything.
 * Otherwise it follows the same field rules as the 940 status update: status and reason are always
 * set, XML, EFileId and SubmittedDate only when supplied, and ConfirmationNumber only for
 * Accepted. It then calls SaveChanges on the session.
 */
using System;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class IRS94xPinRegistrationEfileUpdateStatusSaga : ISaga
    {
        public string Id { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public EfileStatusType EFileStatus { get; set; }
        public string EFileRejectedReason { get; set; }
        public string EFileId { get; set; }
        public string ConfirmationNumber { get; set; }
        public string XML { get; set; }
    }

    public class IRS94xPinRegistrationEfileUpdateStatusSagaHandler : SagaHandler<IRS94xPinRegistrationEfileUpdateStatusSaga>
    {
        /// <summary>
        /// Saving goes through this session directly, not through a bus command.
        /// </summary>
        private readonly IDocumentSession _session;

        public IRS94xPinRegistrationEfileUpdateStatusSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS94xPinRegistrationEfileUpdateStatusSaga saga)
        {
            var pin = Bus.Query<IRS94xPinRegistration>(new IRS94xPinRegistrationQuery{Id = saga.Id});

            if (pin == null)
            {
                // An unknown id is silently ignored and nothing is created.
                return;
            }

            pin.EFileStatus = saga.EFileStatus;
            pin.EFileRejectedReason = saga.EFileRejectedReason;

            if (!string.IsNullOrEmpty(saga.XML))
            {
                pin.XML = saga.XML;
            }

            if (!string.IsNullOrEmpty(saga.EFileId))
            {
                pin.EFileId = saga.EFileId;
            }

            if (saga.SubmittedDate.HasValue)
            {
                pin.SubmittedDate = saga.SubmittedDate.Value;
            }

            // A confirmation number is kept only when it arrives with an Accepted status.
            if (saga.EFileStatus == EfileStatusType.Accepted && !string.IsNullOrEmpty(saga.ConfirmationNumber))
            {
                pin.ConfirmationNumber = saga.ConfirmationNumber;
            }

            // A document without an Id is registered with Store, so SaveChanges inserts it and
            // assigns an Id. A document with an Id is written by SaveChanges only if this session
            // already tracks it.
            if (string.IsNullOrEmpty(pin.Id))
            {
                _session.Store(pin);
            }

            _session.SaveChanges();
        }
    }
}
