/*
 * Sends a 941-PR quarterly return to a remote e-file service and records the submission. Handle
 * turns away demo licenses, loads the stored IRS941 entity into the model, maps it to a Return and
 * serializes that to XML. It then posts the base64 XML with a SHA-256 hash to
 * /api/v1/taxform/efile/send through the injected REST client. A transport failure, a reply with
 * Success false, or any exception becomes an error result through BuildErrorResponse. Only a
 * successful reply runs IRS941PReFileUpdateStatusSaga, which marks the return PendingAcceptance
 * with the server's id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NLog;
using BrataLorServer.Models.V1.Enums;
using BrataLorServer.Models.V1.Requests.TaxForm;
using BrataLorServer.Models.V1.Responses.TaxForm;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.eFiles;
using RalmeVia.Module.PRPay22.eFiles._941;
using RalmeVia.Module.PRPay22.eFilesMappings;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Hashing;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class IRS941PReFileSagaHandler : SagaHandler<IRS941PReFileSaga, EFileSubmitModel>
    {
        private readonly IRestClient _client;
        private readonly IComputerIdentifier _computerIdentifier;
        private NLog.Logger _nlog = LogManager.GetLogger("Server");

        public IRS941PReFileSagaHandler(IRestClient client, IComputerIdentifier computerIdentifier)
        {
            _client = client;
            _computerIdentifier = computerIdentifier;
        }

        public override EFileSubmitModel Handle(IRS941PReFileSaga saga)
        {
            // The license is looked up by the configured application name. Demo and expired-demo
            // statuses return an error before any return data is loaded or sent.
            var license = Bus.Query<Licensing.Data.Entities.License>(new LicenseByApplicationQuery { Application = saga.Config.Name });
            if (license.ApplicationData.Status == LicenseStatus.Demo || license.ApplicationData.Status == LicenseStatus.DemoExpired)
            {
                return new EFileSubmitModel { Error = true, ErrorMessage = "e-File is disabled in \"Demo\" mode." };
            }

            // The mapping below, FilingPeriod, Form and the status update all read
            // saga.Model.IRS941, so this load has to come first.
            saga.Model.IRS941 = Bus.Query<Data.Entities.IRS941>(new IRS941Query { IRS941Id = saga.Model._941PRId });
            var taxReturn = IRS941PReFileMapping.Map(saga.Model);
            var xml = new XmlSerializer(typeof(Return));
            var writer = new Utf8StringWriter();
            xml.Serialize(writer, taxReturn);
            // The "{remove}" tokens are stripped only from this copy, which is what gets sent and
            // stored. Every returned Xml uses writer.ToString(), which still contains the tokens.
            var efile = writer.ToString().Replace("{remove}", string.Empty);
            var hash = new Hash();

            var request = new RestRequest("/api/v1/taxform/efile/send") { RequestFormat = DataFormat.Json, Method = Method.POST };
            // This is declared outside the try so the catch block can log whatever response
            // arrived before the exception.
            IRestResponse<TaxFormEfileSendResponse> response = null;
            try
            {
                // For Year 2022 and Quarter 3, FilingPeriod is "2022.3" and Form is
                // "IRS941PR_2022". The hash is taken over the base64 text, not the raw XML.
                request.AddBody(new TaxFormEfileSendRequest
                {
                    FilingPeriod = string.Format("{0}.{1}", saga.Model.IRS941.Year, saga.Model.IRS941.Quarter),
                    Data = efile.ToBase64(),
                    Hash = hash.Compute(efile.ToBase64(), HashType.SHA256),
                    LicenseKey = license.ApplicationData.LicensedData.Key,
                    ProductCode = saga.Config.ProductCode,
                    AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                    Form = string.Format("IRS941PR_{0}", saga.Model.IRS941.Year),
                    UserCode = _computerIdentifier.Get(),
                    AdditionalData = GetAdditionalData(saga.Model),
                });
                _nlog.Info("Sending efile");

                response = _client.Execute<TaxFormEfileSendResponse>(request);
                // Any status other than Completed means the request did not complete at the
                // transport level. The server's own verdict is checked separately below.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    _nlog.Error(string.Format(
                        "Efiling 941 for {0}: response.ResponseStatus != ResponseStatus.Completed -> Other details:\nResponse status: {1}\nResponse status code: {2}\nResponse error message: {3}\nResponse error exception: {4}\nResponse raw content: {5}",
                        saga.Model.CompanyInformation.CompanyName,
                        response?.ResponseStatus,
                        response?.StatusDescription,
                        response?.ErrorMessage,
                        response?.ErrorException,
                        response?.Content));
                    return BuildErrorResponse(response.ErrorMessage, writer.ToString());
                }

                // The request reached the server but the return was rejected. Errors are joined
                // with "|" for the log and with newlines for the user.
                if (!response.Data.Success)
                {
                    _nlog.Error(string.Format(
                        "Efiling 941 for {0}: !response.Data.Success -> Other details:\nResponse status: {1}\nResponse status code: {2}\nResponse error message: {3}\nData errors: {4}\nResponse error exception: {5}\nResponse raw content: {6}",
                        saga.Model.CompanyInformation.CompanyName,
                        response?.ResponseStatus,
                        response?.StatusDescription,
                        response?.ErrorMessage,
                        string.Join("|", response.Data.Errors),
                        response?.ErrorException,
                        response?.Content));
                    return BuildErrorResponse(string.Join("\n", response.Data.Errors), writer.ToString());
                }

                // This is reached only after a successful reply. The status saga reloads the
                // entity by Id and saves it with the server's id, the local submit time and the
                // stripped XML.
                Bus.Execute(new IRS941PReFileUpdateStatusSaga
                {
                    Id = saga.Model.IRS941.Id,
                    EFileId = response.Data.Id,
                    SubmittedDate = DateTime.Now,
                    EFileRejectedReason = string.Empty,
                    EFileStatus = EfileStatusType.PendingAcceptance,
                    XML = efile
                });

                // Error keeps its default on success, so callers tell the outcomes apart by that
                // flag.
                return new EFileSubmitModel { Xml = writer.ToString() };
            }
            catch (Exception e)
            {
                // The company name is read from the loaded IRS941 entity, while the EIN is read
                // from the submit model.
                _nlog.Error(string.Format("An exception happened when e-Filing 941-PR for {0} - {1}", saga.Model.IRS941.CompanyInformation.CompanyName, saga.Model.CompanyInformation.EIN), e);
                _nlog.Error(string.Format(
                    "Other details:\nResponse status: {0}\nResponse status code: {1}\nResponse error message: {2}\nResponse error exception: {3}\nResponse raw content: {4}",
                    response?.ResponseStatus,
                    response?.StatusDescription,
                    response?.ErrorMessage,
                    response?.ErrorException,
                    response?.Content));
                return BuildErrorResponse(e.Message, writer.ToString());
            }
        }

        /// <summary>
        /// A message containing "does not match the end tag" is swapped for a Spanish notice asking
        /// the user to retry or restart the computer. Any other message is passed through
        /// unchanged.
        /// </summary>
        private EFileSubmitModel BuildErrorResponse(string errorMessage, string xml)
        {
            var error = errorMessage.Contains("does not match the end tag") ?
                "Hubo un error al intentar establecer conexión con el servidor de radicación electrónica. Por favor intente nuevamente. Si el problema persiste, por favor intente dando \"restart\" a su computadora." :
                errorMessage;

            return new EFileSubmitModel
            {
                Error = true,
                ErrorMessage = error,
                Xml = xml
            };
        }

        /// <summary>
        /// For OnlineFiler, the PIN comes from the company's IRS authorization. Every other
        /// category sends the preparer's 94x PIN and EFIN as a ReportingAgent.
        /// </summary>
        private Dictionary<string, string> GetAdditionalData(IRS941eFileModel m)
        {
            if (m.efilerCategory == eFilerCategory.OnlineFiler)
            {
                return new Dictionary<string, string>
                {
                    { "PIN", m.CompanyInformation.IRSAuthorized.PIN },
                    { "EFIN", "123" },
                    { "Type", "OnlineFiler" }
                };
            }

            return new Dictionary<string, string>
            {
                { "PIN", m.Preparer.PINs._94xPIN },
                { "EFIN", m.Preparer.PINs.EFIN },
                { "Type", "ReportingAgent" }
            };
        }
    }
}
