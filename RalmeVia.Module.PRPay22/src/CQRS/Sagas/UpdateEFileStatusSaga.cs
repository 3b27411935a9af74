/*
 * Polls an external tax-form service for the e-file status of pending forms and pushes any change
 * into the per-form update sagas. Pending projections without an EFileId are dropped, the
 * remaining ids go out in one JSON POST, and each form's status is looked up in the response by
 * EFileId. Forms whose id is absent are reset to None, forms whose status text differs are
 * updated, and matching ones are left alone. Any exception inside the try block is logged and
 * swallowed rather than rethrown.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
	#region Using Statements

	using System;
	using System.Linq;

	using global::RalmeVia.Module.PRPay22.CQRS.Queries;
	using global::RalmeVia.Module.PRPay22.Data.Indexes;

	using NLog;

	using BrataLorServer.Models.V1.Enums;
	using BrataLorServer.Models.V1.Responses.TaxForm;
	using BrataLorServer.Models.V1.Requests.TaxForm;

	using Raven.Abstractions.Extensions;

	using RestSharp;

	using simplyCQRS;
	using simplyCQRS.Saga;

	#endregion

	/// <summary>
	/// Carries no data; every form to check is found by querying.
	/// </summary>
	public class UpdateEFileStatusSaga: ISaga
	{
	}

	public class UpdateEFileStatusSagaHandler: SagaHandler<UpdateEFileStatusSaga>
	{
		#region Fields

		private readonly IRestClient _client;

		private readonly Logger _nlog = LogManager.GetLogger("Server");
		#endregion

		#region Constructors and Destructors

		public UpdateEFileStatusSagaHandler(IRestClient client)
		{
			_client = client;
		}
		#endregion

		#region Public Methods and Operators

		public override void Handle(UpdateEFileStatusSaga saga)
		{
			_nlog.Info ("Checking if there are any forms to check efile status for...");
			var forms = Bus.Query<System.Collections.Generic.IList<EFileProjection>>(
				new EFileWaitingForResponseQuery()).Where(x => !String.IsNullOrEmpty(x.EFileId)).ToList();
			
			_nlog.Info ("There are " + forms.Count + " forms pending.");

			// Returning early skips the HTTP call entirely when no form with an EFileId is
			// pending.
			if (forms.Count == 0)
			{
				return;
			}

			// Declared outside the try so the catch block can log whatever response was received;
			// it stays null if the failure happens before Execute returns.
			IRestResponse<TaxFormEfileStatusResponse> queryResponse = null;

			try
			{
				_nlog.Info ("Calling BrataLorServer to get pending statuses.");
				// RestSharp resolves this relative path against the client's base URL.
				var request = new RestRequest("/api/v1/taxform/efile/status", Method.POST);
				request.RequestFormat = DataFormat.Json;
				request.AddBody (
					new TaxFormEfileStatusRequest{
						TaxFormIds = forms.Select (x => x.EFileId).ToArray ()
					}
				);

				// Execute deserializes a JSON body into queryResponse.Data.
				queryResponse = _client.Execute<TaxFormEfileStatusResponse>(request);

				// Transport failures and HTTP error statuses are raised here, so a failed call
				// leaves every form's tracked status as it is.
				if (queryResponse.ResponseStatus == ResponseStatus.Error || (int)queryResponse.StatusCode >= 400)
				{
					throw new Exception(queryResponse.ErrorMessage);
				}
				
				_nlog.Info ("Got a response. Updating forms.");

				// Now we have a response, we need to loop forms and update the status document for the relevant form
				foreach (var taxform in forms)
				{
					// Null here means the response carried no data, no status map, or no entry for
					// this form's EFileId; GetOrDefault returns null rather than throwing on a
					// missing key.
					var efileResponse = queryResponse.Data?.EfileStatus?.GetOrDefault(taxform.EFileId);

					if (efileResponse == null)
					{
						// Form names are compared exactly, so a projection naming any other form
						// receives no update in any branch.
						if(taxform.Form == "IRS940PR")
						{
							Bus.Execute(new IRS940PReFileUpdateStatusSaga
							{
								Id = taxform.Id,
								EFileStatus = EfileStatusType.None,
								EFileRejectedReason = string.Empty
							});
						}

						if (taxform.Form == "IRS941PR")
						{
							Bus.Execute(new IRS941PReFileUpdateStatusSaga
							{
								Id = taxform.Id,
								EFileStatus = EfileStatusType.None,
								EFileRejectedReason = string.Empty
							});
						}

						if (taxform.Form == "PIN Registration")
						{
							Bus.Execute(new IRS94xPinRegistrationEfileUpdateStatusSaga
							{
								Id = taxform.Id,
								EFileStatus = EfileStatusType.None,
								EFileRejectedReason = string.Empty
							});
						}
					}
					else if (efileResponse.Status.ToString() != taxform.EFileStatus)
					{
						switch (efileResponse.Status)
						{
							// Acceptance carries the service's confirmation number onto the form.
							case EfileStatusType.AcceptedNotEFiledWithAgency:
								if(taxform.Form == "IRS940PR")
								{
									Bus.Execute(new IRS940PReFileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = EfileStatusType.AcceptedNotEFiledWithAgency,
										ConfirmationNumber = efileResponse.ConfirmationNumber
									});
								}

								if (taxform.Form == "IRS941PR")
								{
									Bus.Execute(new IRS941PReFileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = EfileStatusType.AcceptedNotEFiledWithAgency,
										ConfirmationNumber = efileResponse.ConfirmationNumber
									});
								}

								if (taxform.Form == "PIN Registration")
								{
									Bus.Execute(new IRS94xPinRegistrationEfileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = EfileStatusType.AcceptedNotEFiledWithAgency,
										ConfirmationNumber = efileResponse.ConfirmationNumber
									});
								}
								break;

							// Multiple rejection reasons are stored as one string, one reason per
							// line.
							case EfileStatusType.Rejected:
								if(taxform.Form == "IRS940PR")
								{
									Bus.Execute(new IRS940PReFileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = EfileStatusType.Rejected,
										EFileRejectedReason = string.Join(Environment.NewLine, efileResponse.RejectedReasons)
									});
								}

								if (taxform.Form == "IRS941PR")
								{
									Bus.Execute(new IRS941PReFileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = EfileStatusType.Rejected,
										EFileRejectedReason = string.Join(Environment.NewLine, efileResponse.RejectedReasons)
									});
								}

								if (taxform.Form == "PIN Registration")
								{
									Bus.Execute(new IRS94xPinRegistrationEfileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = EfileStatusType.Rejected,
										EFileRejectedReason = string.Join(Environment.NewLine, efileResponse.RejectedReasons)
									});
								}
								break;

							// Other statuses set only the status; no confirmation number or
							// rejection reason is passed.
							default:
								if (taxform.Form == "IRS940PR")
								{
									Bus.Execute(new IRS940PReFileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = efileResponse.Status
									});
								}

								if (taxform.Form == "IRS941PR")
								{
									Bus.Execute(new IRS941PReFileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = efileResponse.Status
									});
								}

								if (taxform.Form == "PIN Registration")
								{
									Bus.Execute(new IRS94xPinRegistrationEfileUpdateStatusSaga
									{
										Id = taxform.Id,
										EFileStatus = efileResponse.Status
									});
								}
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				// An exception partway through the loop stops the remaining forms, while sagas
				// already executed for earlier forms are not undone here.
				_nlog.Error("An exception happened when checking e-File status.", ex);
				// Null-conditional access keeps this logging working when no response was
				// received.
				_nlog.Error(string.Format("Other details:\nResponse status: {0}\nResponse status code: {1}\nResponse error message: {2}\nResponse error exception: {3}\nResponse raw content: {4}", queryResponse?.ResponseStatus, queryResponse?.StatusDescription, queryResponse?.ErrorMessage, queryResponse?.ErrorException, queryResponse?.Content));
			}
		}
		#endregion
	}
}
