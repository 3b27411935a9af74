/*
 * Produces the 480.6B batch: per-contractor PDFs, plus combined contractor and employer PDFs,
 * zipped into the forms backup folder. Handle resolves the company and year, fixes the template
 * paths and creates the temp folder tree in instance fields. It then calls RunProcess, which
 * depends on those fields. RunProcess queries the forms in pages of 1024 and maps each form once
 * for both templates. It saves each contractor copy individually and feeds both copies to the
 * batch helper's combined outputs, reporting percentage progress to all hubs before returning the
 * zip name.
 */
using System;
using System.IO;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Mappings;
using RalmeVia.Module.PRPay15.Models;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay15.PdfMappings;
using RalmeVia.Module.PRPay15.Infrastructure.Utils;
using PdfEngine;
using RalmeVia.Config;
using Company = RalmeVia.Module.PRPay15.Data.Entities.Company;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
	public class I480_6BCreatePdfSaga : ISaga
	{
		public string CompanyId { get; set; }
		public bool Preview { get; set; }
		public string EFileConfirmationNumber { get; set; }
	}

	public class I480_6BCreatePdfSagaHandler : SagaHandler<I480_6BCreatePdfSaga, string>
	{
		private readonly IDocumentSession _session;
		private readonly ILogger _logger;
		/// <summary>
		/// These fields carry paths from Handle to RunProcess for one request.
		/// </summary>
		private string _contractorSourcePdfPath;
		private string _employerSourcePdfPath;
		private string _individualDestinationFileDir;
		private string _contractorDestinationFileDir;
		private string _employerDestinationFileDir;
		private string _tempPath;

		public I480_6BCreatePdfSagaHandler(IDocumentSession session,
										   ILogger logger)
		{
			_session = session;
			_logger = logger;
			// Lifts the request limit on the injected session.
			_session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
		}

		public override string Handle(I480_6BCreatePdfSaga saga)
		{
			// The saga's CompanyId becomes the document key used by Load.
			string stringId = _session.GetStringId<Company>(saga.CompanyId);
			Company company = _session.Load<Company>(stringId);
			Data.Entities.Application app = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

			_logger.Info("0", HubType.All);

			_contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6B_contractor.pdf");
			_employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6B_employer.pdf");
			// The temp folder depends on company, year, "480.6B" and the confirmation number, so
			// repeat runs with the same values share it.
			_tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, app.Year, "480.6B", saga.EFileConfirmationNumber);
			_individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
			_contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
			_employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
			// Existing folders are left as they are; CreateDirectory does not clear them.
			Directory.CreateDirectory(_tempPath);
			Directory.CreateDirectory(_contractorDestinationFileDir);
			Directory.CreateDirectory(_employerDestinationFileDir);
			Directory.CreateDirectory(_individualDestinationFileDir);

			return RunProcess(company, app.Year, saga);
		}

		private string RunProcess(Company company, string year, I480_6BCreatePdfSaga saga)
		{
			// The query's page is one-based, and CalculateProgress receives page minus one.
			int page = 1;
			int progress = 0;
			// Set to 1 to match the "1" milestone sent after the helper is built.
			int lastProgressReported = 1;
			// AddRecord uses these two keys; each points at one combined output file.
			BatchGeneratePdfHelper helper = new BatchGeneratePdfHelper(
			new System.Collections.Generic.Dictionary<string, string>()
			{
				{ "FullContractor",
					Path.Combine(_contractorDestinationFileDir, "480.6B_contractor_copy.pdf")
				},
				{ "FullEmployer",
					Path.Combine(_employerDestinationFileDir, "480.6B_employer_copy.pdf")
				}
			});
			_logger.Info("1", HubType.All);

			// Preview is tested first, so in preview the licensing saga is skipped and watermarks
			// are on.
			bool showWaterMarks = saga.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga{Application = ModuleConfig.GetModuleConfigCurrent().Name});

			Informative4806B_SearchQueryResult informativeSearchResult;
			do
			{
				informativeSearchResult = Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery
				{
					CompanyId = company.Id,
					FilterByEFileConfirmationId = !saga.Preview,
					EFileConfirmationNumber = saga.EFileConfirmationNumber,
					PagingModel = new InformativePagingModel
					{
						currentPage = page,
						status = "All",
						pageSize = 1024
					}
				});

				// The run fails with this message when the query reports no forms, before any zip
				// exists.
				if (informativeSearchResult.Total == 0)
					throw new Exception("UI_W2_Message_NoFormsToPrint");

				int index = 1;
				foreach (Informative4806B form in informativeSearchResult.Informative4806B)
				{
					var mapping = InformativeMapping.Map6BToPdf(form, company, showWaterMarks);
					// One mapping is reused for the contractor and employer templates.
					byte[] contractorCopy = Generator.Generate(_contractorSourcePdfPath,
													I480_6BPdfMapping.GetMaps(mapping), true, false).PdfData;
					var individualFilePath = BatchHelper.GetIndividualFilePath("480.6B", form.Contractor.FirstName,
					                                               form.Contractor.LastName,
					                                               _individualDestinationFileDir,
					                                               form.SerialNumber.ToString().PadLeft(9, '0'));
					File.WriteAllBytes(individualFilePath, contractorCopy);
					helper.AddRecord("FullContractor", contractorCopy, true);

					byte[] employerCopy = Generator.Generate(_employerSourcePdfPath,
												 I480_6BPdfMapping.GetMaps(mapping), true, false).PdfData;

					helper.AddRecord("FullEmployer", employerCopy);


					// Progress is derived from the zero-based page, page size 1024, in-page index
					// and total form count.
					progress = BatchHelper.CalculateProgress(page - 1, 1024, index, informativeSearchResult.Total);
					// Only changed values from 3 to 98 are logged, keeping 0, 1, 99 and 100 as
					// fixed stage markers.
					if (progress > 2 && progress <= 98 && lastProgressReported != progress)
					{
						_logger.Info(progress.ToString(), HubType.All);
						lastProgressReported = progress;
					}
					index++;
				}

				page++;
			} while (informativeSearchResult.Informative4806B.Count == 1024); // No need to do another search if all records were pulled
			// FlushRemaining is called once, after all pages and before zipping.
			helper.FlushRemaining();
			_logger.Info(99.ToString(), HubType.All);

			// The file name is year, cleaned company name, PREVIEW or the confirmation number, and
			// a timestamp with a 12-hour "hh" hour.
			string zipFilename = string.Format("480-6B_{0}_{1}_{2}_{3}.zip", year,
			                                   PathHelper.CleanCompanyName(company.Name),
			                                   saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber,
			                                   DateTime.Now.ToString("yyyyMMddhhmmss")
			                                   );
			string zipPath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFilename);
			var fastZip = new FastZip();
			// The temp folder is zipped recursively with no file filter, so the Individual and
			// both copy folders are included.
			fastZip.CreateZip(zipPath, _tempPath, true, string.Empty);

			_logger.Info(100.ToString(), HubType.All);

			// The caller gets only the zip's file name; the zip itself is in the forms backup
			// folder.
			return zipFilename;
		}
	}
}
