/*
 * Applies an e-file status change to a stored IRS940 record and saves it with IRS940SaveCommand.
 * Status and rejected reason are always overwritten. XML, EFileId and SubmittedDate are copied
 * only when the saga supplies them. ConfirmationNumber is copied only for an Accepted status with
 * a non-empty number.
 */
using System;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class IRS940PReFileUpdateStatusSaga : ISaga
    {
        /// <summary>
        /// The id of the IRS940 record to update.
        /// </summary>
        public string Id { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public EfileStatusType EFileStatus { get; set; }
        public string EFileRejectedReason { get; set; }
        public string EFileId { get; set; }
        public string ConfirmationNumber { get; set; }
        public string XML { get; set; }
    }

    public class IRS940PReFileUpdateStatusSagaHandler : SagaHandler<IRS940PReFileUpdateStatusSaga>
    {
        public override void Handle(IRS940PReFileUpdateStatusSaga saga)
        {
            var origin = Bus.Query<IRS940>(new IRS940Query { IRS940Id = saga.Id });
            // These two fields are written unconditionally, so passing an empty reason clears a
            // previous rejection.
            origin.EFileStatus = saga.EFileStatus;
            origin.EFileRejectedReason = saga.EFileRejectedReason;

            // Empty optional values keep what is stored: an update without XML leaves the
            // submitted XML in place.
            if (!string.IsNullOrEmpty(saga.XML))
            {
                origin.XML = saga.XML;
            }

            if (!string.IsNullOrEmpty(saga.EFileId))
            {
                origin.EFileId = saga.EFileId;
            }

            if (saga.SubmittedDate.HasValue)
            {
                origin.SubmittedDate = saga.SubmittedDate.Value;
            }

            // A confirmation number that arrives with any status other than Accepted is ignored.
            if (saga.EFileStatus == EfileStatusType.Accepted && !string.IsNullOrEmpty(saga.ConfirmationNumber))
            {
                origin.ConfirmationNumber = saga.ConfirmationNumber;
            }

            Bus.Send(new IRS940SaveCommand
            {
                IRS940 = origin
            });
        }
    }
}
