/*
 * Produces the 480.7D PDF batch for one company as a zip. I480_7DCreatePdfSaga carries the company
 * id and print options. Its handler's Handle loads the company and this machine's Application,
 * fills the path fields and creates the output folders. RunProcess then uses those fields to page
 * through the company's 480.7D forms 1024 at a time, render each one, write per-form and combined
 * PDFs, and zip the temp folder into the forms backup path. Progress goes out through the logger
 * as numeric strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Utils;
using Raven.Client.Linq;
using ICSharpCode.SharpZipLib.Zip;
using simplyCQRS.Saga;
using Raven.Client;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    public class I480_7DCreatePdfSaga : ISaga
    {
        /// <summary>
        /// Passed through GetStringId for Company before the company is loaded.
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// Preview, Reprint, confirmation number, document type and the address-page choice all
        /// come from here.
        /// </summary>
        public InformativesPrintModel PrintOptions { get; set; }
    }

    public class I480_7DCreatePdfSagaHandler : SagaHandler<I480_7DCreatePdfSaga, string>
    {
        #region Fields

        private readonly IDocumentSession _session;

        private readonly ILogger _logger;

        private string _sourcePdfPath;

        private string _individualDestinationFileDir;

        private string _contractorDestinationFileDir;

        private string _employerDestinationFileDir;

        /// <summary>
        /// Batch folder holding Individual, Contractor Copy and Employer Copy; it is zipped as a
        /// whole.
        /// </summary>
        private string _tempPath;

        private string _addressWindowEnvelopeSourcePdfPath;

        #endregion

        #region Constructor

        public I480_7DCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts RavenDB's per-session request cap, because the paging loop runs many requests.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        #endregion

        #region Interface Implementations

        public override string Handle(I480_7DCreatePdfSaga saga)
        {
            string companyDocumentId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyDocumentId);

            Application application = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("0", HubType.Forms_PR_Txt_File);

            // One template serves both the contractor copy and the employer copy.
            _sourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7D.pdf");
            // The folder depends on the payer name, the year, the 480.7D label and the
            // confirmation number.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year,
                "480.7D", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7DCreatePdfSaga saga)
        {
            // Pages are 1-based. previousProgress starts at 1, which is below any value that can
            // be logged.
            var currentPage = 1;
            var progress = 0;
            var previousProgress = 1;
            var batchGenerateHelper = new BatchGeneratePdfHelper(new Dictionary<string, string> { { "FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7D_contractor_copy.pdf") }, { "FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7D_employer_copy.pdf") } });

            _logger.Info("1", HubType.Forms_PR_Txt_File);

            // Watermarks are forced in preview; ShouldShowWatermarksSaga runs only outside
            // preview, because || short-circuits.
            var applyWatermark = saga.PrintOptions.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga() { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            Informative4807D_SearchQueryResult queryResult;

            do
            {
                // Requests 1024 serial-numbered forms per page. A non-preview run filters by
                // confirmation number, passing the saga's number on reprint and an empty one for a
                // first print.
                queryResult = Bus.Query<Informative4807D_SearchQueryResult>(new Informative4807D_SearchQuery()
                {
                    CompanyId = company.Id,
                    DocumentType = saga.PrintOptions.DocumentType,
                    OnlyFormsWithSerialNumber = true,
                    FilterByEFileConfirmationId = !saga.PrintOptions.Preview,
                    EFileConfirmationNumber = saga.PrintOptions.Reprint ? saga.PrintOptions.EFileConfirmationNumber : string.Empty,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = currentPage,
                        status = "All",
                        pageSize = 1024
                    }
                });

                // An empty result set stops the run with this exception before any PDF is written.
                if (queryResult.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;

                foreach (var informative480 in queryResult.Informative4807D)
                {
                    // Only a first final print writes the confirmation number onto the forms.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative480.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // In preview without a stored number, a Deleted form prints without the
                    // DELETED stamp.
                    var isDeletedForm = !string.IsNullOrWhiteSpace(informative480.EFileConfirmationNumber) && informative480.DocumentType == DocumentType.Deleted;

                    var contractorPdfReport = Generator.Generate(_sourcePdfPath, I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative480, company, applyWatermark)), true, false).PdfData;
                    // Uses the same template and the same mapping as the contractor copy, rendered
                    // a second time.
                    var employerPdfReport = Generator.Generate(_sourcePdfPath, I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative480, company, applyWatermark)), true, false).PdfData;

                    if (isDeletedForm)
                    {
                        contractorPdfReport = Watermarker.Stamp(contractorPdfReport, "DELETED", RgbColor.Red, false);
                        employerPdfReport = Watermarker.Stamp(employerPdfReport, "DELETED", RgbColor.Red, false);
                    }

                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.7D", informative480, _individualDestinationFileDir), contractorPdfReport);

                    batchGenerateHelper.AddRecord("FullContractor", contractorPdfReport, true);
                    // With an address page, an envelope page is appended right after each
                    // contractor copy in the combined contractor file.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var windowEnvelopePdfReport = Generator.Generate(_addressWindowEnvelopeSourcePdfPath, AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(informative480.Contractor, false, informative480.EFileConfirmationNumber)), true, false);
                        batchGenerateHelper.AddRecord("FullContractor", windowEnvelopePdfReport.PdfData, false);
                    }

                    batchGenerateHelper.AddRecord("FullEmployer", employerPdfReport, false);

                    // Logged only when the value lies in 3..98 and differs from the last one
                    // logged, which keeps 0, 1, 99 and 100 for the fixed milestones.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, index, queryResult.Total);
                    if (progress > 2 && progress <= 98 && previousProgress != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.Forms_PR_Txt_File);
                        previousProgress = progress;
                    }
                    index++;
                }

                // The loop stops after the first page shorter than 1024; for example, 1030 forms
                // give pages of 1024 and 6.
                currentPage++;
            } while (queryResult.Informative4807D.Count == 1024);

            // Only a first final print saves, since only then did the loop change confirmation
            // numbers.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // Must run before zipping so the combined PDFs are complete on disk.
            batchGenerateHelper.FlushRemaining();

            _logger.Info("99", HubType.Forms_PR_Txt_File);

            // Built from the 480-7D label, the year, the cleaned payer name, PREVIEW or the
            // confirmation number, and a local yyyyMMddhhmmss timestamp with a 12-hour hh.
            var zipFileName = string.Format("480-7D_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)), saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber, DateTime.Now.ToString("yyyyMMddhhmmss"));
            var zipOutputFile = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFileName);

            var fastZip = new FastZip();
            // The whole temp tree, subfolders included, goes into the zip, since recursion is on
            // and the filter is empty.
            fastZip.CreateZip(zipOutputFile, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.Forms_PR_Txt_File);
            
            // Callers get the bare file name, not the full backup path.
            return zipFileName;
        }

        #endregion
    }
}
