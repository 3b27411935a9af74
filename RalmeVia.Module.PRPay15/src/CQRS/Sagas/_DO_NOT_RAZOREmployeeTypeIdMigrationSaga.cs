/*
 * Migrates employee documents whose schema version is missing or below 2. It reads them in pages
 * of up to 1024 through the EmployeeSchemaVersion index and sets the boolean flag that matches
 * each employee's numeric type id. It also marks employees with a chauffeur licence number as
 * chauffeurs, then stamps version 2. Each page is saved before the next query, so converted
 * employees drop out of the filtered set, and the loop stops on the first page that comes back
 * short.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Data.Indexes;
using NLog;
using RalmeVia.Data;
using RalmeVia.Logging;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
	public class EmployeeTypeIdMigrationSaga : ISaga
	{
		public ILogger Logger { get; set; }
	}

	public class EmployeeTypeIdMigrationSagaHandler : SagaHandler<EmployeeTypeIdMigrationSaga>
	{
		private readonly DocumentStoreCollection _documentStoreCollection;
		/// <summary>
		/// Progress goes to this NLog logger named "Server", not to the saga's Logger property.
		/// </summary>
		private readonly Logger _logger = LogManager.GetLogger("Server");

		public EmployeeTypeIdMigrationSagaHandler(DocumentStoreCollection documentStoreCollection)
		{
			_documentStoreCollection = documentStoreCollection;
		}

		public override void Handle(EmployeeTypeIdMigrationSaga saga)
		{
			Log("Running employee type migration.");
			// One session on the store registered under the current module's name serves every
			// query and save in the run.
			using (var documentSession = _documentStoreCollection.GetDocumentStoreConfigByModuleName(Config.ModuleConfig.GetModuleConfigCurrent().Name).Store.OpenSession())
			{
				// Each page costs a query and a SaveChanges on this one session, so the
				// per-session request limit is lifted to keep large migrations from hitting it.
				documentSession.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;

				List<Employee> employees;
				RavenQueryStatistics stats;

				int page = 0;
				int skippedTotal = 0;
				do
				{
					// Waiting for non-stale results makes the index reflect the previous page's
					// saves. Saved employees then no longer match the version filter, so the
					// offset advances only by the server-reported skipped count, not by 1024 per
					// page.
					employees =
						documentSession.Query<EmployeeSchemaVersion.Result, EmployeeSchemaVersion>()
							.Customize(x => x.WaitForNonStaleResultsAsOfNow())
							.Statistics(out stats)
							.Where(x => x.SchemaVersion == null || x.SchemaVersion.Value < 2)
							.Skip(skippedTotal)
							.Take(1024)
							.As<Employee>()
							.ToList();

					page++;
					skippedTotal += stats.SkippedResults;

					Log("Query returned " + employees.Count + " employees.");

					employees.ForEach(employee =>
					                  	{
											// A null type id becomes 0 before matching. Flags are
											// only ever set to true here and never cleared.
											switch (employee.EmployeeTypeId ?? default(int))
											{
												case (int)EmployeeTypes.Regular:
													employee.IsRegular = true;
													break;
												case (int)EmployeeTypes.Agricultural:
													employee.IsAgricultural = true;
													break;
												case (int)EmployeeTypes.Household:
													employee.IsHousehold = true;
													break;
												case (int)EmployeeTypes.Shareholder:
													employee.IsShareholder = true;
													break;
												case (int)EmployeeTypes.Chauffeur:
													employee.IsChauffeur = true;
													break;
											}

					                  		// This check is independent of the type id, so an
					                  		// employee with a non-blank licence number gets
					                  		// IsChauffeur even under another type. A missing
					                  		// chauffeur class defaults to A.
					                  		if (employee.Chauffeur != null && !string.IsNullOrWhiteSpace(employee.Chauffeur.LicenseNo))
					                  		{
					                  			employee.IsChauffeur = true;
												if (!employee.Chauffeur.TypeId.HasValue)
													employee.Chauffeur.TypeId = (int) ChauffeurClasses.A;
					                  		}

					                  		// Version 2 takes the employee out of the next query's
					                  		// filter, which is what lets the loop make progress.
					                  		employee.SchemaVersion = 2;
					                  	});

					Log("Converting " + employees.Count + " employees.");
					// Changes on the documents loaded by the query are tracked by the session and
					// written here, once per page.
					documentSession.SaveChanges();
				} while (employees.Count == 1024);

				Log("Employee Type migration finished.");
			}
		}

		private void Log(string message)
		{
			_logger.Info(message);
		}
	}
}
