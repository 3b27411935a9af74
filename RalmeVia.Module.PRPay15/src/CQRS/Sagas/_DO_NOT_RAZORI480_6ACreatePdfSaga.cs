/*
 * Builds the 480.6A PDF batch for a company and packs it into a zip. Handle loads the company and
 * application, then sets the template and output paths in fields and creates a temp folder with
 * Individual, Contractor Copy and Employer Copy subfolders. RunProcess reads those fields, so it
 * depends on Handle having run first. It pages through the forms 1024 at a time, fills both
 * templates from one mapping per form, and writes each contractor copy as its own file. Both
 * copies are also appended to combined PDFs through the batch helper. Progress goes to all hubs as
 * percentage strings from 0 to 100, and the zip's file name is returned.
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
	public class I480_6ACreatePdfSaga : ISaga
	{
		public string CompanyId { get; set; }
		public bool Preview { get; set; }
		public string EFileConfirmationNumber { get; set; }
	}

	public class I480_6ACreatePdfSagaHandler : SagaHandler<I480_6ACreatePdfSaga, string>
	{
		private readonly IDocumentSession _session;
		private readonly ILogger _logger;
		/// <summary>
		/// These paths are per-request state, assigned in Handle and read in RunProcess.
		/// </summary>
		private string _contractorSourcePdfPath;
		private string _employerSourcePdfPath;
		private string _individualDestinationFileDir;
		private string _contractorDestinationFileDir;
		private string _employerDestinationFileDir;
		private string _tempPath;

		public I480_6ACreatePdfSagaHandler(IDocumentSession session,
										   ILogger logger)
		{
			_session = session;
			_logger = logger;
			// The request limit on the injected session is lifted.
			_session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
		}

		public override string Handle(I480_6ACreatePdfSaga saga)
		{
			// The saga's CompanyId is turned into the document key before the company is loaded.
			string stringId = _session.GetStringId<Company>(saga.CompanyId);
			Company company = _session.Load<Company>(stringId);
			Data.Entities.Application app = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

			// "0" is the first fixed progress milestone; "1", "99" and "100" follow at later
			// stages.
			_logger.Info("0", HubType.All);

			_contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6A_contractor.pdf");
			_employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6A_employer.pdf");
			// The batch folder is keyed by company name, year, form name and confirmation number.
			// The whole folder is zipped at the end.
			_tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, app.Year, "480.6A", saga.EFileConfirmationNumber);
			_individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
			_contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
			_employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
			// CreateDirectory does nothing for a folder that already exists, and existing files
			// are not removed.
			Directory.CreateDirectory(_tempPath);
			Directory.CreateDirectory(_contractorDestinationFileDir);
			Directory.CreateDirectory(_employerDestinationFileDir);
			Directory.CreateDirectory(_individualDestinationFileDir);
			
			return RunProcess(company, app.Year,saga);
		}

		private string RunProcess(Company company, string year,  I480_6ACreatePdfSaga saga)
		{
			// Pages are one-based for the search query; progress gets the zero-based page.
			int page = 1;
			int progress = 0;
			// Starts at 1 because "1" is sent just below, so the change check treats it as already
			// reported.
			int lastProgressReported = 1;
			// The keys FullContractor and FullEmployer are the names later passed to AddRecord,
			// each mapped to its combined PDF path.
			BatchGeneratePdfHelper helper = new BatchGeneratePdfHelper(
			new System.Collections.Generic.Dictionary<string, string>()
			{
				{ "FullContractor",
					Path.Combine(_contractorDestinationFileDir, "480.6A_contractor_copy.pdf")
				},
				{ "FullEmployer",
					Path.Combine(_employerDestinationFileDir, "480.6A_employer_copy.pdf")
				}
			});
			_logger.Info("1", HubType.All);

			// The licensing saga always runs here; a preview forces watermarks whatever it
			// returns.
			bool showWaterMarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga{Application = ModuleConfig.GetModuleConfigCurrent().Name}) || saga.Preview;

			Informative4806A_SearchQueryResult informativeSearchResult;
			do
			{
				informativeSearchResult = Bus.Query<Informative4806A_SearchQueryResult>(new Informative4806A_SearchQuery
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

				// Total of zero makes the run throw, with the string as the exception message,
				// before any zip is created.
				if (informativeSearchResult.Total == 0)
					throw new Exception("UI_W2_Message_NoFormsToPrint");

				int index = 1;
				foreach (Informative4806A form in informativeSearchResult.Informative4806A)
				{
					var mapping = InformativeMapping.Map6AToPdf(form, company, showWaterMarks);
					// The same mapping feeds both the contractor and employer templates, so both
					// copies carry the same field values.
					byte[] contractorCopy = Generator.Generate(_contractorSourcePdfPath,
													I480_6APdfMapping.GetMaps(mapping), true, false).PdfData;
					var individualFilePath = BatchHelper.GetIndividualFilePath("480.6A", form.Contractor.FirstName,
					                                               form.Contractor.LastName,
					                                               _individualDestinationFileDir,
					                                               form.SerialNumber.ToString().PadLeft(9, '0'));
					File.WriteAllBytes(individualFilePath, contractorCopy);
					helper.AddRecord("FullContractor", contractorCopy, true);

					byte[] employerCopy = Generator.Generate(_employerSourcePdfPath,
												 I480_6APdfMapping.GetMaps(mapping), true, false).PdfData;

					helper.AddRecord("FullEmployer", employerCopy);


					// Inputs are the zero-based page, page size, position within the page and the
					// overall total.
					progress = BatchHelper.CalculateProgress(page - 1, 1024, index, informativeSearchResult.Total);
					// Only values from 3 to 98 that differ from the last one are sent; 0, 1, 99
					// and 100 are left to the fixed milestones.
					if (progress > 2 && progress <= 98 && lastProgressReported != progress)
					{
						_logger.Info(progress.ToString(), HubType.All);
						lastProgressReported = progress;
					}
					index++;
				}

				page++;
			} while (informativeSearchResult.Informative4806A.Count == 1024); // No need to do another search if all records were pulled
			// FlushRemaining runs after the last page and before the zip is built.
			helper.FlushRemaining();
			_logger.Info(99.ToString(), HubType.All);

			// The name combines year, cleaned company name, PREVIEW or the confirmation number,
			// and a timestamp. "hh" is a 12-hour hour with no AM/PM marker.
			string zipFilename = string.Format("480-6A_{0}_{1}_{2}_{3}.zip", year,
			                                   PathHelper.CleanCompanyName(company.Name),
			                                   saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber,
			                                   DateTime.Now.ToString("yyyyMMddhhmmss")
			                                   );

			string zipPath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFilename);
			var fastZip = new FastZip();
			// The recurse flag is true, so all three subfolders go into the archive; the empty
			// filter applies no file filtering.
			fastZip.CreateZip(zipPath, _tempPath, true, string.Empty);
			
			_logger.Info(100.ToString(), HubType.All);

			// Only the file name is returned; the zip itself sits in the forms backup folder.
			return zipFilename;
		}
	}
}
