/*
 * Renders 480.6G informative forms for one company into PDFs and packs them into a zip in the
 * forms backup folder. Handle loads the company and the application year, sets the template and
 * output paths held in the fields, creates the folders, then calls RunProcess. RunProcess reads
 * forms through the bus 1024 at a time. Each form yields a per-form file plus pages added to
 * combined contractor and employer copies, with an optional address-window page. On a first print
 * it stamps the confirmation number on each form and saves the session, and progress goes to the
 * logger as percent strings from 0 to 100.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using RalmeVia.Module.PRPay19.Data.Enums;
using RalmeVia.Module.PRPay19.Infrastructure.Utils;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Module.PRPay19.Mappings;
using RalmeVia.Module.PRPay19.PdfMappings;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay19.Data.Entities;
using PdfEngine;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers.W2;
using Raven.Client;
using ICSharpCode.SharpZipLib.Zip;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    /// <summary>
    /// Returns the zip's file name, not its full path. The path fields are per-run state set by
    /// Handle, so RunProcess depends on Handle having run first.
    /// </summary>
    public class I480_6GCreatePdfSagaHandler : SagaHandler<I480_6GCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        //Files Paths
        private string _sourcePdfPath;

        //destination
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_6GCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts RavenDB's per-session request limit so a run touching many forms in this one
            // session is not stopped by the default cap.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override string Handle(I480_6GCreatePdfSaga saga)
        {
            string companyVersionId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyVersionId);
            Data.Entities.Application application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

            // Progress milestone 0 on the W2 hub; RunProcess later logs 1, then 3 to 98, then 99
            // and 100.
            _logger.Info("0", HubType.W2);

            //source file
            _sourcePdfPath = System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6G.pdf");

            // The batch folder depends on payer name, year, form name and confirmation number, and
            // everything under it is zipped at the end.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.6G", saga.PrintOptions.EFileConfirmationNumber);

            _individualDestinationFileDir = System.IO.Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = System.IO.Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = System.IO.Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            //Create all Directories
            System.IO.Directory.CreateDirectory(_tempPath);
            // CreateDirectory does nothing when the folder already exists, so running the same
            // batch again reuses these folders.
            System.IO.Directory.CreateDirectory(_contractorDestinationFileDir);
            System.IO.Directory.CreateDirectory(_employerDestinationFileDir);
            System.IO.Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }
        
        private string RunProcess(Company company, string year, I480_6GCreatePdfSaga saga)
        {
            Informative4806G_SearchQueryResult informatives;

            int currentPage = 1, oldProgress = 1, progress = 0;

            // The two keys name the combined outputs, and every AddRecord call below must use one
            // of them exactly.
            var outputFileDictionary = new Dictionary<string, string>()
                                         {
                                             {"FullContractor", System.IO.Path.Combine(_contractorDestinationFileDir, "480.6G_contractor_copy.pdf")},
                                             {"FullEmployer", System.IO.Path.Combine(_employerDestinationFileDir, "480.6G_employer_copy.pdf")}
                                         };
            var batchGeneratePdfHelper = new BatchGeneratePdfHelper(outputFileDictionary);

            _logger.Info("1", HubType.W2);
            // Preview always shows watermarks; otherwise a separate saga decides, given the
            // current module's name.
            var shouldShowWatermarks = saga.PrintOptions.Preview
                || Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

            do
            {
                // Preview does not filter on confirmation id; reprint filters by the given number,
                // while a first print passes an empty number.
                informatives = Bus.Query<Informative4806G_SearchQueryResult>(new Informative4806G_SearchQuery
                {
                    CompanyId = company.Id,
                    DocumentType = saga.PrintOptions.DocumentType,
                    OnlyFormsWithSerialNumber = true,
                    FilterByEFileConfirmationId = !saga.PrintOptions.Preview,
                    EFileConfirmationNumber = saga.PrintOptions.Reprint ? saga.PrintOptions.EFileConfirmationNumber : string.Empty,
                    PagingModel = new InformativePagingModel { currentPage = currentPage, status = "All", pageSize = 1024 }
                });

                // Throws a UI resource key when the query reports a total of zero, so no PDFs or
                // zip are produced.
                if (informatives.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                // One-based position within the current page, passed to the progress calculation.
                int recordProcessed = 1;
                foreach (var informative in informatives.Informative4806G)
                {
                    // Only a first print (neither reprint nor preview) writes the confirmation
                    // number onto the form.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // A form gets the DELETED stamp only if it is a Deleted document and carries a
                    // confirmation number; on a first print that number was just assigned above.
                    var deleted = !string.IsNullOrWhiteSpace(informative.EFileConfirmationNumber) && informative.DocumentType == DocumentType.Deleted;

                    // The contractor and employer copies are rendered separately from the same
                    // template and mapping.
                    var pdfDataToSaveFullContractor = Generator.Generate(_sourcePdfPath,
                            I480_6GPdfMapping.GetMaps(InformativeMapping.Map6GToPdf(informative, company, shouldShowWatermarks)), true).PdfData;

                    var pdfDataToSaveFullEmployer = Generator.Generate(_sourcePdfPath,
                            I480_6GPdfMapping.GetMaps(InformativeMapping.Map6GToPdf(informative, company, shouldShowWatermarks)), true).PdfData;

                    if (deleted)
                    {
                        pdfDataToSaveFullContractor = Watermarker.Stamp(pdfDataToSaveFullContractor, "DELETED", RgbColor.Red, false);
                        pdfDataToSaveFullEmployer = Watermarker.Stamp(pdfDataToSaveFullEmployer, "DELETED", RgbColor.Red, false);
                    }

                    var individualFilePath = BatchHelper.GetInformativeFilePath("480.6G", informative, _individualDestinationFileDir);

                    // The per-form file gets the contractor copy, stamp included, but never the
                    // address page.
                    System.IO.File.WriteAllBytes(individualFilePath, pdfDataToSaveFullContractor);

                    batchGeneratePdfHelper.AddRecord("FullContractor", pdfDataToSaveFullContractor, true);

                    if(saga.PrintOptions.HasAddressPage)
                    {
                        var addressWindowEnvelopeOutput = Generator.Generate(
                            _addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(informative.Contractor, false, informative.EFileConfirmationNumber)), true);

                        // Added right after its form, so in the combined contractor file each
                        // envelope page follows the form it belongs to.
                        batchGeneratePdfHelper.AddRecord("FullContractor", addressWindowEnvelopeOutput.PdfData, false);
                    }

                    batchGeneratePdfHelper.AddRecord("FullEmployer",pdfDataToSaveFullEmployer,false);

                    // Passes the zero-based page index with the 1024 page size and the overall
                    // total.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, recordProcessed, informatives.Total);

                    // Logs only values 3 to 98 and only when the value changes, leaving 0, 1, 99
                    // and 100 as fixed milestones.
                    if (progress > 2 && progress <= 98 && oldProgress != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.W2);
                        oldProgress = progress;
                    }
                    recordProcessed++;
                }

                // A full page of 1024 means more may follow: 2500 forms take pages of 1024, 1024
                // and 452, and the short third page ends the loop.
                currentPage++;
            } while (informatives.Informative4806G.Count == 1024);

            // Saves under the same first-print condition that assigned the confirmation numbers
            // above.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // Called once, after every page has been added.
            batchGeneratePdfHelper.FlushRemaining();

            _logger.Info("99", HubType.W2);

            // Preview zips are labelled PREVIEW instead of the confirmation number, followed by a
            // local timestamp.
            var fileName = $"480-6G_{year}_{PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company))}_{(saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber)}_{DateTime.Now.ToString("yyyyMMddhhmmss")}.zip";

            var fullFileName = System.IO.Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);

            var fastZip = new FastZip();
            // Recursively zips the whole batch folder, including the Individual, Contractor Copy
            // and Employer Copy subfolders, with no file filter.
            fastZip.CreateZip(fullFileName, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.W2);

            return fileName;
        }
    }
}
