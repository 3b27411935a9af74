/*
 * Builds the 480.7A informative PDFs for one company and packs them into a zip. Handle loads the
 * company and year, sets the template paths and creates the temp folders, then calls RunProcess.
 * RunProcess pages through the matching forms, renders a contractor and an employer copy of each,
 * and feeds them to a batch helper. It reports progress percentages through the logger and returns
 * the name of the zip built from the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.PdfMappings;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    /// <summary>
    /// Request message naming the company and the print options (preview, reprint, confirmation
    /// number, document type, address page).
    /// </summary>
    public class I480_7ACreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }

    public class I480_7ACreatePdfSagaHandler : SagaHandler<I480_7ACreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        /// <summary>
        /// These paths are set by Handle on every call and read by RunProcess, so RunProcess needs
        /// Handle to run first.
        /// </summary>
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7ACreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts the RavenDB per-session request cap so that a long batch on this session is
            // not stopped by the default limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override string Handle(I480_7ACreatePdfSaga saga)
        {
            var companyIdStr = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyIdStr);
            var application = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("0", HubType.Group);

            // The contractor and employer copies of this form come from two different templates.
            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7a_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7a_employer.pdf");

            // The folder is keyed by payer, year, form and confirmation number, so a rerun with
            // the same values reuses it and any leftover files get zipped too.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.7A", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");


            // The subfolders must exist before RunProcess writes into them; CreateDirectory leaves
            // existing folders alone.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7ACreatePdfSaga saga)
        {
            var currentPage = 1;
            var progress = 0;
            // The values 0, 1, 99 and 100 are logged by fixed calls; computed values are logged
            // only between 3 and 98.
            var lastReportedProgress = 1;

            // Records added under these two keys build the combined contractor and employer files
            // at these paths.
            var transaction = new BatchGeneratePdfHelper(new Dictionary<string, string>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7A_contractor_copy.pdf")},
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7A_employer_copy.pdf")}
            });

            _logger.Info("1", HubType.Group);

            // Preview always watermarks; otherwise the licensing saga decides, and
            // short-circuiting skips it in preview. It is evaluated once per batch.
            bool showWatermarks = saga.PrintOptions.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            Informative4807A_SearchQueryResult query;
            do
            {
                var paging = new InformativePagingModel {currentPage = currentPage, status = "All", pageSize = 1024};

                // Only forms with a serial number are fetched. Outside preview the results are
                // filtered by confirmation number, and only a reprint passes the saga's number; a
                // first print passes an empty string.
                query = Bus.Query<Informative4807A_SearchQueryResult>(new Informative4807A_SearchQuery
                {
                    CompanyId = company.Id,
                    DocumentType = saga.PrintOptions.DocumentType,
                    OnlyFormsWithSerialNumber = true,
                    FilterByEFileConfirmationId = !saga.PrintOptions.Preview,
                    EFileConfirmationNumber = saga.PrintOptions.Reprint ? saga.PrintOptions.EFileConfirmationNumber : string.Empty,
                    PagingModel = paging
                });

                // Total is checked on every page, so an empty later page passes as long as matches
                // exist.
                if (query.Total == 0)
                {
                    var exception = new Exception("UI_W2_Message_NoFormsToPrint");
                    throw exception;
                }

                var j = 1;

                foreach (var informative in query.Informative4807A)
                {
                    // On a first real print each form takes the saga's confirmation number;
                    // preview and reprint keep the stored value.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // DELETED is stamped only when the form has a non-blank confirmation number
                    // and the Deleted type.
                    bool isDeleted = !string.IsNullOrWhiteSpace(informative.EFileConfirmationNumber) && informative.DocumentType == DocumentType.Deleted;
                    var contractorPdfData = Generator.Generate(
                        _contractorSourcePdfPath,
                        I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative, company, showWatermarks))).PdfData;
                    var employerPdfData = Generator.Generate(
                        _employerSourcePdfPath,
                        I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative, company, showWatermarks))).PdfData;

                    if (isDeleted)
                    {
                        contractorPdfData = Watermarker.Stamp(contractorPdfData, "DELETED", RgbColor.Red);
                        employerPdfData = Watermarker.Stamp(employerPdfData, "DELETED", RgbColor.Red);
                    }

                    // Only the contractor copy is also written as its own file in the Individual
                    // folder.
                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.7A", informative, _individualDestinationFileDir), contractorPdfData);

                    transaction.AddRecord("FullContractor", contractorPdfData, true);

                    // The envelope address page is added to the contractor output right after that
                    // form's copy.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressPrintOutput = PdfEngine.Generator.Generate(
                            _addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(informative.Contractor, false, informative.EFileConfirmationNumber))
                            );

                        transaction.AddRecord("FullContractor", addressPrintOutput .PdfData, false);
                    }

                    transaction.AddRecord("FullEmployer", employerPdfData, false);

                    // Gets the form's place in the batch from the earlier page count, the page
                    // size of 1024, the 1-based index j and the total.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, j, query.Total);

                    // Each changed percentage is sent once, and values above 98 are held back for
                    // the fixed markers.
                    if (progress > 2 && progress <= 98 && lastReportedProgress != progress)
                    {
                        _logger.Info(progress.ToString(CultureInfo.InvariantCulture), HubType.Group);
                        lastReportedProgress = progress;
                    }

                    j++;
                }

                // The loop repeats while a page comes back full. With 2048 forms, pages 1 and 2
                // are full and page 3 is empty, which ends the loop.
                currentPage++;

            } while (query.Informative4807A.Count == 1024);

            // Runs only on a first real print, and only after every form has rendered; an
            // exception above skips it.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // Must run before zipping, because the archive takes whatever the temp folder holds at
            // that moment.
            transaction.FlushRemaining();

            _logger.Info("99", HubType.Group);

            // Example: 480-7A_<year>_<cleaned payer>_PREVIEW_<local timestamp>.zip for a preview.
            string zipFileName = $"480-7A_{year}_{PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company))}_{(saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber)}_{DateTime.Now:yyyyMMddhhmmss}.zip";
            string outputFilePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFileName);
            var fastZip = new ICSharpCode.SharpZipLib.Zip.FastZip();
            // Recursive with an empty filter, so every file under the temp folder, in all three
            // subfolders, goes into the archive.
            fastZip.CreateZip(outputFilePath, _tempPath, true, string.Empty);



            _logger.Info("100", HubType.Group);

            // Only the name is returned; the archive is under the forms backup path.
            return zipFileName;
        }
    }
}
