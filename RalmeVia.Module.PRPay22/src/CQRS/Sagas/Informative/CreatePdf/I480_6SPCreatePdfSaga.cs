/*
 * Produces the 480.6SP informative PDFs for one company, zips them into the forms backup folder
 * and returns the zip's file name. Handle resolves the company and application year, sets up
 * template paths and a temp folder with Individual, Contractor Copy and Employer Copy subfolders.
 * It keeps these in fields that RunProcess reads, so the two must run in that order. RunProcess
 * pages through the forms, renders contractor and employer copies from separate templates, writes
 * per-form and combined files, reports progress, saves confirmation numbers on a first print and
 * zips the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using PdfEngine;
using BrataLorServer.Models;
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
    /// Request message with the company id and print options; its handler returns the created zip's
    /// file name.
    /// </summary>
    public class I480_6SPCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }

    public class I480_6SPCreatePdfSagaHandler : SagaHandler<I480_6SPCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        /// <summary>
        /// Unlike the single-template forms, 480.6SP has distinct contractor and employer
        /// templates, held in these two fields.
        /// </summary>
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        /// <summary>
        /// Root of this batch's working tree; everything below it ends up in the zip.
        /// </summary>
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_6SPCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Removes the RavenDB session's request cap so a large batch using this session keeps
            // running past the default limit.
            _session.Advanced.MaxNumberOfRequestsPerSession =
                int.MaxValue;
        }

        public override string Handle(I480_6SPCreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application's year is used in the temp folder path and in the zip name.
            var application = Bus.Query<Application>(new ApplicationQuery());

            //Start progress
            _logger.Info("0", HubType.InformativeSignals);

            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6sp_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6sp_employer.pdf");
            // The temp path is assembled from payer name, year, the "480.6SP" label and the
            // confirmation number.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year,
                "480.6SP", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF",
                "w2_address_window_envelope.pdf");

            // Folders are created up front; an already existing folder is left as is and reused.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_6SPCreatePdfSaga saga)
        {
            Informative4806SP_SearchQueryResult forms;
            var currentPage = 1;
            var progress = 0;
            // ticks holds the last progress value logged so the same percentage is not sent twice.
            var ticks = 1;


            // Two combined outputs: "FullContractor" collects contractor copies plus any address
            // pages, "FullEmployer" collects employer copies.
            var batchPdfHelper = new BatchGeneratePdfHelper(new Dictionary<String, String>
            {
                {
                    "FullContractor",
                    Path.Combine(_contractorDestinationFileDir, "480.6sp_contractor_copy.pdf")
                },
                {
                    "FullEmployer",
                    Path.Combine(_employerDestinationFileDir, "480.6sp_employer_copy.pdf")
                }
            });

            // The loop only emits 3 to 98; 0, 1, 99 and 100 are sent at fixed points.
            _logger.Info("1", HubType.InformativeSignals);

            var shouldShowWatermarksSaga = new ShouldShowWatermarksSaga()
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            };
            // The licensing saga always runs here before the preview flag is checked; either one
            // being true turns watermarks on.
            bool shouldShowWatermark =	Bus.Execute<bool>(shouldShowWatermarksSaga) || saga.PrintOptions.Preview;

            // Forms come in pages of 1024 until a page returns fewer, e.g. 1,100 forms take two
            // queries of 1024 and 76; exactly 1024 on the last page causes one extra query.
            do
            {
                // First print: filter on an empty confirmation number; reprint: filter on the
                // saga's number; preview: no confirmation filter. Only forms with a serial number
                // are fetched.
                forms = Bus.Query<Informative4806SP_SearchQueryResult>(new Informative4806SP_SearchQuery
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

                // Evaluated on each page, so an empty first page stops the run before anything is
                // written or saved.
                if (forms.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var info in forms.Informative480)
                {
                    // On a first print the batch's confirmation number is set on each form before
                    // rendering, so it is visible to the deleted check and address page;
                    // SaveChanges after the loop persists it.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        info.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // DELETED is stamped only on forms of the Deleted type that hold a
                    // confirmation number; preview forms without one are not stamped.
                    var isDeleted = !string.IsNullOrWhiteSpace(info.EFileConfirmationNumber) && info.DocumentType == DocumentType.Deleted;
                    // Each copy is rendered from its own template with the same mapped data.
                    var contractorPdf = Generator.Generate(_contractorSourcePdfPath, I480_6SPPdfMapping.GetMaps(InformativeMapping.Map6SPToPdf(info, company, shouldShowWatermark))).PdfData;
                    var employerPdf = Generator.Generate(_employerSourcePdfPath, I480_6SPPdfMapping.GetMaps(InformativeMapping.Map6SPToPdf(info, company, shouldShowWatermark))).PdfData;
                    if (isDeleted)
                    {
                        contractorPdf = Watermarker.Stamp(contractorPdf, "DELETED", RgbColor.Red);
                        employerPdf = Watermarker.Stamp(employerPdf, "DELETED", RgbColor.Red);
                    }

                    // The per-form file in the Individual folder holds only the contractor copy.
                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.6SP", info, _individualDestinationFileDir), contractorPdf);

                    batchPdfHelper.AddRecord("FullContractor", contractorPdf, true);

                    // Placing the address page right after the form makes each contractor copy in
                    // the combined file followed by its envelope page.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressAndBarcodePdf = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(info.Contractor, false, info.EFileConfirmationNumber)));
                        batchPdfHelper.AddRecord("FullContractor", addressAndBarcodePdf.PdfData);
                    }

                    batchPdfHelper.AddRecord("FullEmployer", employerPdf, false);

                    // Inputs are the zero-based page number, page size, one-based position within
                    // the page and total form count.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, index, forms.Total);
                    // Progress is logged only inside 3 to 98 and only when it changes from the
                    // last value sent.
                    if (progress > 2 && progress <= 98 && ticks != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.InformativeSignals);
                        ticks = progress;
                    }
                    index++;
                }

                currentPage++;
            } while (forms.Informative480.Count == 1024);

            // Save the EFileConfirmationNumber
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                // A single save after all pages; an exception earlier in the run skips it, so this
                // session's confirmation-number changes are not saved.
                _session.SaveChanges();
            }

            // Runs before zipping so anything still held by the helper reaches the folder being
            // archived.
            batchPdfHelper.FlushRemaining();

            _logger.Info("99", HubType.InformativeSignals);

            // Built from the form, application year, cleaned payer name, PREVIEW or the
            // confirmation number, and a local timestamp.
            var fileName = string.Format("480-6SP_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                                         saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber,
                                         DateTime.Now.ToString("yyyyMMddhhmmss"));
            var completePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);
            var fastZip = new FastZip();

            // Recursive FastZip with an empty filter packs every file under the temp folder; the
            // folder stays on disk afterwards.
            fastZip.CreateZip(completePath, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.InformativeSignals);

            // Only the file name goes back to the caller, not the full backup path.
            return fileName;
        }
    }
}
