/*
 * Uninstalls a license by its key. It deletes the local license record unless the application is
 * in a demo state, then posts the given key to the remote uninstall endpoint. It runs under the
 * same LicenseAccess lock as install, and any exception is logged and swallowed, so callers get no
 * failure signal.
 */
using System;
using NLog;
using BrataLorServer.Models.V1.Requests.License;
using BrataLorServer.Models.V1.Responses.License;
using RalmeVia.Licensing.CQRS.Commands;
using RalmeVia.Licensing.Data.Entities;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class UninstallLicenseByKeySaga : ISaga
    {
		public string Application { get; set; }
		public string LicenseKey { get; set; }
	}

    public class UninstallLicenseByKeySagaHandler : SagaHandler<UninstallLicenseByKeySaga>
    {
        private Logger _nlog = LogManager.GetLogger("Server");
        private IRestClient _client;

		public UninstallLicenseByKeySagaHandler(IRestClient client)
		{
			_client = client;
		}

		public override void Handle(UninstallLicenseByKeySaga saga)
        {
			lock (LicenseAccess.Instance)
			{
				try
				{
					var license = Bus.Execute<Data.Entities.License>(new LicenseByApplicationSaga { Application = saga.Application });
					// The local delete runs before the server call, so the record is removed even
					// if the request fails. In demo states, the request is still sent.
					if (license.ApplicationData.Status != Data.Enums.LicenseStatus.Demo && license.ApplicationData.Status != Data.Enums.LicenseStatus.DemoExpired)
					{
						Bus.Send(new DeleteLicenseCommand { License = license });
					}

					_nlog.Info("Uninstalling license for {0} by license key", saga.Application);

					RestRequest request = new RestRequest("/api/v1/license/uninstall_by_licenseKey");
					request.RequestFormat = DataFormat.Json;
					request.Method = Method.POST;

					var body = new LicenseUninstallByLicenseKeyRequest
					{
						LicenseKey = saga.LicenseKey
					};

					request.AddBody(body);
					// The response is not inspected; completion is logged whatever the server
					// returned.
					var response = _client.Execute<LicenseUninstallResponse>(request);

					_nlog.Info("Uninstalling complete for {0}.", saga.Application);

				}
				catch (Exception ex)
				{
					_nlog.Fatal($"Uninstalling {saga.Application} by license key", ex);
				}
			}
        }
    }
}
