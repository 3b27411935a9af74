/*
 * Submits a 941-PR return for e-filing and reports the result as an EFileSubmitModel. Handle
 * checks the license, loads the 941 record into the saga's model, maps the model to Return and
 * serializes it to XML. It then posts the XML Base64-encoded, with a SHA-256 hash and license
 * data, to the tax-form service. A completed, successful reply runs IRS941PReFileUpdateStatusSaga
 * to mark the record Pending. Transport failures, errors reported by the service and exceptions
 * all go through BuildErrorResponse.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using AutoMapper;
using NLog;
using BrataLorServer.Models.V1.Enums;
using BrataLorServer.Models.V1.Requests.TaxForm;
using BrataLorServer.Models.V1.Responses.TaxForm;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.eFiles;
using RalmeVia.Module.PRPay17.eFiles._941;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Reports;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Hashing;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS941PReFileSagaHandler : SagaHandler<IRS941PReFileSaga, EFileSubmitModel>
    {
        private readonly IRestClient _client;
        private readonly RalmeVia.Logging.IComputerIdentifier _computerIdentifier;
        private Logger _nlog = LogManager.GetLogger("Server");

        public IRS941PReFileSagaHandler(IRestClient client, RalmeVia.Logging.IComputerIdentifier computerIdentifier)
        {
            _client = client;
            _computerIdentifier = computerIdentifier;
        }

        public override EFileSubmitModel Handle(IRS941PReFileSaga saga)
        {
            // The license is found by the module's configured name; Demo and None statuses return
            // an error before anything is loaded or sent.
            var license = Bus.Query(new LicenseByApplicationQuery { Application = saga.Config.Name });

            if (license.ApplicationData.Status == RalmeVia.Licensing.Data.Enums.LicenseStatus.Demo ||
                license.ApplicationData.Status == RalmeVia.Licensing.Data.Enums.LicenseStatus.None)
            {
                return new EFileSubmitModel { Error = true, ErrorMessage = "e-File is disabled in \"Demo\" mode." };
            }

            // Must run before the mapping: the loaded record feeds the Return built from the
            // model, the filing period and the status update.
            saga.Model.IRS941 = Bus.Query(new IRS941Query { IRS941Id = saga.Model._941PRId });
            var _941 = Mapper.Map<Return>(saga.Model);
            var serializer = new XmlSerializer(typeof(Return));
            var stringWriter = new Utf8StringWriter();
            serializer.Serialize(stringWriter, _941);
            // Every "{remove}" marker is deleted from the serialized text. Only this stripped text
            // is sent and stored; the Xml returned to the caller is the writer's text before
            // stripping.
            var xmlData = stringWriter.ToString().Replace("{remove}", string.Empty);
            var hash = new Hash();
            var request = new RestRequest("/api/v1/taxform/efile/send")
            {
                RequestFormat = DataFormat.Json,
                Method = Method.POST
            };
            // Declared outside the try so the catch can log whatever response exists; it is still
            // null if the failure comes before Execute returns.
            IRestResponse<TaxFormEfileSendResponse> response = null;
            try
            {
                request.AddBody(new TaxFormEfileSendRequest
                {
                    FilingPeriod = string.Format("{0}.{1}", saga.Model.IRS941.Year, saga.Model.IRS941.Quarter),
                    Data = xmlData.ToBase64(),
                    Hash = hash.Compute(xmlData.ToBase64(), HashType.SHA256),
                    LicenseKey = license.ApplicationData.LicensedData.Key,
                    ProductCode = saga.Config.ProductCode,
                    AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                    Form = "IRS941PR_2017",
                    UserCode = _computerIdentifier.Get(), // Equivalent of user code. This is intended for a generic pc computer name.
                    AdditionalData = GetAdditionalData(saga.Model)
                });
                _nlog.Info("Sending efile");
                response = _client.Execute<TaxFormEfileSendResponse>(request);

                // Completed only means the HTTP exchange finished, not that the filing was
                // accepted; transport failures return the client's error message.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    _nlog.Error(string.Format("Efiling 941 for {0}: response.ResponseStatus != ResponseStatus.Completed -> Other details:\nResponse status: {1}\nResponse status code: {2}\nResponse error message: {3}\nResponse error exception: {4}\nResponse raw content: {5}", saga.Model.CompanyInformation.CompanyName, response?.ResponseStatus, response?.StatusDescription, response?.ErrorMessage, response?.ErrorException, response?.Content));
                    return BuildErrorResponse(response.ErrorMessage, stringWriter.ToString());
                }

                // The service answered but rejected the submission; its errors are joined with
                // newlines into one message.
                if (!response.Data.Success)
                {
                    _nlog.Error(string.Format("Efiling 941 for {0}: !response.Data.Success -> Other details:\nResponse status: {1}\nResponse status code: {2}\nResponse error message: {3}\nData errors: {4}\nResponse error exception: {5}\nResponse raw content: {6}", saga.Model.CompanyInformation.CompanyName, response?.ResponseStatus, response?.StatusDescription, response?.ErrorMessage, String.Join("|", response.Data.Errors), response?.ErrorException, response?.Content));
                    return BuildErrorResponse(string.Join("\n",response.Data.Errors), stringWriter.ToString());
                }

                // Reached only on success: the record gets the service's eFile id, local
                // submission time, stripped XML and Pending status, and a blank rejection reason
                // clears any earlier one.
                Bus.Execute(new IRS941PReFileUpdateStatusSaga
                {
                    Id = saga.Model.IRS941.Id,
                    EFileId = response.Data.Id,
                    SubmittedDate = DateTime.Now,
                    EFileRejectedReason = string.Empty,
                    EFileStatus = EfileStatusType.Pending,
                    XML = xmlData
                });

                return new EFileSubmitModel
                {
                    Xml = stringWriter.ToString()
                };
            }
            catch (Exception e)
            {
                // Exceptions from building, sending, reading the reply or updating the status all
                // end here and come back as an error model rather than being thrown.
                _nlog.Error(string.Format("An exception happened when e-Filing 941-PR for {0} - {1}", saga.Model.IRS941.CompanyInformation.CompanyName, saga.Model.CompanyInformation.EIN), e);
                _nlog.Error(string.Format("Other details:\nResponse status: {0}\nResponse status code: {1}\nResponse error message: {2}\nResponse error exception: {3}\nResponse raw content: {4}", response?.ResponseStatus, response?.StatusDescription, response?.ErrorMessage, response?.ErrorException, response?.Content));
                return BuildErrorResponse(e.Message, stringWriter.ToString());
            }
        }

        /// <summary>
        /// The message passes through unchanged unless it contains the XML parser text "does not
        /// match the end tag"; then it is replaced by a Spanish message asking the user to retry or
        /// restart. The XML is attached either way.
        /// </summary>
        private EFileSubmitModel BuildErrorResponse(string errorMessage, string xml)
        {
            string message = errorMessage;
            if (errorMessage.Contains("does not match the end tag"))
            {
                message =
                    "Hubo un error al intentar establecer conexión con el servidor de radicación electrónica. Por favor intente nuevamente. Si el problema persiste, por favor intente dando \"restart\" a su computadora.";
            }
            return new EFileSubmitModel { Error = true, ErrorMessage = message, Xml = xml };
        }

        /// <summary>
        /// Online filers send the company's IRS-authorized PIN with a fixed EFIN literal; any other
        /// category is sent as a reporting agent with the preparer's 94x PIN and EFIN.
        /// </summary>
        private Dictionary<string, string> GetAdditionalData(IRS941eFileModel m)
        {
            if (m.efilerCategory == EfilerCategory.OnlineFiler)
            {
                return new Dictionary<string, string> {
                    { "PIN", m.CompanyInformation.IRSAuthorized.PIN },
                    { "EFIN", "123" },
                    { "Type", "OnlineFiler" }
                };
            }
            else
            {
                return new Dictionary<string, string> {
                    { "PIN", m.Preparer.PINs._94xPIN },
                    { "EFIN", m.Preparer.PINs.EFIN },
                    { "Type", "ReportingAgent" }
                };
            }
        }
    }
}
