/*
 * Renders the 480.7F informative forms for one company into PDFs and returns the name of a zip
 * that holds them. It reuses the 7E search query, result type and field mapping, but fills a
 * single 480_7F template, so each form yields one copy. Handle sets the template paths and a temp
 * folder with Individual and Contractor Copy subfolders in fields that RunProcess reads
 * afterwards. RunProcess pages through forms filtered by document type, writes each copy as its
 * own file and appends it, with an optional envelope page, to one combined PDF. It saves on a
 * final run, then zips the temp folder into the forms backup path.
 */
using ICSharpCode.SharpZipLib.Zip;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay19.Infrastructure.Utils;
using RalmeVia.Module.PRPay19.Mappings;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Module.PRPay19.PdfMappings;
using RalmeVia.Utils.Exceptions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    /// <summary>
    /// Request naming the company and the print options; isPayeeType is declared but no template
    /// choice here reads it.
    /// </summary>
    public class I480_7FCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
        public bool isPayeeType { get; set; }
    }

    public class I480_7FCreatePdfSagaHandler : SagaHandler<I480_7FCreatePdfSaga, string>
    {
        /// <summary>
        /// Loads the company, and on a final run saves the confirmation numbers assigned to forms.
        /// </summary>
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        /// <summary>
        /// Set per call in Handle and read by RunProcess; there is no employer copy path here.
        /// </summary>
        private string _sourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7FCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;

            // Lifts the session's request cap for long batch runs.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_7FCreatePdfSaga saga)
        {
            var companyFullId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyFullId);

            var application = Bus.Query<Application>(new ApplicationQuery());

            // Progress strings on the InformativeBatch hub: 0 here, 1 after setup, 3 to 98 while
            // rendering, 99 after flushing and 100 after zipping.
            _logger.Info("0", HubType.InformativeBatch);

            _sourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(),
                "PDF", @"480_7F.pdf");

            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.7F", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");

            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(),
                "PDF", @"w2_address_window_envelope.pdf");

            // CreateDirectory tolerates existing folders.
            Directory.CreateDirectory(_tempPath);

            Directory.CreateDirectory(_contractorDestinationFileDir);

            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7FCreatePdfSaga saga)
        {
            Informative4807E_SearchQueryResult informatives;

            // Pages are 1-based; the loop ends after the first page holding fewer than 1024 forms.
            // With 1024 forms, a second query returns an empty page.
            int currentPage = 1;
            const int PageSize = 1024;

            int progress = 0;
            int lastProgress = 1;

            // A single combined output; AddRecord calls below use this key.
            var pages = new Dictionary<string, string>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, @"480.7F_copy.pdf")},
            };

            BatchGeneratePdfHelper pdfBatchGenerator = new BatchGeneratePdfHelper(pages);

            _logger.Info("1", HubType.InformativeBatch);

            // In a preview the watermark saga is skipped, because Preview already makes the result
            // true.
            var showWatermark = saga.PrintOptions.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            });

            do
            {
                // Unlike the 7E run, this query filters by document type and never by e-file
                // confirmation, so preview, reprint and final runs all fetch the same set of
                // serial-numbered forms.
                informatives = Bus.Query<Informative4807E_SearchQueryResult>(new Informative4807E_SearchQuery
                {
                    CompanyId = company.Id,
                    DocumentType = saga.PrintOptions.DocumentType,
                    FilterByDocumentType = true,
                    OnlyFormsWithSerialNumber = true,
                    FilterByEFileConfirmationId = false,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = currentPage,
                        status = "All",
                        pageSize = PageSize
                    }
                });

                // Checked on each page; throws a message key.
                if (informatives.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                int docCount = 1;

                foreach (var informative in informatives.Informative4807E)
                {
                    // A final run stamps this run's confirmation number on each form; SaveChanges
                    // below runs under the same condition.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // The "DELETED" stamp needs both the Deleted type and a non-blank confirmation
                    // number.
                    bool deleted = !string.IsNullOrWhiteSpace(informative.EFileConfirmationNumber)
                                   && informative.DocumentType == DocumentType.Deleted;

                    var pdf = Generator.Generate(_sourcePdfPath,
                        I480_7EPdfMapping.GetMaps(InformativeMapping.Map7EToPdf(informative, company, showWatermark)), true, false);

                    byte[] pdfData = pdf.PdfData;

                    if (deleted)
                    {
                        pdfData = Watermarker.Stamp(pdfData, "DELETED", RgbColor.Red, false);
                    }

                    // Individual PDF
                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.7F", informative, _individualDestinationFileDir), pdfData);

                    // Full Contractor PDF
                    pdfBatchGenerator.AddRecord("FullContractor", pdfData);

                    // Add address when it's configured
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        // When enabled, the envelope page follows that form's copy in the combined
                        // PDF.
                        var pdfAddress = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                                      AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(informative.Contractor, false, informative.EFileConfirmationNumber)), true, false);

                        pdfBatchGenerator.AddRecord("FullContractor", pdfAddress.PdfData, false);
                    }

                    // Inputs are the completed pages (currentPage - 1), the page size, the 1-based
                    // position in this page and the total.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, PageSize, docCount, informatives.Total);

                    // Logs only changed values from 3 to 98.
                    if (progress > 2 && progress <= 98)
                    {
                        if (lastProgress != progress)
                        {
                            _logger.Info(progress.ToString(), HubType.InformativeBatch);
                            lastProgress = progress;
                        }
                    }

                    docCount++;
                }

                currentPage++;

            } while (informatives.Informative4807E.Count == PageSize);

            // Preview and reprint runs leave stored data unchanged.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // Runs before zipping so whatever the batch helper holds is written out first.
            pdfBatchGenerator.FlushRemaining();

            _logger.Info("99", HubType.InformativeBatch);

            // The name takes the form "480-7F_<year>_<cleaned payer name>_<confirmation number or
            // PREVIEW>_<yyyyMMddhhmmss>.zip".
            string fileName = string.Format("480-7F_{0}_{1}_{2}_{3}.zip",
                                            year,
                                            PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                                            saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber,
                                            DateTime.Now.ToString("yyyyMMddhhmmss"));

            string filePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);

            var fastZip = new FastZip();

            // Recursive with an empty filter, so every file under the temp folder is included.
            fastZip.CreateZip(filePath, _tempPath, true, String.Empty);

            _logger.Info("100", HubType.InformativeBatch);

            // Returns only the file name; the zip sits in the forms backup path.
            return fileName;
        }
    }
}
