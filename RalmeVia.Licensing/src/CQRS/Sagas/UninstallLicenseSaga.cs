/*
 * Uninstalls an application's license. Applications in Demo or DemoExpired return early with no
 * changes. For any other status, the local record is deleted, the install details stored as
 * Base64-encoded JSON in the local machine registry are read under the application's name, and
 * their license key and email are posted to the remote uninstall endpoint. All of this runs under
 * the shared LicenseAccess lock, and any exception is logged and swallowed.
 */
using System;
using System.Text;
using Microsoft.Win32;
using NLog;
using BrataLorServer.Models.V1.Requests.License;
using BrataLorServer.Models.V1.Responses.License;
using RalmeVia.Licensing.CQRS.Commands;
using RalmeVia.Licensing.Data.Entities;
using Raven.Imports.Newtonsoft.Json;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class UninstallLicenseSaga : ISaga
    {
        public string Application { get; set; }
		public string ProductCode { get; set; }
        public string Language { get; set; }
    }

    public class UninstallLicenseSagaHandler : SagaHandler<UninstallLicenseSaga>
    {
        private Logger _nlog = LogManager.GetLogger("Server");
        private IRestClient _client;

		public UninstallLicenseSagaHandler(IRestClient client)
		{
			_client = client;
		}

		public override void Handle(UninstallLicenseSaga saga)
        {
			lock (LicenseAccess.Instance)
			{
				try
				{
					var license = Bus.Execute<Data.Entities.License>(new LicenseByApplicationSaga { Application = saga.Application });

					if (license.ApplicationData.Status == Data.Enums.LicenseStatus.Demo || license.ApplicationData.Status == Data.Enums.LicenseStatus.DemoExpired)
					{
						return;
					}

					// The delete comes before the registry read, so if the registry value is
					// missing or unreadable, the record is gone but no server call is made.
					Bus.Send(new DeleteLicenseCommand { License = license });

					_nlog.Info("Uninstalling license for {0}", saga.Application);

					RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software", true);
					RegistryKey registry = rk.OpenSubKey("NorraRa Suite");

					// Read Base64 encoded string from registry
					string response = Encoding.UTF8.GetString(Convert.FromBase64String(registry.GetValue(license.ApplicationData.Application).ToString()));

					rk.Close();
					registry.Close();

					// The registry JSON is read into the request type only to take its LicenseKey
					// and Email.
					LicenseUninstallRequest uninstallResponse = JsonConvert.DeserializeObject<LicenseUninstallRequest>(response);

					RestRequest request = new RestRequest("/api/v1/license/uninstall_by_licenseKey");
					request.RequestFormat = DataFormat.Json;
					request.Method = Method.POST;

					var body = new LicenseUninstallByLicenseKeyRequest
					{
						LicenseKey = uninstallResponse.LicenseKey,
						Email = uninstallResponse.Email
					};

					request.AddBody(body);
					var uninstallByLicenseKeyResponse = _client.Execute<LicenseUninstallResponse>(request);

					_nlog.Info("Uninstalling complete for {0}.", saga.Application);

				}
				catch (Exception ex)
				{
					_nlog.Fatal($"Uninstalling {saga.Application}", ex);
				}
			}
        }
    }
}
