/*
 * Renders one company's 480.7C forms into a zip archive and returns the zip's file name. Handle
 * loads the company and the application year, stores separate contractor and employer template
 * paths and the output folders in fields, and creates the folders before handing off to
 * RunProcess, which depends on those fields. RunProcess pages the records 1024 at a time. Each
 * record is mapped once and filled into both templates, producing an individual contractor file
 * and pages appended to combined contractor and employer files. Filed records marked Deleted are
 * stamped on both copies. Finally the working folder is zipped, with progress logged as text
 * percentages.
 */
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using simplyCQRS.Saga;
using PdfEngine;
using System;
using System.Collections.Generic;
using System.IO;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using simplyCQRS;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using Raven.Client;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Logging;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_7CCreatePdfSagaHandler : SagaHandler<I480_7CCreatePdfSaga, string>
    {
        /// <summary>
        /// Used only to turn the saga's company id into a loaded Company.
        /// </summary>
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        /// <summary>
        /// Two templates here: the contractor and employer copies are rendered from different files
        /// with the same field maps.
        /// </summary>
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        /// <summary>
        /// Set by Handle and read by RunProcess; the handler keeps one run's paths in these fields.
        /// </summary>
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7CCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts RavenDB's per-session request cap to its maximum for this session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override String Handle(I480_7CCreatePdfSaga saga)
        {
            // GetStringId converts the raw id on the saga into the form that Load expects.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            var company = _session.Load<Company>(companyId);

            // The application year supplies both the working folder key and the year in the zip
            // name.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // Fixed steps logged as text: 0 here, 1 at start, 99 after flushing and 100 after
            // zipping; per-record values fall between them.
            _logger.Info("0", HubType.BatchPaymentFile); // Base

            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7C_contractor.pdf");

            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7C_employer.pdf");

            // Keyed by company name, year, form and confirmation number, with the confirmation
            // number used even in a preview; the subfolders below sit inside this folder.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, application.Year, "480.7C", saga.EFileConfirmationNumber);

            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");

            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");

            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            // Creating an existing folder is not an error, so leftovers from an earlier run with
            // the same key stay and are zipped with the new files.
            Directory.CreateDirectory(_tempPath);

            Directory.CreateDirectory(_contractorDestinationFileDir);

            Directory.CreateDirectory(_employerDestinationFileDir);

            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7CCreatePdfSaga saga)
        {
            Informative4807C_SearchQueryResult result;

            // 1-based page number sent to the query; progress is computed from page - 1 completed
            // pages.
            int page = 1;

            int progress = 0;

            // The last percentage logged; a repeat of it is skipped.
            int lastReport = 1;

            // The keys FullContractor and FullEmployer are the only targets used by AddRecord
            // below, each mapped to a combined file in its copy folder.
            var batchHelper = new BatchGeneratePdfHelper(new Dictionary<string, string>
                {
                    {"FullContractor" , Path.Combine(_contractorDestinationFileDir, "480.7C_contractor_copy.pdf")},
                    {"FullEmployer" , Path.Combine(_employerDestinationFileDir, "480.7C_employer_copy.pdf")},
                });

            _logger.Info("1", HubType.BatchPaymentFile); // Start Process

            // Check if watermark should be applied
            bool showWatermarks = saga.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

            // Watermarks are decided once for the run: always in a preview, otherwise by
            // ShouldShowWatermarksSaga. Each pass fetches up to 1024 records; a final run filters
            // by the saga's confirmation number and a preview does not.
            do
            {
                result = Bus.Query<Informative4807C_SearchQueryResult>(new Informative4807C_SearchQuery
                {
                    CompanyId = company.Id,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.EFileConfirmationNumber,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = page,
                        status = InformativeStatus.All.ToString(),
                        pageSize = 1024
                    }
                });

                // Runs on every page, so a page reporting a zero Total aborts the whole run with
                // the message key and nothing is zipped.
                if (result.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                // Position within the current page, starting at 1 and reset for each page.
                var index = 1;

                foreach (var i in result.Informative4807C)
                {
                    // True only when the record carries a non-blank confirmation number and is
                    // typed Deleted.
                    var isDeleted = !string.IsNullOrWhiteSpace(i.EFileConfirmationNumber) && i.DocumentType == DocumentType.Deleted;

                    var w2 = InformativeMapping.Map7CToPdf(i, company, showWatermarks);

                    // Both copies come from one mapped model through the same field maps, but from
                    // different templates.
                    var contractorFileContent = Generator.Generate(_contractorSourcePdfPath, I480_7CPdfMapping.GetMaps(w2)).PdfData;

                    var employerFileContent = Generator.Generate(_employerSourcePdfPath, I480_7CPdfMapping.GetMaps(w2)).PdfData;

                    if (isDeleted)
                    {
                        contractorFileContent = Watermarker.Stamp(contractorFileContent, "DELETED", RgbColor.Red);
                        employerFileContent = Watermarker.Stamp(employerFileContent, "DELETED", RgbColor.Red);
                    }
                    // Only the contractor copy is written as an individual file, named with the
                    // serial padded to nine digits, e.g. 42 becomes 000000042.
                    File.WriteAllBytes(
                        BatchHelper.GetIndividualFilePath("480.7C", i.Contractor.FirstName, i.Contractor.LastName, _individualDestinationFileDir, i.SerialNumber.ToString().PadLeft(9, '0')),
                        contractorFileContent);
                    // The form page goes in with true, while the address page and the employer
                    // copy use false.
                    batchHelper.AddRecord("FullContractor", contractorFileContent, true);
                    
                    // With an address page, the contractor's window-envelope page, built with
                    // isCompany false, directly follows that contractor's form in the combined
                    // contractor file only.
                    if (saga.HasAddressPage)
                    {
                        var addressOutput = Generator.Generate(_addressWindowEnvelopeSourcePdfPath, AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(i.Contractor, isCompany: false, confirmationNumber: i.EFileConfirmationNumber)));
                        batchHelper.AddRecord("FullContractor", addressOutput.PdfData, false);
                    }

                    batchHelper.AddRecord("FullEmployer", employerFileContent, false);

                    // For example, record 10 of page 3 passes (2, 1024, 10, Total); only results
                    // from 3 to 98 that differ from the last one logged are reported.
                    progress = BatchHelper.CalculateProgress(page - 1, 1024, index, result.Total);
                    if (progress > 2 && progress <= 98 && lastReport != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.BatchPaymentFile);
                        lastReport = progress;
                    }

                    index++;
                }

                // The loop repeats while a page is full at 1024 records, so a multiple of 1024
                // records costs one more query before a shorter page ends it.
                page++;

            }
            while (result.Informative4807C.Count == 1024);

            // Kept ahead of the zip step so the combined copies are finished on disk before the
            // folder is archived.
            batchHelper.FlushRemaining(); // Flush remaining records in the batch generator

            _logger.Info("99", HubType.BatchPaymentFile);

            // Parts: form, year, cleaned company name, PREVIEW or the confirmation number, then a
            // local time stamp with a 12-hour hour field.
            var filename = string.Format("480-7C_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(company.Name),
                                         saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber,
                                         DateTime.Now.ToString("yyyyMMddhhmmss"));
            var pathToZipFile = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), filename);

            // Recurses through the working folder, so all three copy folders are archived; the zip
            // lands in the forms backup folder.
            new FastZip().CreateZip( pathToZipFile, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.BatchPaymentFile);

            // Only the name is returned; the zip's full path is the forms backup path plus this
            // name.
            return filename;
        }
    }
}
