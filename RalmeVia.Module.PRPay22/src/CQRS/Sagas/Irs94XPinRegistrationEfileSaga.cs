/*
 * Submits a 94x PIN registration to the e-file web service. The handler checks the license status,
 * maps the model to a PIN registration Return with IRS94xPINRegistationEfileMapper and serializes
 * it to XML with the "{remove}" markers stripped. It then POSTs the Base64 XML, its hash and the
 * license data. When the service accepts the submission, IRS94xPinCreateCommand creates a new
 * IRS94xPinRegistration for the saga's company with Efiled status. Errors come back in an
 * EFileSubmitModel.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using NLog;
using BrataLorServer.Models.V1.Requests.TaxForm;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.eFiles;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Hashing;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.eFilesMappings;

using Logger = NLog.Logger;
using Return = RalmeVia.Module.PRPay22.eFiles._941PinRegistration.Return;
using RalmeVia.Module.PRPay22.Models.EFile;
using BrataLorServer.Models.V1.Responses.TaxForm;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    /// <summary>
    /// Input for the handler below. CompanyId is not used in the request and only tags the
    /// registration record created on success.
    /// </summary>
    public class Irs94XPinRegistrationEfileSaga : ISaga
    {
        public PinRegistrationModel Model { get; set; }
        public ModuleConfig Config { get; set; }
        public string CompanyId { get; set; }
    }

    public class Irs94XPinRegistrationEfileSagaHandler : SagaHandler<Irs94XPinRegistrationEfileSaga, EFileSubmitModel>
    {
        private readonly IRestClient _client;
        private readonly IComputerIdentifier _computerIdentifier;
        /// <summary>
        /// Logs go to the logger named "Server".
        /// </summary>
        private readonly Logger _nlog = LogManager.GetLogger("Server");

        public Irs94XPinRegistrationEfileSagaHandler(IRestClient restClient, IComputerIdentifier computerIdentifier)
        {
            _client = restClient;
            _computerIdentifier = computerIdentifier;
        }

        /// <summary>
        /// The Xml in the returned model is writer.ToString(), which keeps the "{remove}" markers.
        /// The sent and stored XML is the stripped version.
        /// </summary>
        public override EFileSubmitModel Handle(Irs94XPinRegistrationEfileSaga saga)
        {
            License license = Bus.Query<License>(new LicenseByApplicationQuery { Application = saga.Config.Name });

            // Demo and LimitedDemo return before the mapping or serialization, so this error model
            // carries no Xml.
            if (license.ApplicationData.Status == LicenseStatus.Demo ||
                license.ApplicationData.Status == LicenseStatus.LimitedDemo)
            {
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = "e-File is disabled in \"Demo\" mode."
                };
            }

            // This uses a dedicated static mapper rather than AutoMapper, so no AutoMapper map is
            // needed for this Return type.
            Return rtn = IRS94xPINRegistationEfileMapper.Map(saga.Model);
        
            var serializer = new XmlSerializer(typeof(Return));
            var writer = new Utf8StringWriter();

            serializer.Serialize(writer, rtn);
            // Markers are removed the same way as for the 940: <X>{remove}</X> becomes <X></X>.
            string stringXml = writer.ToString().Replace("{remove}", string.Empty);

            var hash = new Hash();
            // Kept outside the try block so the catch can log it. It stays null if the failure
            // comes before Execute returns.
            IRestResponse<TaxFormEfileSendResponse> response = null;

            try
            {
                var request = new RestRequest("/api/v1/taxform/efile/send")
                {
                    RequestFormat = DataFormat.Json,
                    Method = Method.POST
                };

                // FilingPeriod is the fixed string "N/A" and Form is the fixed string
                // "IRS94xPin_2021". No AdditionalData is sent, unlike the 940 request. The hash
                // covers the Base64 text, not the raw XML.
                request.AddBody(new TaxFormEfileSendRequest
                {
                    FilingPeriod = "N/A",
                    Data = stringXml.ToBase64(),
                    Hash = hash.Compute(stringXml.ToBase64(), HashType.SHA256),
                    LicenseKey = license.ApplicationData.LicensedData.Key,
                    ProductCode = saga.Config.ProductCode,
                    AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                    Form = "IRS94xPin_2021",
                    UserCode = _computerIdentifier.Get()
                });

                _nlog.Info("Sending PIN Registration");

                response = _client.Execute<TaxFormEfileSendResponse>(request);

                // A transport failure is returned without logging, and its message is passed
                // through unchanged, with no friendly replacement.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = response.ErrorMessage,
                        Xml = writer.ToString()
                    };
                }

                // The service's errors are joined with newlines: ["A", "B"] becomes "A\nB".
                if (!response.Data.Success)
                {
                    return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = string.Join("\n", response.Data.Errors),
                        Xml = writer.ToString()
                    };
                }

                // Success always creates a new record, so each accepted submission adds a
                // registration instead of updating an existing one. ConfirmationNumber is left
                // unset.
                Bus.Send(new IRS94xPinCreateCommand
                {
                    PinData = new IRS94xPinRegistration
                    {
                        CompanyId = saga.CompanyId,
                        EFileId = response.Data.Id,
                        SubmittedDate = DateTime.Now,
                        EFileRejectedReason = string.Empty,
                        EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.Efiled,
                        XML = stringXml
                    }
                });
                
                return new EFileSubmitModel
                {
                    Xml = writer.ToString()
                };
            }
            catch (Exception ex)
            {
                // The log text names 941-PR and reads the company and EIN from the PIN
                // registration model.
                _nlog.Error(
                    $"An exception happened when e-Filing 941-PR for {saga.Model.Company} - {saga.Model.Ein}",
                    ex);

                _nlog.Error(
                    $"Other details:\nResponse status: {response?.ResponseStatus}\nResponse status code: {response?.StatusDescription}\n" +
                    $"Response error message: {response?.ErrorMessage}\nResponse error exception: {response?.ErrorException}\n" +
                    $"Response raw content: {response?.Content}");

                // The Spanish retry message replaces only exception messages that contain "does
                // not match the end tag". This path is the only one in this handler that applies
                // it.
                var friendlyMessage =
                ex.Message.Contains("does not match the end tag")
                    ? "Hubo un error al intentar establecer conexión con el servidor de radicación electrónica. Por favor intente nuevamente. Si el problema persiste, por favor intente dando \"restart\" a su computadora."
                    : ex.Message;


                // Any exception from building, sending or creating the record ends here, and the
                // unstripped XML is returned with the error.
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = friendlyMessage,
                    Xml = writer.ToString()
                };
            }
        }
    }
}
