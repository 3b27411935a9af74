/*
 * Produces W-2 PDFs for a company, either as a short preview or as a full print batch packed into
 * a zip. Handle sets template paths and a batch temp folder built from the company name, year and
 * confirmation number, then creates the output folders. A non-blank confirmation number sends
 * control to RunProcess; otherwise Preview runs. Both fill templates with Generator.Generate using
 * maps from W2Mapping and W2PdfMapping, and report progress as percentage strings through the
 * logger on HubType.Forms. The path fields are written in Handle and read by both paths, so Handle
 * must set them before either runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FluentValidation;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay15.Config;
using RalmeVia.Module.PRPay15.CQRS.Commands;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay15.Infrastructure.Utils;
using RalmeVia.Module.PRPay15.Mappings;
using RalmeVia.Module.PRPay15.Models;
using RalmeVia.Module.PRPay15.PdfMappings;
using RalmeVia.Module.PRPay15.Validators;
using RalmeVia.Module.PRPay15.Validators.W2;
using RalmeVia.Utils.Helpers;
using PdfEngine;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Json.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class W2CreatePdfSagaHandler : SagaHandler<W2CreatePdfSaga, String>
    {
        /// <summary>
        /// Loads the Company and, after a first print, saves the confirmation number and Submitted
        /// flag set on each W2.
        /// </summary>
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        /// <summary>
        /// Template locations under the application's PDF folder; the three employee layouts differ
        /// by paper arrangement, and the employer copy has its own template.
        /// </summary>
        private string _employeeNormalSourcePdfPath;
        private string _employeeLegalSourcePdfPath;
        private string _employeeTwoUpSourcePdfPath;
        private string _employerSourcePdfPath;

        /// <summary>
        /// Output folders under _tempPath; RunProcess zips the whole _tempPath tree, so everything
        /// written here ends up in the archive.
        /// </summary>
        private string _individualDestinationFileDir;
        private string _employeeDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;

        public W2CreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts the client's per-session request cap so that long runs of requests on this
            // session are not stopped partway.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(W2CreatePdfSaga saga)
        {
            // Turns the saga's company id into the document id form that Load expects.
            String companyDocumentId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyDocumentId);
            Application app = Bus.Query<Application>(new ApplicationQuery());

			// Progress markers are sent as text percentages; "0" marks the start of a run.
			_logger.Info("0", HubType.Forms, null);

			_employeeNormalSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_empleado.pdf");
            _employeeTwoUpSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_2up.pdf");
            _employeeLegalSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_legal.pdf");

            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_patrono.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, app.Year, "W2", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _employeeDestinationFileDir = Path.Combine(_tempPath, "Employee Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            // The employee and employer folders are always needed, but the Individual folder is
            // created only when individual files are requested.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_employeeDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);

            if (saga.PrintOptions.CreateIndividualPdfFiles && !Directory.Exists(_individualDestinationFileDir))
            {
                Directory.CreateDirectory(_individualDestinationFileDir);
            }

            // A confirmation number means a real filing batch; without one, only a preview is
            // built.
            if (!string.IsNullOrWhiteSpace(saga.PrintOptions.EFileConfirmationNumber))
                return RunProcess(company, app.Year, saga);

            return Preview(company, saga);
        }

        /// <summary>
        /// Builds a single merged PDF from the first page of at most 20 forms and writes it into
        /// the employer folder under a name stamped with the current ticks, so repeated previews do
        /// not overwrite each other. It returns the full file path.
        /// </summary>
        private string Preview(Company company, W2CreatePdfSaga saga)
        {
            var currentPercentageDone = 0;
            var lastReportedPercentage = 0;
			var destination = Path.Combine(_employerDestinationFileDir, string.Format("w2_preview_{0}.pdf", DateTime.Now.Ticks));
			var generatedPdfs = new List<byte[]>(20);

			// Stays null if the layout matches none of the three cases.
			string sourcePdf = null;
			switch (saga.PrintOptions.FormLayoutOptions)
			{
				case W2LayoutOptions.Normal:
					sourcePdf = _employeeNormalSourcePdfPath;
					break;
				case W2LayoutOptions.Legal:
					sourcePdf = _employeeLegalSourcePdfPath;
					break;
				case W2LayoutOptions.TwoUp:
					sourcePdf = _employeeTwoUpSourcePdfPath;
					break;
			}

			_logger.Info("1", HubType.Forms, null);

			// Only page 1 with a page size of 20 is requested, so a preview never shows more than
			// 20 forms.
			var preview = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
			{
				CompanyId = company.Id,
				PagingModel = new W2PagingModel
				{
					currentPage = 1,
					orderBy = saga.PrintOptions.FormSortOptions.ToString(),
					status = W2ShowOptions.All.ToString(),
					pageSize = 20
				}
			});

			foreach (var w2 in preview.W2S)
			{
				// Preview always passes true for the mapping flag that RunProcess takes from
				// ShouldShowWatermarksSaga.
				byte[] pdf = Generator.Generate(sourcePdf, W2PdfMapping.GetMaps(W2Mapping.MapW2ToPdf(w2, company, true)), true, false).PdfData;

				generatedPdfs.Add(pdf);

				// In the Normal layout each form is added twice, so it appears on two consecutive
				// entries of the merged file.
				if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal)
					generatedPdfs.Add(pdf);

				currentPercentageDone = BatchHelper.CalculateProgress(0, 20, 1, preview.Total);

				// Only values from 3 through 98 are logged, and only when they change; this leaves
				// the fixed markers such as 1, 51, 75 and 100 to the surrounding steps.
				if (currentPercentageDone > 2 && currentPercentageDone <= 98 && lastReportedPercentage != currentPercentageDone)
				{
					_logger.Info(currentPercentageDone.ToString(), HubType.Forms, null);
					lastReportedPercentage = currentPercentageDone;
				}
			}

			_logger.Info("51", HubType.Forms, null);

			// The forms are merged in memory, which suits the preview's limit of 20 forms.
			var mergepdf = BatchGeneratePdfHelper.MergeSmallBatch(generatedPdfs);

			_logger.Info("75", HubType.Forms, null);

			File.WriteAllBytes(destination, mergepdf);

			_logger.Info("100", HubType.Forms, null);

			return destination;
        }

        /// <summary>
        /// Pages through every form that has a serial number and matches the confirmation filter,
        /// 1024 at a time. For each form it builds an employee copy and an employer copy,
        /// optionally an individual file, and places the copies into either the full files or the
        /// inactive files. On a first print it stamps the forms and saves them. It then zips the
        /// temp folder into the forms backup path and returns only the zip file name.
        /// </summary>
        private string RunProcess(Company company, string year, W2CreatePdfSaga saga)
        {
            W2SearchQueryResult w2QueryResult;
            var takePage = 1;
            var currentPercentageDone = 0;
            var lastReportedPercentage = 1;

            // Maps the keys used by AddRecord to the four combined output files; records are
            // buffered by the helper until FlushRemaining.
            var newPdfHelper = new BatchGeneratePdfHelper(new Dictionary<String, String>()
            {
                {"FullEmployee", Path.Combine(_employeeDestinationFileDir, "w2_employee_copy.pdf")},
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "w2_employer_copy.pdf")},
                {"InactiveEmployee", Path.Combine(_employeeDestinationFileDir, "w2_inactives_employee_copy.pdf")},
                {"InactiveEmployer", Path.Combine(_employerDestinationFileDir, "w2_inactives_employer_copy.pdf")}
            });

            _logger.Info("1", HubType.Forms, null);

            // The result becomes the flag passed to MapW2ToPdf for every copy in this batch.
            var showOnlyPoints = Bus.Execute<bool>(new ShouldShowWatermarksSaga
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            });

            string sourcePDFToBeUsedForEmployeeRecipientSheet = null;
            switch (saga.PrintOptions.FormLayoutOptions)
            {
                case W2LayoutOptions.Normal:
                    sourcePDFToBeUsedForEmployeeRecipientSheet = _employeeNormalSourcePdfPath;
                    break;
                case W2LayoutOptions.Legal:
                    sourcePDFToBeUsedForEmployeeRecipientSheet = _employeeLegalSourcePdfPath;
                    break;
                case W2LayoutOptions.TwoUp:
                    sourcePDFToBeUsedForEmployeeRecipientSheet = _employeeTwoUpSourcePdfPath;
                    // The 2-up layout also ships an instructions PDF in the employee folder; true
                    // overwrites any copy left from an earlier run.
                    File.Copy(Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_2up-instructions.pdf"), Path.Combine(_employeeDestinationFileDir, "_w2-instructions.pdf"), true);
                    break;
            }

            string sourcePDFToBeUsedForEmployeeForIndividualSheet = null;
            switch (saga.PrintOptions.IndividualFormLayout)
            {
                case W2LayoutOptions.Normal:
                    sourcePDFToBeUsedForEmployeeForIndividualSheet = _employeeNormalSourcePdfPath;
                    break;
                case W2LayoutOptions.Legal:
                    sourcePDFToBeUsedForEmployeeForIndividualSheet = _employeeLegalSourcePdfPath;
                    break;
                case W2LayoutOptions.TwoUp:
                    sourcePDFToBeUsedForEmployeeForIndividualSheet = _employeeTwoUpSourcePdfPath;
                    // This copy goes into the Individual folder, which exists only when
                    // CreateIndividualPdfFiles is set, so the copy is made only then.
                    if (saga.PrintOptions.CreateIndividualPdfFiles)
                        File.Copy(Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_2up-instructions.pdf"), Path.Combine(_individualDestinationFileDir, "_w2-instructions.pdf"), true);
                    break;
            }

            do
            {
                // On a reprint the query selects forms carrying the given confirmation number; on
                // a first print it passes an empty string for that filter.
                w2QueryResult = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    FilterByEFileConfirmationId = true,
                    EFileConfirmationNumber = saga.PrintOptions.Reprint ? saga.PrintOptions.EFileConfirmationNumber : string.Empty,
                    PagingModel = new W2PagingModel
                    {
                        currentPage = takePage,
                        orderBy = saga.PrintOptions.FormSortOptions.ToString(),
                        status = W2ShowOptions.All.ToString(),
                        pageSize = 1024
                    }
                });

                // If the query reports no matching forms, the batch stops with this message key
                // before anything is saved.
                if (w2QueryResult.Total == 0)
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                var k = 1;
                foreach (W2 w2 in w2QueryResult.W2S)
                {

                    // Forms are stamped in memory here, but SaveChanges runs only after every page
                    // has been read. This keeps the filtered set from shifting while pages are
                    // fetched by page number.
                    if (!saga.PrintOptions.Reprint)
                    {
                        w2.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                        w2.Submitted = true;
                    }

                    var pdf = Generator.Generate(sourcePDFToBeUsedForEmployeeRecipientSheet,
                                                    W2PdfMapping.GetMaps(W2Mapping.MapW2ToPdf(w2, company, showOnlyPoints)), true, false).PdfData;

                    // The employer copy always uses the employer template, whatever layout is
                    // chosen for the employee copy.
                    byte[] employerPdf = Generator.Generate(_employerSourcePdfPath, W2PdfMapping.GetMaps(W2Mapping.MapW2ToPdf(w2, company, showOnlyPoints)), true, false).PdfData;
                    if (saga.PrintOptions.CreateIndividualPdfFiles)
                    {
                        // Individual files use their own layout choice, and the serial number is
                        // zero-padded to 9 digits, so 1234 becomes "000001234".
                        File.WriteAllBytes
                            (
                                BatchHelper.GetIndividualFilePath(w2, _individualDestinationFileDir, w2.SerialNumber.ToString().PadLeft(9, '0')),
                                Generator.Generate(sourcePDFToBeUsedForEmployeeForIndividualSheet,
                                                      W2PdfMapping.GetMaps(W2Mapping.MapW2ToPdf(w2, company, showOnlyPoints)), true, false).PdfData);
                    }

                    // Inactive employees go to the separate inactive files only when that option
                    // is on; otherwise every form goes to the full files.
                    if (saga.PrintOptions.CreateSeparatePdfForInactive && w2.Data.InactiveEmployee)
                    {
                        newPdfHelper.AddRecord("InactiveEmployee", pdf, saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal);
                        newPdfHelper.AddRecord("InactiveEmployer", employerPdf, false);
                    }
                    else
                    {
                        newPdfHelper.AddRecord("FullEmployee", pdf, saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal);
                        newPdfHelper.AddRecord("FullEmployer", employerPdf, false);
                    }
                    // k is the 1-based position within the current page, and takePage - 1 counts
                    // the pages already finished.
                    currentPercentageDone = BatchHelper.CalculateProgress(takePage - 1, 1024, k, w2QueryResult.Total);

                    if (currentPercentageDone > 2 && currentPercentageDone <= 98 && lastReportedPercentage != currentPercentageDone)
                    {
                        _logger.Info(currentPercentageDone.ToString(), HubType.Forms, null);
                        lastReportedPercentage = currentPercentageDone;
                    }
                    k++;
                }
                takePage++;
            } while (w2QueryResult.W2S.Count == 1024);
			if (!saga.PrintOptions.Reprint)
				_session.SaveChanges();


            // Writes any records the helper still holds into their output files before the folder
            // is zipped.
            newPdfHelper.FlushRemaining();

            _logger.Info("99", HubType.Forms, null);

            // Waits for indexes to catch up so that later searches see the saved confirmation
            // numbers and Submitted flags.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            // The name joins the year, the cleaned company name, the confirmation number and a
            // yyyyMMddhhmmss timestamp.
            var zipFilename = String.Format("W2{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(company.Name), saga.PrintOptions.EFileConfirmationNumber, DateTime.Now.ToString("yyyyMMddhhmmss"));
            var zipPath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFilename);
            // The true argument recurses into subfolders, so the Employee Copy, Employer Copy and
            // Individual folders are all packed.
            new FastZip().CreateZip(zipPath, _tempPath, true, String.Empty);
            _logger.Info("100", HubType.Forms, null);

            return zipFilename;
        }
    }
}
