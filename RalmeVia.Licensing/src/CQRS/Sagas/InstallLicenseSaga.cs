/*
 * Installs a license for one application by checking the request fields, posting an install
 * request to a remote licensing API, and, on success, storing the returned key in the local
 * license record. The handler checks the saga's fields in a fixed order. The network call and the
 * local save both run inside a lock on the shared LicenseAccess instance, which the uninstall
 * handlers also take, so install and uninstall never overlap in this process. Exceptions thrown
 * inside the lock are caught and returned as a response whose Message holds the error text.
 */
using System;
using System.Net;
using System.ServiceModel;
using NLog;
using BrataLorServer.Models.V1.Requests.License;
using BrataLorServer.Models.V1.Responses.License;
using RalmeVia.Licensing.CQRS.Commands;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Logging;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    /// <summary>
    /// Carries the caller's input over the bus; every property must be non-empty, or Handle returns
    /// early.
    /// </summary>
    public class InstallLicenseSaga : ISaga
    {
        public string AccountNumber { get; set; }
        public string Email { get; set; }
        public string Application { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// Only "sp" selects Spanish in the request body; any other non-empty value is sent as
        /// English.
        /// </summary>
        public string Language { get; set; }
    }

    public class InstallLicenseSagaHandler : SagaHandler<InstallLicenseSaga, LicenseInstallResponse>
    {
        /// <summary>
        /// Its Get() result is sent as UserCode in the request body.
        /// </summary>
        private readonly IComputerIdentifier _computerIdentifier;
        private NLog.Logger _nlog = LogManager.GetLogger("Server");
        /// <summary>
        /// Requests built here carry only a relative path, so the client's own base address decides
        /// which server is called.
        /// </summary>
        private IRestClient _client;

        public InstallLicenseSagaHandler(IRestClient client, IComputerIdentifier computerIdentifier)
        {
            _client = client;
            _computerIdentifier = computerIdentifier;
        }

        public override LicenseInstallResponse Handle(InstallLicenseSaga saga)
        {
            // The checks stop at the first empty field, so if both AccountNumber and Email are
            // empty, only the account message is returned.
            if (string.IsNullOrEmpty(saga.AccountNumber))
            {
                return new LicenseInstallResponse { Message = "Account number is required" };
            }
            if(string.IsNullOrEmpty(saga.Email))
            {
                return new LicenseInstallResponse { Message = "Email is required" };
            }
            if (string.IsNullOrEmpty(saga.Application))
            {
                return new LicenseInstallResponse { Message = "Application is required" };
            }
            if (string.IsNullOrEmpty(saga.Language))
            {
                return new LicenseInstallResponse { Message = "Language is required" };
            }
            if (string.IsNullOrEmpty(saga.ProductCode))
            {
                return new LicenseInstallResponse { Message = "Product Code is required" };
            }

            lock (LicenseAccess.Instance)
            {
                // This is declared outside the try so the catch block can log whatever came back;
                // it stays null if the failure happened before Execute returned.
                IRestResponse<LicenseInstallResponse> response = null;
                try
                {
                    RestRequest request = new RestRequest("/api/v1/license/install");
                    request.RequestFormat = DataFormat.Json;
                    request.Method = Method.POST;

                    var body = new LicenseInstallRequest()
                    {
                        AccountNumber = saga.AccountNumber,
                        Email = saga.Email,
                        ProductCode = saga.ProductCode,
                        UserCode = _computerIdentifier.Get(),
                        Language = (saga).Language == "sp" ? BrataLorServer.Models.V1.Enums.Language.Spanish : BrataLorServer.Models.V1.Enums.Language.English,
						ComputerIP = Bus.Query<string>(new ComputerIPQuery()),
                        ComputerName = Dns.GetHostName(),
                    };

					request.AddBody(body);
					response = _client.Execute<LicenseInstallResponse>(request);
					// Any status other than Completed means no full HTTP answer arrived, such as
					// on a timeout or a lost connection. Throwing CommunicationException sends it
					// to the no-internet message in the catch block.
					if (response.ResponseStatus != ResponseStatus.Completed)
					{
						throw new CommunicationException(response.ErrorMessage, response.ErrorException);
					}

					// Any status other than 200, including other 2xx codes, is also reported as a
					// connection problem.
					if (response.StatusCode != HttpStatusCode.OK)
					{
						throw new CommunicationException("The server responded with status code: " + response.StatusCode);
					}

					// This is reached when a 200 body could not be read into the response type.
					// The plain Exception falls to the generic branch.
					if (response.Data == null)
					{
                        throw new System.Exception(string.Format("There was an error while attempting to register your license. Please contact our tech support team and give them the following details: Status={0}, Message={1}", response.StatusDescription, response.ErrorMessage));
                    }
	
					// A refusal from the server is passed back unchanged, and nothing is saved
					// locally.
					if (!response.Data.Success)
					{
						return response.Data;
					}

					// This loads the stored record, or a new unsaved demo record if none exists.
					// Setting Status to Licensed leaves the detail objects alone, and the next
					// line replaces LicensedData.
					var license = Bus.Execute<Data.Entities.License>(new LicenseByApplicationSaga { Application = saga.Application });
					license.ApplicationData.Status = LicenseStatus.Licensed;
					license.ApplicationData.LicensedData = new Data.Entities.LicensedData { Key = response.Data.LicenseKey, AccountNumber = saga.AccountNumber, Email = saga.Email, LastEffectiveValidation = DateTime.Now };
					Bus.Send(new SaveLicenseCommand { License = license });

					return response.Data;
				}
				catch (Exception ex)
				{
                    _nlog.Error(string.Format("An exception happened when installing license for {0}. Inside Licensed catch block.", saga.ProductCode));
                    _nlog.Error("Other details:\nResponse status: {0}\nResponse status code: {1}\nResponse error message: {2}\nResponse error exception: {3}\nResponse raw content: {4}", response?.ResponseStatus, response?.StatusDescription, response?.ErrorMessage, response?.ErrorException, response?.Content);
                    // && binds tighter than ||, so a SecurityNegotiationException matches only
                    // with an inner WebException, while timeout, communication and socket
                    // exceptions match on their own.
                    if (ex is System.ServiceModel.Security.SecurityNegotiationException && ex.InnerException != null && ex.InnerException is WebException || ex is TimeoutException || ex is CommunicationException || ex is System.Net.Sockets.SocketException)
					{
						return new LicenseInstallResponse { Message = "No internet connection is available to validate your license. Please check your internet connection and try again. More specific details follow: " + ex.Message };
					}

					// Every other failure returns the exception message followed by its stack
					// trace.
					return new LicenseInstallResponse { Message = string.Format("{0} {1}", ex.Message, ex.StackTrace) };
				}
			}
        }
    }
}
