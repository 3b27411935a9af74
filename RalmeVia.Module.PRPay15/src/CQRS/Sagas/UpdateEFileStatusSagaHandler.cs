/*
 * Polls a remote e-file service for the status of IRS941 forms awaiting a response. Each changed
 * status is pushed through IRS941PReFileUpdateStatusSaga. It lists the pending forms and returns
 * at once if there are none. It then posts the non-empty e-file ids and compares each form's
 * current status with the returned one. Any exception is logged together with the HTTP response
 * details and is not rethrown. Status updates already executed for earlier forms stay in effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using BrataLorServer.Models.V1.Enums;
using BrataLorServer.Models.V1.Requests.TaxForm;
using BrataLorServer.Models.V1.Responses.TaxForm;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using Raven.Abstractions.Extensions;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    /// <summary>
    /// Carries no data; sending it only triggers a status check.
    /// </summary>
    public class UpdateEFileStatusSaga : ISaga
    {
    }

    public class UpdateEFileStatusSagaHandler : SagaHandler<UpdateEFileStatusSaga>
    {
        private readonly IRestClient _client;
        /// <summary>
        /// Log entries go to the logger named "Server".
        /// </summary>
        private Logger _nlog = LogManager.GetLogger("Server");

        public UpdateEFileStatusSagaHandler(IRestClient client)
        {
            _client = client;
        }

        public override void Handle(UpdateEFileStatusSaga saga)
        {
            _nlog.Info("Checking if there are any forms to check efile status for...");

            var forms = Bus.Query<IList<IRS941>>(new IRS941PRWaitingForResponseQuery());

            _nlog.Info($"There are {forms.Count} forms pending.");

            // With nothing pending, no HTTP request is made.
            if (forms.Count == 0)
                return;

            // Declared outside the try so the catch block can log whatever response was received.
            IRestResponse<TaxFormEfileStatusResponse> response = null;

            try
            {
                _nlog.Info("Calling BrataLorServer to get pending statuses.");

                var request = new RestRequest("/api/v1/taxform/efile/status")
                {
                    RequestFormat = DataFormat.Json,
                    Method = Method.POST
                };

                request.AddBody(new TaxFormEfileStatusRequest
                {
                    TaxFormIds = forms.Where(x => !string.IsNullOrEmpty(x.EFileId)).Select(x => x.EFileId).ToArray()
                });

                response = _client.Execute<TaxFormEfileStatusResponse>(request);

                // Only a transport-level Error status is treated as failure here; any other
                // outcome goes on to read response.Data.
                if (response.ResponseStatus == ResponseStatus.Error)
                    throw new Exception(response.ErrorMessage);

                _nlog.Info("Got a response. Updating forms.");

                foreach (var form in forms)
                {
                    // GetOrDefault yields null when the service returned no entry for the id.
                    var status = string.IsNullOrEmpty(form.EFileId) ? null : response.Data.EfileStatus.GetOrDefault(form.EFileId);

                    // A form with no e-file id, or one unknown to the service, is reset to
                    // NotSubmitted with an empty rejection reason.
                    if (status == null)
                    {
                        // This is an exact type comparison, so instances of types derived from
                        // IRS941 are not updated.
                        if (form.GetType() == typeof (IRS941))
                            Bus.Execute(new IRS941PReFileUpdateStatusSaga {Id = form.Id, EFileStatus = EfileStatusType.NotSubmitted, EFileRejectedReason = string.Empty});

                        continue;
                    }

                    // An unchanged status is skipped, so no update is executed for it.
                    if (status.Status == form.EFileStatus)
                        continue;

                    if (form.GetType() == typeof (IRS941))
                    {
                        switch (status.Status)
                        {
                            case EfileStatusType.Accepted:
                                Bus.Execute(new IRS941PReFileUpdateStatusSaga
                                    {
                                        Id = form.Id,
                                        EFileStatus = EfileStatusType.Accepted,
                                        ConfirmationNumber = status.ConfirmationNumber
                                    });
                                break;

                            case EfileStatusType.Rejected:
                                Bus.Execute(new IRS941PReFileUpdateStatusSaga
                                    {
                                        Id = form.Id,
                                        EFileStatus = EfileStatusType.Rejected,
                                        EFileRejectedReason = string.Join(Environment.NewLine, status.RejectedReasons)
                                    });
                                break;

                            default:
                                // For any other status only the status itself is copied.
                                Bus.Execute(new IRS941PReFileUpdateStatusSaga
                                    {
                                        Id = form.Id,
                                        EFileStatus = status.Status
                                    });
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _nlog.Error("An exception happened when checking e-File status.", ex);
                _nlog.Error("Other details:\n" +
                            "Response status: {0}\n" +
                            "Response status code: {1}\n" +
                            "Response error message: {2}\n" +
                            "Response error exception: {3}\n" +
                            "Response raw content: {4}",
                            response?.ResponseStatus,
                            response?.StatusDescription,
                            response?.ErrorMessage,
                            response?.ErrorException,
                            response?.Content);
            }
        }
    }
}
