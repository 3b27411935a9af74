/*
 * Submits a 94x PIN registration for e-filing and reports the result as an EFileSubmitModel.
 * Handle checks the license and maps the form with IRS94xPINRegistationEfileMapper. It then
 * serializes the result to XML and posts it Base64-encoded, with a SHA-256 hash and license data,
 * to the tax-form send endpoint. On a completed, successful reply it sends IRS94xPinCreateCommand
 * to record a new Pending registration for the company. Error replies are returned without
 * logging, while exceptions are logged and may have their message replaced.
 */
using System;
using System.Xml.Serialization;
using AutoMapper;
using NLog;
using BrataLorServer.Models.V1.Enums;
using BrataLorServer.Models.V1.Requests.TaxForm;
using BrataLorServer.Models.V1.Responses.TaxForm;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.eFiles;
using RalmeVia.Module.PRPay17.eFiles._941PinRegistration;
using RalmeVia.Module.PRPay17.eFiles._941PinRegistration.Sections;
using RalmeVia.Module.PRPay17.eFilesMappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Reports;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Hashing;
using RalmeVia.Utils.Models.IRS94xPin;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class Irs94XPinRegistrationEfileSagaHandler : SagaHandler<Irs94XPinRegistrationEfileSaga, EFileSubmitModel>
    {
        private readonly IRestClient _client;
        private readonly RalmeVia.Logging.IComputerIdentifier _computerIdentifier;
        private readonly Logger _nlog = LogManager.GetLogger("Server");

        public Irs94XPinRegistrationEfileSagaHandler(IRestClient restClient, RalmeVia.Logging.IComputerIdentifier computerIdentifier)
        {
            _client = restClient;
            _computerIdentifier = computerIdentifier;
        }

        public override EFileSubmitModel Handle(Irs94XPinRegistrationEfileSaga saga)
        {
            // Demo and None licenses stop here with an error; nothing is mapped or sent.
            var license = Bus.Query(new LicenseByApplicationQuery { Application = saga.Config.Name });

            if (license.ApplicationData.Status == RalmeVia.Licensing.Data.Enums.LicenseStatus.Demo ||
                license.ApplicationData.Status == RalmeVia.Licensing.Data.Enums.LicenseStatus.None)
            {
                return new EFileSubmitModel { Error = true, ErrorMessage = "e-File is disabled in \"Demo\" mode." };
            }

            var pin = IRS94xPINRegistationEfileMapper.Map(saga.Model);
            var serializer = new XmlSerializer(typeof(RalmeVia.Module.PRPay17.eFiles._941PinRegistration.Return));
            var stringWriter = new Utf8StringWriter();
            serializer.Serialize(stringWriter, pin);
            // Every "{remove}" marker is stripped from the text that is sent and stored; the Xml
            // returned to the caller keeps the markers.
            var xmlData = stringWriter.ToString().Replace("{remove}", string.Empty);
            var hash = new Hash();
            // Kept outside the try so the catch can log it; it stays null if the exception occurs
            // before Execute returns.
            IRestResponse<TaxFormEfileSendResponse> response = null;

            try
            {
                var request = new RestRequest("/api/v1/taxform/efile/send")
                {
                    RequestFormat = DataFormat.Json,
                    Method = Method.POST
                };

                request.AddBody(new TaxFormEfileSendRequest
                {
                    FilingPeriod = "N/A",
                    Data = xmlData.ToBase64(),
                    Hash = hash.Compute(xmlData.ToBase64(), HashType.SHA256),
                    LicenseKey = license.ApplicationData.LicensedData.Key,
                    ProductCode = saga.Config.ProductCode,
                    AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                    Form = "IRS94xPin_2016",
                    UserCode = _computerIdentifier.Get() // Equivalent of user code. This is intended for a generic pc computer name.
                });

                _nlog.Info("Sending PIN Registration");

                response = _client.Execute<TaxFormEfileSendResponse>(request);

                // The exchange itself failed; the client's error message is returned as is,
                // without logging or message replacement.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = response.ErrorMessage,
                        Xml = stringWriter.ToString()
                    };
                }

                // The service rejected the registration; its errors are joined with newlines.
                if (!response.Data.Success)
                {
                    return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = String.Join("\n", response.Data.Errors),
                        Xml = stringWriter.ToString()
                    };
                }

                // Success creates a new registration record linked to CompanyId. It holds the
                // service's eFile id, local submission time, stripped XML and Pending status, so
                // later status updates can find it.
                Bus.Send(new IRS94xPinCreateCommand
                {
                    PinData = new IRS94xPinRegistration
                    {
                        CompanyId = saga.CompanyId,
                        EFileId = response.Data.Id,
                        SubmittedDate = DateTime.Now,
                        EFileRejectedReason = string.Empty,
                        EFileStatus = EfileStatusType.Pending,
                        XML = xmlData
                    }
                });

                return new EFileSubmitModel { Xml = stringWriter.ToString() };
            }
            catch (Exception e)
            {
                _nlog.Error(string.Format("An exception happened when e-Filing 941-PR for {0} - {1}", saga.Model.Company, saga.Model.Ein), e);
                _nlog.Error(string.Format("Other details:\nResponse status: {0}\nResponse status code: {1}\nResponse error message: {2}\nResponse error exception: {3}\nResponse raw content: {4}", response?.ResponseStatus, response?.StatusDescription, response?.ErrorMessage, response?.ErrorException, response?.Content));
                string message = e.Message;
                // The XML parser text "does not match the end tag" is swapped for a Spanish
                // message asking the user to retry or restart; other exception messages pass
                // through.
                if (e.Message.Contains("does not match the end tag"))
                {
                    message =
                        "Hubo un error al intentar establecer conexión con el servidor de radicación electrónica. Por favor intente nuevamente. Si el problema persiste, por favor intente dando \"restart\" a su computadora.";
                }
                return new EFileSubmitModel { Error = true, ErrorMessage = message, Xml = stringWriter.ToString() };
            }
        }
    }
}
