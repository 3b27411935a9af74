/*
 * Applies an e-file status change to a stored IRS941 return. The handler loads the entity by Id
 * and overwrites status and rejected reason unconditionally. It copies XML, EFileId and
 * SubmittedDate only when they are supplied, and the confirmation number only on Accepted. It then
 * saves the entity through IRS941SaveCommand.
 */
using System;
using System.Xml.Serialization;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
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
            var model = Bus.Query<Data.Entities.IRS941>(new IRS941Query { IRS941Id = saga.Id });
            model.EFileStatus = saga.EFileStatus;
            // This is copied even when empty, so passing string.Empty clears an earlier rejection
            // reason.
            model.EFileRejectedReason = saga.EFileRejectedReason;
            if (!string.IsNullOrEmpty(saga.XML))
            {
                model.XML = saga.XML;
            }
            if (!string.IsNullOrEmpty(saga.EFileId))
            {
                model.EFileId = saga.EFileId;
            }
            if (saga.SubmittedDate.HasValue)
            {
                model.SubmittedDate = saga.SubmittedDate.Value;
            }
            // A confirmation number sent with any status other than Accepted is ignored.
            if (saga.EFileStatus == EfileStatusType.Accepted && !string.IsNullOrEmpty(saga.ConfirmationNumber))
            {
                model.ConfirmationNumber = saga.ConfirmationNumber;
            }
            Bus.Send(new IRS941SaveCommand
            {
                IRS941 = model
            });
        }
    }
}
