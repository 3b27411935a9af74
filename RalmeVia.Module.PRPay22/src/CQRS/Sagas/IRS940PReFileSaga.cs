/*
 * Sends a 940-PR return to the e-file web service and reports the outcome as an EFileSubmitModel.
 * The handler first checks the license status, then loads the IRS940 record into the model and
 * maps the model to an XML Return with AutoMapper. It serializes that Return and strips the
 * "{remove}" markers, then POSTs the Base64 XML, its hash, license data and filer credentials.
 * When the service accepts the submission, IRS940PReFileUpdateStatusSaga records the Efiled
 * status. A transport failure, a rejection by the service or an exception comes back as an error
 * model through BuildErrorResponse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using AutoMapper;
using NLog;
using BrataLorServer.Models.V1.Requests.TaxForm;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.eFiles;
using RalmeVia.Module.PRPay22.eFiles._940;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS940;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Hashing;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

using Return = RalmeVia.Module.PRPay22.eFiles._940.Return;
using Logger = NLog.Logger;
using BrataLorServer.Models.V1.Responses.TaxForm;
using RalmeVia.Module.PRPay22.CQRS.Queries;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    /// <summary>
    /// Input for the handler below. Model carries the form data and the id of the 940 record.
    /// Config supplies the application name used for the license lookup and the product code sent
    /// with the request.
    /// </summary>
    public class IRS940PReFileSaga : ISaga
    {
        public IRS940eFileModel Model { get; set; }
        public ModuleConfig Config { get; set; }
    }

    public class IRS940PReFileSagaHandler : SagaHandler<IRS940PReFileSaga, EFileSubmitModel>
    {
        /// <summary>
        /// The request path given below is relative, so the host that receives the e-file comes
        /// from this client's base URL.
        /// </summary>
        private readonly IRestClient _client;
        /// <summary>
        /// Its Get() value is sent as the request's UserCode.
        /// </summary>
        private readonly IComputerIdentifier _computerIdentifier;

        private Logger _nlog = LogManager.GetLogger("Server");

        public IRS940PReFileSagaHandler(IRestClient client, IComputerIdentifier computerIdentifier)
        {
            _client = client;
            _computerIdentifier = computerIdentifier;
        }

        /// <summary>
        /// Returns a model with Error set in demo mode, after a transport failure, after a
        /// rejection by the service or after an exception. Once serialization has run, Xml holds
        /// writer.ToString(), which still contains the "{remove}" markers. The XML that is sent and
        /// stored is the stripped stringXml.
        /// </summary>
        public override EFileSubmitModel Handle(IRS940PReFileSaga saga)
        {
            // The license comes from the configured application name. Its status gates e-filing,
            // and its key and account number travel with the request.
            License license = Bus.Query<License>(new LicenseByApplicationQuery { Application = saga.Config.Name });

            // Demo and LimitedDemo statuses return before any query or serialization, so this
            // error model has no Xml.
            if (license.ApplicationData.Status == LicenseStatus.Demo ||
                license.ApplicationData.Status == LicenseStatus.LimitedDemo)
            {
                return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = "e-File is disabled in \"Demo\" mode."
                    };
            }

            // The stored IRS940 must be attached before the mapping, because the mapping reads the
            // model. The request's Year and the status update's Id also come from this record.
            saga.Model.IRS940 = Bus.Query<IRS940>(new IRS940Query { IRS940Id = saga.Model._940PRId });
            // Depends on an AutoMapper map from IRS940eFileModel to the 940 Return type being
            // configured.
            Return rtn = Mapper.Map<Return>(saga.Model);

            var serializer = new XmlSerializer(typeof (Return));
            // The writer is kept after serialization so that every later outcome can return its
            // raw text.
            var writer = new Utf8StringWriter();

            serializer.Serialize(writer, rtn);
            // Placeholder text is deleted from the serialized XML. For example, <X>{remove}</X>
            // becomes <X></X> in the data that is sent and saved.
            string stringXml = writer.ToString().Replace("{remove}", string.Empty);

            var hash = new Hash();
            // Declared outside the try block so the catch can log the response fields. It is still
            // null if the exception happens before Execute returns.
            IRestResponse<TaxFormEfileSendResponse> response = null;

            try
            {
                var request = new RestRequest("/api/v1/taxform/efile/send")
                {
                    RequestFormat = DataFormat.Json,
                    Method = Method.POST
                };

                // The FilingPeriod and Form values come from the record's year: Year 2022 gives
                // "2022" and "IRS940PR_2022". The hash covers the Base64 text, not the raw XML.
                request.AddBody(new TaxFormEfileSendRequest
                {
                    FilingPeriod = $"{saga.Model.IRS940.Year}",
                    Data = stringXml.ToBase64(),
                    Hash = hash.Compute(stringXml.ToBase64(), HashType.SHA256),
                    LicenseKey = license.ApplicationData.LicensedData.Key,
                    ProductCode = saga.Config.ProductCode,
                    AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                    Form = $"IRS940PR_{saga.Model.IRS940.Year}",
                    UserCode = _computerIdentifier.Get(),
                    AdditionalData = GetAdditionalData(saga.Model)
                });

                _nlog.Info("Sending efile");

                // The call is synchronous, so the handler blocks until the service answers or the
                // transport fails.
                response = _client.Execute<TaxFormEfileSendResponse>(request);

                // In RestSharp, ResponseStatus only says whether a response arrived. An HTTP error
                // status still counts as Completed and is judged by Data.Success below.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    _nlog.Error(
                        $"Efiling 940 for {saga.Model.CompanyInformation.CompanyName}: response.ResponseStatus != ResponseStatus.Completed -> Other details:\n" +
                        $"Response status: {response?.ResponseStatus}\nResponse status code: {response?.StatusDescription}\n" +
                        $"Response error message: {response?.ErrorMessage}\nResponse error exception: {response?.ErrorException}\n" +
                        $"Response raw content: {response?.Content}");

                    return BuildErrorResponse(response.ErrorMessage, writer.ToString());
                }

                // The service's own verdict. Its error list is joined with newlines: ["A", "B"]
                // becomes "A\nB".
                if (!response.Data.Success)
                {
                    _nlog.Error(
                        $"Efiling 940 for {saga.Model.CompanyInformation.CompanyName}: !response.Data.Success -> Other details:\n" +
                        $"Response status: {response?.ResponseStatus}\nResponse status code: {response?.StatusDescription}\n" +
                        $"Response error message: {response?.ErrorMessage}\nData errors: {string.Join("|", response.Data.Errors)}\n" +
                        $"Response error exception: {response?.ErrorException}\nResponse raw content: {response?.Content}");

                    return BuildErrorResponse(string.Join("\n", response.Data.Errors), writer.ToString());
                }

                // Runs synchronously, so a failure while saving the status lands in the catch
                // below even though the service already accepted the file. ConfirmationNumber is
                // left unset, and the status saga copies it only for Accepted, so any stored value
                // stays.
                Bus.Execute(new IRS940PReFileUpdateStatusSaga
                {
                    Id = saga.Model.IRS940.Id,
                    EFileId = response.Data.Id,
                    SubmittedDate = DateTime.Now,
                    EFileRejectedReason = string.Empty,
                    EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.Efiled,
                    XML = stringXml
                });

                // On success, Error keeps its default value and only the unstripped XML is
                // returned.
                return new EFileSubmitModel
                {
                    Xml = writer.ToString()
                };
            }
            catch (Exception ex)
            {
                // This log line takes the company name from the loaded IRS940 record. The log
                // lines in the try block take it from the model's own CompanyInformation.
                _nlog.Error(
                    $"An exception happened when e-Filing 940-PR for {saga.Model.IRS940.CompanyInformation.CompanyName} - {saga.Model.CompanyInformation.EIN}",
                    ex);

                _nlog.Error(
                    $"Other details:\nResponse status: {response?.ResponseStatus}\nResponse status code: {response?.StatusDescription}\n" +
                    $"Response error message: {response?.ErrorMessage}\nResponse error exception: {response?.ErrorException}\n" +
                    $"Response raw content: {response?.Content}");

                // The exception text goes through the same mapping to a friendly message as the
                // failure paths above.
                return BuildErrorResponse(ex.Message, writer.ToString());
            }
        }

        /// <summary>
        /// A message that contains "does not match the end tag" is replaced by a Spanish text
        /// asking the user to try again or restart the computer. Any other message passes through
        /// unchanged. The raw XML is attached in both cases.
        /// </summary>
        private EFileSubmitModel BuildErrorResponse(string errorMessage, string xml)
        {
            var friendlyMessage =
                errorMessage.Contains("does not match the end tag")
                    ? "Hubo un error al intentar establecer conexión con el servidor de radicación electrónica. Por favor intente nuevamente. Si el problema persiste, por favor intente dando \"restart\" a su computadora."
                    : errorMessage;

            return new EFileSubmitModel
            {
                Error = true,
                ErrorMessage = friendlyMessage,
                Xml = xml
            };
        }

        /// <summary>
        /// Picks the credentials by filer category. OnlineFiler sends the company's IRS-authorized
        /// PIN with a fixed EFIN value. Every other category is treated as a reporting agent and
        /// sends the preparer's 94x PIN and EFIN.
        /// </summary>
        private Dictionary<string, string> GetAdditionalData(IRS940eFileModel m)
        {
            if (m.efilerCategory == eFilerCategory.OnlineFiler)
            {
                return new Dictionary<string, string>
                {
                    { "PIN", m.CompanyInformation.IRSAuthorized.PIN},
                    { "EFIN", "000000"},
                    { "Type", "OnlineFiler"}
                };
            }

            return new Dictionary<string, string>
            {
                { "PIN", m.Preparer.PINs._94xPIN},
                { "EFIN", m.Preparer.PINs.EFIN},
                { "Type", "ReportingAgent"}
            };
        }
    }
}
