/*
 * Renders the 480.6SP informative forms for one company into PDFs and returns the name of a zip
 * that holds them. Handle loads the company and the application settings, then fills the path
 * fields: the two templates, the envelope template, and a temp folder with Individual, Contractor
 * Copy and Employer Copy subfolders. RunProcess depends on those fields being set first. It pages
 * through the matching forms 1024 at a time, writes each contractor copy to its own file and
 * appends contractor and employer copies to combined PDFs. On a final run it saves the session,
 * then zips the whole temp folder into the forms backup path and reports progress through the
 * logger.
 */
using ICSharpCode.SharpZipLib.Zip;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay19.Data.Entities.W2;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay19.PdfMappings;
using RalmeVia.Utils.Exceptions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using RalmeVia.Module.PRPay19.Mappings;
using RalmeVia.Module.PRPay19.Infrastructure.Utils;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    /// <summary>
    /// Request naming the company and the print options; the handler below returns the zip file
    /// name.
    /// </summary>
    public class I480_6SPCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }

    public class I480_6SPCreatePdfSagaHandler : SagaHandler<I480_6SPCreatePdfSaga, string>
    {
        /// <summary>
        /// Loads the company, and on a final run saves the confirmation numbers assigned during
        /// rendering.
        /// </summary>
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        /// <summary>
        /// These paths are set per call in Handle and read by RunProcess, so Handle must run before
        /// RunProcess.
        /// </summary>
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_6SPCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;

            // Lifts the session's request cap so a long batch run does not hit it.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_6SPCreatePdfSaga saga)
        {
            var companyFullId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyFullId);

            var application = Bus.Query<Application>(new ApplicationQuery());

            // Progress goes to the InformativeBatch hub as percentage strings: 0 here, 1 after
            // setup, 3 to 98 while rendering, 99 after flushing and 100 once the zip exists.
            _logger.Info("0", HubType.InformativeBatch);

            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), 
                "PDF", @"480_6sp_contractor.pdf");

            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), 
                "PDF", @"480_6sp_employer.pdf");

            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.6SP", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(),
                            "PDF", @"w2_address_window_envelope.pdf");

            // CreateDirectory succeeds when a folder already exists, so repeated runs with the
            // same temp key do not fail here.
            Directory.CreateDirectory(_tempPath);

            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);

            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_6SPCreatePdfSaga saga)
        {
            Informative4806SP_SearchQueryResult informatives;

            // Pages are 1-based and the loop repeats while a page comes back full. With 2500
            // forms, pages 1 to 3 hold 1024, 1024 and 452 forms, and the loop stops after page 3.
            // With exactly 2048 forms, a third query runs and returns an empty page.
            int currentPage = 1;
            const int PageSize = 1024;

            int progress = 0;
            // lastProgress starts at 1, and only values from 3 to 98 are logged, so the first
            // logged rendering value is whatever first falls in that range.
            int lastProgress = 1;

            // The keys name the combined outputs, and every AddRecord call must use one of them.
            var pages = new Dictionary<string, string>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, @"480.6sp_contractor_copy.pdf")},
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, @"480.6sp_employer_copy.pdf")},
            };

            BatchGeneratePdfHelper pdfBatchGenerator = new BatchGeneratePdfHelper(pages);

            _logger.Info("1", HubType.InformativeBatch);

            // Here the watermark saga always runs, and a preview forces watermarks whatever it
            // returns.
            var showWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            }) || saga.PrintOptions.Preview;

            do
            {
                // Only forms with a serial number are fetched. Outside preview the query filters
                // by e-file confirmation, and only a reprint passes this run's confirmation
                // number; otherwise the number is empty.
                informatives = Bus.Query<Informative4806SP_SearchQueryResult>(new Informative4806SP_SearchQuery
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
                        pageSize = PageSize
                    }
                });

                // This check runs on every page and throws a message key rather than display text.
                if (informatives.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                int docCount = 1;

                foreach (var informative in informatives.Informative4806SP)
                {
                    // On a final run (neither reprint nor preview), each form takes this run's
                    // confirmation number; SaveChanges below runs under the same condition.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // Deleted forms are stamped only when they carry a non-blank confirmation
                    // number. In a preview, forms without a stored number are not stamped even if
                    // deleted.
                    bool deleted = !string.IsNullOrWhiteSpace(informative.EFileConfirmationNumber)
                                   && informative.DocumentType == DocumentType.Deleted;

                    // Both copies map the same informative in the same way and differ only in
                    // their template.
                    var pdfContractor = Generator.Generate(_contractorSourcePdfPath,
                        I480_6SPPdfMapping.GetMaps(InformativeMapping.Map6SPToPdf(informative, company, showWatermark)), true, false);

                    var pdfEmployer = Generator.Generate(_employerSourcePdfPath,
                        I480_6SPPdfMapping.GetMaps(InformativeMapping.Map6SPToPdf(informative, company, showWatermark)), true, false);

                    byte[] pdfDataContractor = pdfContractor.PdfData;
                    byte[] pdfDataEmployer = pdfEmployer.PdfData;

                    if (deleted)
                    {
                        // Both copies get a red "DELETED" stamp, so the individual file and both
                        // combined PDFs show it.
                        pdfDataContractor = Watermarker.Stamp(pdfDataContractor, "DELETED", RgbColor.Red, false);
                        pdfDataEmployer = Watermarker.Stamp(pdfDataEmployer, "DELETED", RgbColor.Red, false);
                    }

                    // Individual PDF
                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.6SP", informative, _individualDestinationFileDir), pdfDataContractor);

                    // Full Contractor PDF
                    pdfBatchGenerator.AddRecord("FullContractor", pdfDataContractor);

                    // Add address when it's configured
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        // The envelope page uses the contractor's address and the form's
                        // confirmation number, and follows that contractor's copy in the combined
                        // contractor PDF.
                        var pdfAddress = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                                      AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(informative.Contractor, false, informative.EFileConfirmationNumber)), true, false);

                        pdfBatchGenerator.AddRecord("FullContractor", pdfAddress.PdfData, false);
                    }

                    // Full Employer PDF
                    pdfBatchGenerator.AddRecord("FullEmployer", pdfDataEmployer, false);
                    
                    // currentPage - 1 counts the completed pages, and docCount is the 1-based
                    // position in the current page.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, PageSize, docCount, informatives.Total);

                    // Values already logged, and the values 0, 1, 99 and 100 reserved for fixed
                    // stages, are not sent again.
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

            } while (informatives.Informative4806SP.Count == PageSize);

            // Preview and reprint runs leave stored data untouched.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // Runs before zipping, so whatever the batch helper still holds is written into the
            // temp folder before the zip is built.
            pdfBatchGenerator.FlushRemaining();

            _logger.Info("99", HubType.InformativeBatch);

            // The name takes the form "480-6SP_<year>_<cleaned payer name>_<confirmation number or
            // PREVIEW>_<timestamp>.zip", with the timestamp in yyyyMMddhhmmss format.
            string fileName = string.Format("480-6SP_{0}_{1}_{2}_{3}.zip",
                                            year,
                                            PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                                            saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber,
                                            DateTime.Now.ToString("yyyyMMddhhmmss"));

            string filePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);

            var fastZip = new FastZip();

            // With recurse set to true and an empty filter, the zip takes every file in the temp
            // folder and its subfolders.
            fastZip.CreateZip(filePath, _tempPath, true, String.Empty);

            _logger.Info("100", HubType.InformativeBatch);

            // Only the name is returned; the zip itself sits in the forms backup path.
            return fileName;
        }
    }
}
