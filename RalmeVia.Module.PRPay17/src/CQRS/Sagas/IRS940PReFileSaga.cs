/*
 * Submits a 940-PR return for electronic filing and reports the outcome as an EFileSubmitModel.
 * Handle refuses Demo or Invalid licenses, loads the IRS940 into the model, maps the model to a
 * Return with AutoMapper, serializes it to XML and POSTs it in Base64 with a SHA-512 hash.
 * Transport failures, rejected replies and exceptions are logged and turned into error models by
 * BuildErrorResponse, which keep the XML. Only a successful reply runs
 * IRS940PReFileUpdateStatusSaga to mark the stored return Pending.
 */
using AutoMapper;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Logging;
using NLog;
using BrataLorServer.Models.V1.Requests.TaxForm;
using BrataLorServer.Models.V1.Responses.TaxForm;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.eFiles;
using RalmeVia.Module.PRPay17.eFiles._940;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Hashing;
using RestSharp;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class IRS940PReFileSaga : ISaga
    {
        public IRS940eFileModel Model { get; set; }
        public ModuleConfig Config { get; set; }
    }

    public class IRS940PReFileSagaHandler : SagaHandler<IRS940PReFileSaga, EFileSubmitModel>
    {
        NLog.Logger _nlog = NLog.LogManager.GetLogger("Server");
        /// <summary>
        /// The request path below is relative, so this client supplies the server address.
        /// </summary>
        private readonly IRestClient _client;
        /// <summary>
        /// Supplies the per-machine value sent as UserCode.
        /// </summary>
        private readonly IComputerIdentifier _computerIdentifier;

        public IRS940PReFileSagaHandler(IRestClient client, IComputerIdentifier computerIdentifier)
        {
            this._client = client;
            _computerIdentifier = computerIdentifier;
        }

        public override EFileSubmitModel Handle(IRS940PReFileSaga saga)
        {
            var license = Bus.Query(new LicenseByApplicationQuery
            {
                Application = saga.Config.Name
            });

            // Demo and Invalid licenses stop here, before anything is loaded or sent.
            if (license.ApplicationData.Status == LicenseStatus.Demo || license.ApplicationData.Status == LicenseStatus.Invalid)
            {
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = "e-File is disabled in \"Demo\" mode."
                };
            }

            // Replaces the model's IRS940 with the stored one; the FilingPeriod, the Id and the
            // status update below read from it.
            saga.Model.IRS940 = Bus.Query(new IRS940Query
            {
                IRS940Id = saga.Model._940PRId
            });

            var mapper = Mapper.Map<Return>(saga.Model);

            var ser = new XmlSerializer(typeof(Return));
            var sw = new Utf8StringWriter();
            ser.Serialize(sw, mapper);

            // Strips the "{remove}" markers from the serialized text; this stripped data is sent
            // and persisted, while the Xml returned to callers comes from sw.ToString() and keeps
            // the markers.
            var data = sw.ToString().Replace("{remove}", string.Empty);
            var hash = new Hash();

            IRestResponse<TaxFormEfileSendResponse> response = null;
            try
            {
                const string destination = "/api/v1/taxform/efile/send";
                var request = new RestRequest(destination)
                {
                    RequestFormat = RestSharp.DataFormat.Json,
                    Method = Method.POST
                };

                // Hash is the SHA-512 of the same Base64 string sent as Data, not of the raw XML;
                // the key and account number come from the license loaded above.
                var body = new TaxFormEfileSendRequest
                {
                    FilingPeriod = string.Format("{0}", saga.Model.IRS940.Year),
                    Data = data.ToBase64(),
                    Hash = hash.Compute(data.ToBase64(), RalmeVia.Utils.Hashing.HashType.SHA512),
                    LicenseKey = license.ApplicationData.LicensedData.Key,
                    ProductCode = saga.Config.ProductCode,
                    AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                    Form = "IRS940PR_2017",
                    UserCode = _computerIdentifier.Get(),
                    AdditionalData = GetAdditionalData(saga.Model),
                };

                request.AddBody(body);
                _nlog.Info("Sending efile");
                response = this._client.Execute<TaxFormEfileSendResponse>(request);

                // RestSharp reports network errors and timeouts through ResponseStatus rather than
                // by throwing; Completed only means a reply arrived, whatever its HTTP code.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    _nlog.Error($"Efiling 940 for {saga.Model.CompanyInformation.CompanyName}: response.ResponseStatus != ResponseStatus.Completed -> Other details:" +
                      $"\nResponse status: {response?.ResponseStatus}" +
                      $"\nResponse status code: {response?.StatusDescription}" +
                      $"\nResponse error message: {response?.ErrorMessage}" +
                      $"\nResponse error exception: {response?.ErrorException}" +
                      $"\nResponse raw content: {response?.Content}");
                    return BuildErrorResponse(response.ErrorMessage, sw.ToString());
                }
                // A reply that reports failure lists its reasons in Data.Errors, which are joined
                // one per line for the caller.
                if (!response.Data.Success)
                {
                    _nlog.Error($"Efiling 940 for {saga.Model.CompanyInformation.CompanyName}: !response.Data.Success -> Other details:" +
                       $"\nResponse status: {response?.ResponseStatus}" +
                       $"\nResponse status code: {response?.StatusDescription}" +
                       $"\nResponse error message: {response?.ErrorMessage}" +
                       $"\nData errors: {String.Join("|", response.Data.Errors)}" +
                       $"\nResponse error exception: {response?.ErrorException}" +
                       $"\nResponse raw content: {response?.Content}");
                    return BuildErrorResponse(string.Join("\n", response.Data.Errors), sw.ToString());
                }

                // Reached only after the server accepts the submission: stores the server's e-file
                // id, the local time, Pending status, an emptied rejection reason and the stripped
                // XML.
                Bus.Execute(new IRS940PReFileUpdateStatusSaga
                {
                    Id = saga.Model.IRS940.Id,
                    EFileId = response.Data.Id,
                    SubmittedDate = DateTime.Now,
                    EFileRejectedReason = string.Empty,                    
                    EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.Pending,
                    XML = data,
                });
                return new EFileSubmitModel
                {
                    Xml = sw.ToString()
                };
            }
            catch (Exception exc)
            {
                // Any exception in building, sending or recording the submission ends here,
                // including one from the status update after a successful send.
                _nlog.Error($"An exception happened when e-Filing 940-PR for {saga.Model.IRS940.CompanyInformation.CompanyName} - {saga.Model.CompanyInformation.EIN}", exc);
                _nlog.Error($"Other details:\nResponse status: {response?.ResponseStatus}\nResponse status code: {response?.StatusDescription}" +
                    $"\nResponse error message: {response?.ErrorMessage}\nResponse error exception: {response?.ErrorException}" +
                     $"\nResponse raw content: {response?.Content}");
                return BuildErrorResponse(exc.Message, sw.ToString());
            }

        }

        /// <summary>
        /// Builds an error model that carries the XML. Text containing "does not match the end
        /// tag", as in XML parsing errors, is replaced with a Spanish message saying the connection
        /// to the e-filing server failed and asking the user to retry or restart the computer;
        /// other text passes through unchanged. errorMessage must not be null, since Contains is
        /// called on it.
        /// </summary>
        private EFileSubmitModel BuildErrorResponse(string errorMessage, string xml)
        {
            var message = errorMessage.Contains("does not match the end tag") ? "Hubo un error al intentar establecer conexión con el servidor de radicación electrónica. Por favor intente nuevamente. Si el problema persiste, por favor intente dando \"restart\" a su computadora." : errorMessage;

            return new EFileSubmitModel
            {
                Error = true,
                ErrorMessage = message,
                Xml = xml
            };
        }

        /// <summary>
        /// Category 0 sends the company's IRS-authorized PIN with a fixed EFIN value; any other
        /// category is sent as a reporting agent with the preparer's 94x PIN and EFIN, and Type
        /// tells the server which case applied.
        /// </summary>
        private Dictionary<string, string> GetAdditionalData(IRS940eFileModel m)
        {
            // OnLineFiler || ReportingAgent
            if ((int)m.efilerCategory == 0)
            {
                return new Dictionary<string, string>
                {
                    { "PIN", m.CompanyInformation.IRSAuthorized.PIN},
                    { "EFIN", "123"},
                    {    "Type", "OnlineFiler"    }
                };
            }
            return new Dictionary<string, string>
                {
                    { "PIN", m.Preparer.PINs._94xPIN},
                    { "EFIN", m.Preparer.PINs.EFIN},
                    {    "Type", "ReportingAgent"    }
                };


        }


    }
}
