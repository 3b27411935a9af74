/*
 * Produces one company's 480.7 forms as a zip archive and returns the zip's file name. Handle
 * loads the company and the application year, sets contractor and employer template paths and the
 * output folders in fields, and creates those folders; RunProcess then uses the fields. Records
 * are fetched 1024 per page and mapped once each. Both templates are filled from that mapping,
 * giving an individual contractor file and pages added to combined contractor and employer files.
 * Filed records typed Deleted are stamped red. The working folder is zipped at the end, with
 * progress logged as text percentages.
 */
using PdfEngine;
using System;
using System.Collections.Generic;
using System.IO;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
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
    public class I480_7CreatePdfSagaHandler : SagaHandler<I480_7CreatePdfSaga, string>
    {
        /// <summary>
        /// Used only to resolve and load the company.
        /// </summary>
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        /// <summary>
        /// Separate templates for the contractor and employer copies, filled from the same mapped
        /// model.
        /// </summary>
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        /// <summary>
        /// Per-run state: Handle sets every path field before RunProcess reads them.
        /// </summary>
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7CreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Raises RavenDB's per-session request cap to its maximum for this session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override String Handle(I480_7CreatePdfSaga saga)
        {
            // GetStringId maps the saga's raw company id to the id form that Load takes.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            var company = _session.Load<Company>(companyId);

            // Its Year names the working folder and appears in the zip name.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // Text milestones: 0 here, 1 at start, 99 after flushing and 100 after zipping, with
            // per-record percentages in between.
            _logger.Info("0", HubType.BatchPaymentFile); // Base

            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7_contractor.pdf");

            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7_employer.pdf");

            // Keyed by company name, year, form and confirmation number, even for a preview; the
            // three copy folders are created inside it.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, application.Year, "480.7", saga.EFileConfirmationNumber);

            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");

            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");

            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            // An already existing folder is reused without error, so files left from an earlier
            // run with the same key are zipped along with the new ones.
            Directory.CreateDirectory(_tempPath);

            Directory.CreateDirectory(_contractorDestinationFileDir);

            Directory.CreateDirectory(_employerDestinationFileDir);

            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7CreatePdfSaga saga)
        {
            Informative4807_SearchQueryResult result;

            // 1-based page for the query; progress receives page - 1 as the count of finished
            // pages.
            int page = 1;

            int progress = 0;

            // Remembers the last percentage logged so an unchanged value is not logged again.
            int lastReport = 1;

            // AddRecord below targets only these two keys, each mapped to a combined file in its
            // copy folder.
            var batchHelper = new BatchGeneratePdfHelper(new Dictionary<string, string>
                {
                    {"FullContractor" , Path.Combine(_contractorDestinationFileDir, "480.7_contractor_copy.pdf")},
                    {"FullEmployer" , Path.Combine(_employerDestinationFileDir, "480.7_employer_copy.pdf")},
                });

            _logger.Info("1", HubType.BatchPaymentFile); // Start Process

            // Check if watermark should be applied
            bool showWatermarks = saga.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

            // Watermarking is settled once: a preview always has it, otherwise
            // ShouldShowWatermarksSaga decides. A final run filters by the saga's confirmation
            // number; a preview does not.
            do
            {
                result = Bus.Query<Informative4807_SearchQueryResult>(new Informative4807_SearchQuery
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

                // Evaluated on each page, so a zero Total on any page stops the run with the
                // message key before the zip is built.
                if (result.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                // 1-based record position within this page, restarting every page.
                var index = 1;

                foreach (var i in result.Informative4807)
                {
                    // Needs both a non-blank confirmation number and the Deleted type; a Deleted
                    // record without a number prints unstamped.
                    var isDeleted = !string.IsNullOrWhiteSpace(i.EFileConfirmationNumber) && i.DocumentType == DocumentType.Deleted;

                    var w2 = InformativeMapping.Map7ToPdf(i, company, showWatermarks);

                    // One mapped model and one set of field maps fill two different templates, one
                    // per copy.
                    var contractorFileContent = Generator.Generate(_contractorSourcePdfPath, I480_7PdfMapping.GetMaps(w2)).PdfData;

                    var employerFileContent = Generator.Generate(_employerSourcePdfPath, I480_7PdfMapping.GetMaps(w2)).PdfData;

                    if (isDeleted)
                    {
                        contractorFileContent = Watermarker.Stamp(contractorFileContent, "DELETED", RgbColor.Red);
                        employerFileContent = Watermarker.Stamp(employerFileContent, "DELETED", RgbColor.Red);
                    }
                    // Only the contractor copy gets an individual file, whose name uses the serial
                    // padded to nine digits, e.g. 7 becomes 000000007.
                    File.WriteAllBytes(
                        BatchHelper.GetIndividualFilePath("480.7", i.Contractor.FirstName, i.Contractor.LastName, _individualDestinationFileDir, i.SerialNumber.ToString().PadLeft(9, '0')),
                        contractorFileContent);
                    // true marks the form page; the address page and the employer copy are added
                    // with false.
                    batchHelper.AddRecord("FullContractor", contractorFileContent, true);
                    
                    // When requested, the contractor's envelope address page, built with isCompany
                    // false, is placed right after the form in the combined contractor file only.
                    if (saga.HasAddressPage)
                    {
                        var addressOutput = Generator.Generate(_addressWindowEnvelopeSourcePdfPath, AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(i.Contractor, isCompany: false, confirmationNumber: i.EFileConfirmationNumber)));
                        batchHelper.AddRecord("FullContractor", addressOutput.PdfData, false);
                    }

                    batchHelper.AddRecord("FullEmployer", employerFileContent, false);

                    // For example, record 1 of the first page passes (0, 1024, 1, Total); a result
                    // is logged only if it lies in 3 to 98 and differs from the last one logged.
                    progress = BatchHelper.CalculateProgress(page - 1, 1024, index, result.Total);
                    if (progress > 2 && progress <= 98 && lastReport != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.BatchPaymentFile);
                        lastReport = progress;
                    }

                    index++;
                }

                // Paging continues only after a full page of 1024, so 1024 records lead to a
                // second query and the loop ends on the first page holding fewer.
                page++;

            }
            while (result.Informative4807.Count == 1024);

            // Comes before zipping so the combined copies are complete when the folder is
            // archived.
            batchHelper.FlushRemaining(); // Flush remaining records in the batch generator

            _logger.Info("99", HubType.BatchPaymentFile);

            // Built from form, year, cleaned company name, PREVIEW or the confirmation number, and
            // a local time stamp whose hour uses a 12-hour clock.
            var filename = string.Format("480-7_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(company.Name),
                                         saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber,
                                         DateTime.Now.ToString("yyyyMMddhhmmss"));
            var pathToZipFile = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), filename);

            // Recursive, so every copy folder is included; the archive is written to the forms
            // backup folder, outside the folder being zipped.
            new FastZip().CreateZip( pathToZipFile, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.BatchPaymentFile);

            // Callers get the bare file name and must join it to the forms backup path to find the
            // zip.
            return filename;
        }
    }
}
