/*
 * Submits 941-PR returns and 94x PIN registrations for electronic filing. Each handler looks up
 * the license for the configured application and refuses to file in demo mode. It then maps the
 * model onto a schema type with AutoMapper, serializes it to XML, strips every "{remove}" marker,
 * and sends the Base64 text with an MD5 hash of that Base64 text. The two legacy handlers send
 * through the IeFilingWebserviceClient SOAP endpoint; the newer one posts JSON through an injected
 * RestSharp client. After a successful 941-PR send, IRS941PReFileUpdateStatusSaga marks the stored
 * return Submitted.
 */
namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    using System;
    using System.IO;
    using System.ServiceModel;
    using System.Xml.Serialization;

    using global::AutoMapper;

    using simplyCQRS;
    using simplyCQRS.Saga;

    using RalmeVia.Config;
    using RalmeVia.Module.PRPay15.eFiles;
    using RalmeVia.Module.PRPay15.eFiles.Legacy._941;
    using RalmeVia.Module.PRPay15.eFiles.Legacy._941xPINRegistation;
    using RalmeVia.Module.PRPay15.eFiling;
    using RalmeVia.Module.PRPay15.Models;
    using RalmeVia.Utils.Extensions;
    using RalmeVia.Utils.Hashing;

    using simplyQueries = RalmeVia.Licensing.CQRS.Queries;
    using simplyLicenseStatus = RalmeVia.Licensing.Data.Enums.LicenseStatus;

    /// <summary>
    /// Input for a 94x PIN registration filing: the registration data, plus module settings that
    /// supply the license application name, suite year and product code.
    /// </summary>
    public class IRS94xPINRegistration_LegacyeFileSaga : ISaga
    {
        public PINRegistrationModel Model { get; set; }

        public ModuleConfig Config { get; set; }
    }

    /// <summary>
    /// Input for the legacy 941-PR filing; Model carries the return id, and the handler fills its
    /// IRS941 property before mapping.
    /// </summary>
    public class IRS941PR_LegacyeFileSaga : ISaga
    {
        public IRS941eFileModel Model { get; set; }

        public ModuleConfig Config { get; set; }
    }

    /// <summary>
    /// Input for the 941-PR filing sent over the REST API; it has the same shape as the legacy
    /// saga.
    /// </summary>
    public class IRS941PReFileSaga : ISaga
    {
        public IRS941eFileModel Model { get; set; }

        public ModuleConfig Config { get; set; }
    }

    /// <summary>
    /// Files a PIN registration through the SOAP service. Unlike the 941-PR handlers, it loads no
    /// stored return and starts no status update, so the returned EFileSubmitModel is the only
    /// record of the result.
    /// </summary>
    public class IRS94xPINRegistration_LegacyeFileSagaHandler : SagaHandler<IRS94xPINRegistration_LegacyeFileSaga, EFileSubmitModel>
    {
        public override EFileSubmitModel Handle(IRS94xPINRegistration_LegacyeFileSaga saga)
        {
            var license = Bus.Query<RalmeVia.Licensing.Data.Entities.License>(
                new simplyQueries.LicenseByApplicationQuery { Application = saga.Config.Name });

            // Both demo states block filing. The check runs before any mapping or network call, so
            // a demo install never contacts the service.
            if (license.ApplicationData.Status == simplyLicenseStatus.DemoActive
                || license.ApplicationData.Status == simplyLicenseStatus.DemoExpired)
            {
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = "e-File is disabled in \"Demo\" mode."
                };
            }

            var model = saga.Model;
            // Any "{remove}" marker in the mapped values is deleted from the serialized text
            // below.
            var eFileModel = Mapper.Map<RegisterPINType>(model);

            var serializer = new XmlSerializer(typeof(RegisterPINType));
            // XmlSerializer names the writer's Encoding in the XML declaration, so this writer
            // decides the encoding stated in the generated XML.
            var xmlString = new Utf8StringWriter();

            serializer.Serialize(xmlString, eFileModel);
            // Only this stripped copy is encoded, hashed and sent; the Xml returned to the caller
            // is read from the writer and still holds the markers.
            var xml = xmlString.ToString().Replace("{remove}", string.Empty);

            var hasher = new Hash();

            // A new SOAP client using HTTPS transport security is built on every call.
            var data = new IeFilingWebserviceClient(
                new BasicHttpBinding(BasicHttpSecurityMode.Transport),
                new EndpointAddress("https://efiling.example:8000/CentralServer/eFilingService"));

            try
            {
                // The filing period here is only the suite year, because a PIN registration has no
                // quarter. FormHash is the MD5 of the Base64 string, not of the raw XML, so it
                // matches a hash of FormData exactly as sent.
                var resp = data.EnqueueEFile(
                    new EFile
                        {
                            FilingPeriod = $"{saga.Config.SuiteYear}",
                            LicenseKey = license.ApplicationData.LicensedData.Key,
                            FormData = xml.ToBase64(),
                            FormHash = hasher.Compute(xml.ToBase64(), HashType.MD5),
                            FormType = FormType.IRS94x_PINRegistration_2012,
                            QueueNeeded = true,
                            ProductCode = saga.Config.ProductCode,
                            Credentials =
                                "UserId:<USER_ID>|UserPassword:<USER_PASSWORD>|PIN:1|EFIN:123|Type:OnlineFiler|SoftwareVendorId:<VENDOR_ID>|SoftwareVendorPassword:<VENDOR_PASSWORD>|SoftwareCertificate:<VENDOR_CERTIFICATE>"
                        });

                // A service-level error goes back to the caller with the generated XML for
                // inspection; no exception is raised.
                if (resp.ErrorCode != ErrorCode.NoError)
                {
                    return new EFileSubmitModel
                               {
                                   Error = true,
                                   ErrorMessage = resp.ErrorMessage,
                                   Xml = xmlString.ToString()
                               };
                }

                // Success carries only the XML; the id in the service response is not kept.
                return new EFileSubmitModel { Xml = xmlString.ToString() };
            }
            catch (System.Exception ex)
            {
                // Exceptions raised inside the try, such as an unreachable endpoint, become an
                // error result. The license query, mapping and serialization above sit outside it
                // and still throw.
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = ex.Message,
                    Xml = xmlString.ToString()
                };
            }
        }
    }

    /// <summary>
    /// Files a stored 941-PR return through the legacy SOAP service and, on success, records the
    /// submission on the return.
    /// </summary>
    public class IRS941PR_LegacyeFileSagaHandler : SagaHandler<IRS941PR_LegacyeFileSaga, EFileSubmitModel>
    {
        public override EFileSubmitModel Handle(IRS941PR_LegacyeFileSaga saga)
        {
            var license = Bus.Query<RalmeVia.Licensing.Data.Entities.License>(
                new simplyQueries.LicenseByApplicationQuery { Application = saga.Config.Name });

            if (license.ApplicationData.Status == simplyLicenseStatus.DemoActive
                || license.ApplicationData.Status == simplyLicenseStatus.DemoExpired)
            {
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = "e-File is disabled in \"Demo\" mode."
                };
            }

            var irs941Id = saga.Model._941PRId;

            // The saved return replaces whatever the caller put in Model.IRS941, so mapping and
            // the filing period below use the stored figures.
            saga.Model.IRS941 = Bus.Query<Data.Entities.IRS941>(new CQRS.Queries.IRS941Query() { IRS941Id = irs941Id });

            var model = saga.Model;
            var eFileModel = Mapper.Map<ReturnData>(model);

            var serializer = new XmlSerializer(typeof(ReturnData));
            var xmlString = new Utf8StringWriter();

            serializer.Serialize(xmlString, eFileModel);

            var xml = xmlString.ToString().Replace("{remove}", string.Empty);

            var hasher = new Hash();

            var data = new IeFilingWebserviceClient(
                new BasicHttpBinding(BasicHttpSecurityMode.Transport),
                new EndpointAddress("https://efiling.example:8000/CentralServer/eFilingService"));

            try
            {
                // FilingPeriod joins the return's Year and Quarter with a dot, so year 2015 with a
                // numeric quarter of 2 becomes "2015.2". Credentials come from GetCredentials,
                // which depends on the filer category.
                var resp = data.EnqueueEFile(
                    new EFile
                    {
                        FilingPeriod = $"{saga.Model.IRS941.Year}.{saga.Model.IRS941.Quarter}",
                        LicenseKey = license.ApplicationData.LicensedData.Key,
                        FormData = xml.ToBase64(),
                        FormHash = hasher.Compute(xml.ToBase64(), HashType.MD5),
                        FormType = FormType.IRS941PR_2013,
                        QueueNeeded = true,
                        ProductCode = saga.Config.ProductCode,
                        Credentials = this.GetCredentials(saga.Model)
                    });

                if (resp.ErrorCode != ErrorCode.NoError)
                {
                    return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = resp.ErrorMessage,
                        Xml = xmlString.ToString()
                    };
                }

                // This runs only after the service accepts the queue request. It stores the
                // numeric response id as text, the local time of sending, Submitted status, an
                // empty rejection reason and the stripped XML that was sent.
                Bus.Execute(new IRS941PReFileUpdateStatusSaga
                {
                    Id = saga.Model.IRS941.Id,
                    EFileId = resp.Id.ToString(),
                    SubmittedDate = DateTime.Now,
                    EFileRejectedReason = string.Empty,
                    EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.Submitted,
                    XML = xml
                });

                return new EFileSubmitModel
                           {
                               Xml = xmlString.ToString()
                           };
            }
            catch (System.Exception ex)
            {
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = ex.Message,
                    Xml = xmlString.ToString()
                };
            }
        }

        /// <summary>
        /// Builds the pipe-separated Key:Value credential string. EmployersIRS filers use the
        /// company's IRS-authorized PIN as an OnlineFiler. Every other category files as a
        /// ReportingAgent with the preparer's 94x PIN and EFIN.
        /// </summary>
        private string GetCredentials(IRS941eFileModel m)
        {
            if (m.efilerCategory == EFilerCategoryType.EmployersIRS)
            {
                return $"UserId:<USER_ID>|UserPassword:<USER_PASSWORD>|PIN:{m.CompanyInformation.IRSAuthorized.PIN}|EFIN:123|Type:OnlineFiler|SoftwareVendorId:<VENDOR_ID>|SoftwareVendorPassword:<VENDOR_PASSWORD>|SoftwareCertificate:<VENDOR_CERTIFICATE>";
            }
            else
            {
                return $"UserId:<USER_ID>|UserPassword:<USER_PASSWORD>|PIN:{m.Preparer.PINs._94xPIN}|EFIN:{m.Preparer.PINs.EFIN}|Type:ReportingAgent|SoftwareVendorId:<VENDOR_ID>|SoftwareVendorPassword:<VENDOR_PASSWORD>|SoftwareCertificate:<VENDOR_CERTIFICATE>";
            }
        }
    }

    /// <summary>
    /// Files a stored 941-PR return as JSON through the REST API instead of SOAP. The filer
    /// identity goes in AdditionalData rather than a credential string, and the submission is
    /// recorded on the return on success.
    /// </summary>
    public class IRS941PReFileSagaHandler : SagaHandler<IRS941PReFileSaga, EFileSubmitModel>
    {
        /// <summary>
        /// The request below gives only a relative path, so this client's base address decides
        /// which server receives the filing.
        /// </summary>
        private readonly RestSharp.IRestClient _client;

        /// <summary>
        /// Its Get() value is sent as UserCode with each filing.
        /// </summary>
        private readonly RalmeVia.Logging.IComputerIdentifier _computerIdentifier;

        /// <summary>
        /// Writes to the logger named "Server"; only the moment before sending is logged.
        /// </summary>
        private NLog.Logger _nlog = NLog.LogManager.GetLogger("Server");

        public IRS941PReFileSagaHandler(RestSharp.IRestClient client, RalmeVia.Logging.IComputerIdentifier computerIdentifier)
        {
            this._client = client;
            this._computerIdentifier = computerIdentifier;
        }

        public override EFileSubmitModel Handle(IRS941PReFileSaga saga)
        {
            var license = Bus.Query<RalmeVia.Licensing.Data.Entities.License>(
                new simplyQueries.LicenseByApplicationQuery { Application = saga.Config.Name });

            if (license.ApplicationData.Status == simplyLicenseStatus.DemoActive
                || license.ApplicationData.Status == simplyLicenseStatus.DemoExpired)
            {
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = "e-File is disabled in \"Demo\" mode."
                };
            }

            var irs941Id = saga.Model._941PRId;

            // As in the legacy handler, the saved return replaces Model.IRS941 before mapping.
            saga.Model.IRS941 = Bus.Query<Data.Entities.IRS941>(new CQRS.Queries.IRS941Query() { IRS941Id = irs941Id });

            var model = saga.Model;
            // Mapped to eFiles._941.Return rather than the legacy ReturnData type.
            var eFileModel = Mapper.Map<eFiles._941.Return>(model);

            var serializer = new XmlSerializer(typeof(eFiles._941.Return));
            var xmlString = new Utf8StringWriter();

            serializer.Serialize(xmlString, eFileModel);

            var xml = xmlString.ToString().Replace("{remove}", string.Empty);

            var hasher = new Hash();

            try
            {
                // Despite its name, this is the request, not the client; the injected _client
                // executes it.
                var client = new RestSharp.RestRequest("/api/v1/taxform/efile/send");
                client.RequestFormat = RestSharp.DataFormat.Json;
                client.Method = RestSharp.Method.POST;
                // AddBody serializes to JSON because RequestFormat was set first. As in the SOAP
                // handlers, Hash is the MD5 of the Base64 text and the filing period is
                // Year.Quarter.
                client.AddBody(
                    new BrataLorServer.Models.V1.Requests.TaxForm.TaxFormEfileSendRequest()
                        {
                            FilingPeriod = $"{saga.Model.IRS941.Year}.{saga.Model.IRS941.Quarter}",
                            Data = xml.ToBase64(),
                            Hash = hasher.Compute(xml.ToBase64(), HashType.MD5),
                            LicenseKey = license.ApplicationData.LicensedData.Key,
                            ProductCode = saga.Config.ProductCode,
                            AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                            Form = "IRS941PR_2015",
                            UserCode = _computerIdentifier.Get(),
                            AdditionalData = this.GetAdditionalData(saga.Model)
                        });
                _nlog.Info("Sending efile");
                var resp = this._client.Execute<BrataLorServer.Models.V1.Responses.TaxForm.TaxFormEfileSendResponse>(client);

                // RestSharp reports transport failures, such as timeouts or no connection, through
                // ResponseStatus rather than by throwing. An HTTP error status still counts as
                // Completed and reaches the Success check.
                if (resp.ResponseStatus != RestSharp.ResponseStatus.Completed)
                {
                    return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = resp.ErrorMessage,
                        Xml = xmlString.ToString()
                    };
                }

                // The server's errors are joined with newlines, so errors "A" and "B" give "A", a
                // line break, then "B".
                if (!resp.Data.Success)
                {
                    return new EFileSubmitModel
                    {
                        Error = true,
                        ErrorMessage = string.Join("\n", resp.Data.Errors),
                        Xml = xmlString.ToString()
                    };
                }

                // The REST response already gives the e-file id as text, so it is stored
                // unchanged; the rest of the update matches the legacy handler.
                Bus.Execute(
                    new IRS941PReFileUpdateStatusSaga
                    {
                        Id = saga.Model.IRS941.Id,
                        EFileId = resp.Data.Id,
                        SubmittedDate = DateTime.Now,
                        EFileRejectedReason = string.Empty,
                        EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.Submitted,
                        XML = xml
                    });

                return new EFileSubmitModel { Xml = xmlString.ToString() };
            }
            catch (System.Exception ex)
            {
                return new EFileSubmitModel
                {
                    Error = true,
                    ErrorMessage = ex.Message,
                    Xml = xmlString.ToString()
                };
            }
        }

        /// <summary>
        /// Splits filers the same way as the legacy credential string, but sends PIN, EFIN and Type
        /// as separate entries. The employer case sends a fixed EFIN instead of the preparer's.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> GetAdditionalData(IRS941eFileModel m)
        {
            if (m.efilerCategory == EFilerCategoryType.EmployersIRS)
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                { "PIN", m.CompanyInformation.IRSAuthorized.PIN },
                { "EFIN", "123" },
                { "Type", "OnlineFiler" },
                };
            }
            else
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                { "PIN", m.Preparer.PINs._94xPIN },
                { "EFIN", m.Preparer.PINs.EFIN },
                { "Type", "ReportingAgent" },
                };
            }
        }
    }
}
