/*
 * Renders the 480.6G informative forms of one company as PDFs, zips them into the forms backup
 * folder and returns the zip's file name. Handle loads the company and application year, then
 * builds the temp folder and its Individual, Contractor Copy and Employer Copy subfolders. It
 * stores those paths in fields that RunProcess reads, so RunProcess depends on Handle running
 * first. RunProcess pages through the forms, renders two copies of each, writes per-form and
 * combined files, reports progress, saves assigned confirmation numbers on a first print and
 * archives the temp tree.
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
    /// Request message carrying the company id and print options; its handler answers with the name
    /// of the zip it produced.
    /// </summary>
    public class I480_6GCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }

    public class I480_6GCreatePdfSagaHandler : SagaHandler<I480_6GCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        private string _sourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        /// <summary>
        /// Root of this batch's working tree; the three destination folders sit under it and the
        /// whole tree is what gets zipped.
        /// </summary>
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_6GCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts the RavenDB session's per-session request cap so a long batch using this
            // session is not stopped by the default limit.
            _session.Advanced.MaxNumberOfRequestsPerSession =
                int.MaxValue;
        }

        public override string Handle(I480_6GCreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application's year feeds both the temp folder path and the zip file name.
            var application = Bus.Query<Application>(new ApplicationQuery());

            //Start progress
            _logger.Info("0", HubType.InformativeSignals);

            _sourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6G.pdf");
            // The temp path is built from payer name, year, form label and confirmation number.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year,
                "480.6G", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF",
                "w2_address_window_envelope.pdf");

            // All four folders exist before any PDF is written; Directory.CreateDirectory does
            // nothing when a folder is already there, so an existing path is reused.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_6GCreatePdfSaga saga)
        {
            Informative4806G_SearchQueryResult forms;
            // currentPage is one-based and grows by one per query; ticks remembers the last
            // progress value sent so repeats are skipped.
            var currentPage = 1;
            var progress = 0;
            var ticks = 1;

            // Each key maps to one combined output file: records added under "FullContractor" go
            // to the contractor copy file, those under "FullEmployer" to the employer copy file.
            var batchPdfHelper = new BatchGeneratePdfHelper(new Dictionary<String, String>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.6G_contractor_copy.pdf")},
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.6G_employer_copy.pdf")}
            });

            // Steps 0 and 1 are sent directly, 3 to 98 come from the loop, and 99 and 100 mark the
            // end.
            _logger.Info("1", HubType.InformativeSignals);

            // A preview always gets watermarks and skips the licensing saga; otherwise the bus
            // decides from the current module's name.
            bool shouldShowWatermark = saga.PrintOptions.Preview ||
                                       Bus.Execute<bool>(new ShouldShowWatermarksSaga
                                       {
                                           Application = ModuleConfig.GetModuleConfigCurrent().Name
                                       });

            // Pages hold 1024 forms and the loop stops after the first page that returns fewer,
            // e.g. 2,500 forms arrive as 1024, 1024 and 452; a final page of exactly 1024 always
            // causes one more query.
            do
            {
                // A first print filters on an empty confirmation number, a reprint on the saga's
                // number, and a preview turns the filter off; only forms with a serial number are
                // requested.
                forms = Bus.Query<Informative4806G_SearchQueryResult>(new Informative4806G_SearchQuery
                {
                    CompanyId = company.Id,
                    DocumentType = saga.PrintOptions.DocumentType,
                    OnlyFormsWithSerialNumber = true,
                    FilterByEFileConfirmationId = !saga.PrintOptions.Preview,
                    EFileConfirmationNumber = saga.PrintOptions.Reprint
                        ? saga.PrintOptions.EFileConfirmationNumber
                        : string.Empty,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = currentPage,
                        status = "All",
                        pageSize = 1024
                    }
                });

                // Checked on every page, so an empty first page aborts before any file is written
                // or any change is saved.
                if (forms.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var info in forms.Informative480)
                {
                    // On a first print each form takes the batch's confirmation number before
                    // rendering, so the address page and the deleted check below see it; it is
                    // persisted only by SaveChanges after the loop.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        info.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // A form is stamped DELETED only when it is of the Deleted type and carries a
                    // confirmation number; in a preview a deleted form without a number keeps the
                    // plain layout.
                    var isDeleted = !string.IsNullOrWhiteSpace(info.EFileConfirmationNumber) &&
                                    info.DocumentType == DocumentType.Deleted;

                    // Contractor and employer copies use the same 480_6G template and mapping,
                    // produced by two separate Generate calls.
                    var contractorPdf = Generator.Generate(_sourcePdfPath, I480_6GPdfMapping.GetMaps(InformativeMapping.Map6GToPdf(info, company, shouldShowWatermark))).PdfData;
                    var employerPdf = Generator.Generate(_sourcePdfPath, I480_6GPdfMapping.GetMaps(InformativeMapping.Map6GToPdf(info, company, shouldShowWatermark))).PdfData;
                    if (isDeleted)
                    {
                        contractorPdf = Watermarker.Stamp(contractorPdf, "DELETED", RgbColor.Red);
                        employerPdf = Watermarker.Stamp(employerPdf, "DELETED", RgbColor.Red);
                    }

                    // Only the contractor copy gets a per-form file in the Individual folder; the
                    // employer copy exists only inside the combined employer file.
                    File.WriteAllBytes(
                        BatchHelper.GetInformativeFilePath("480.6G", info,
                            _individualDestinationFileDir), contractorPdf);

                    batchPdfHelper.AddRecord("FullContractor",
                        contractorPdf, true);

                    // Added straight after its form, so in the combined contractor file each form
                    // is followed by its window-envelope address page.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressAndBarcodePdf = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(
                                InformativeMapping.MapInformativeToAddressPdf(info.Contractor, false,
                                    info.EFileConfirmationNumber)));

                        batchPdfHelper.AddRecord("FullContractor", addressAndBarcodePdf.PdfData);
                    }

                    batchPdfHelper.AddRecord("FullEmployer", employerPdf, false);

                    // Progress comes from the zero-based page number, the page size, the form's
                    // one-based position in the page and the total count.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, index, forms.Total);
                    // Only values from 3 to 98 that differ from the last one sent are logged,
                    // leaving 0, 1, 99 and 100 to the fixed start and end signals.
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
                // Runs once after all pages, so a failure partway through leaves this session's
                // confirmation-number changes unsaved.
                _session.SaveChanges();
            }

            // Called before zipping so whatever the helper still holds is written into the folder
            // that gets archived.
            batchPdfHelper.FlushRemaining();

            _logger.Info("99", HubType.InformativeSignals);

            // Name parts are the form, application year, cleaned payer name, PREVIEW or the
            // confirmation number, and a local timestamp.
            var fileName = string.Format("480-6G_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                                         saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber,
                                         DateTime.Now.ToString("yyyyMMddhhmmss"));
            var completePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);

            var fastZip = new FastZip();
            // FastZip with recursion on and an empty filter archives every file under the temp
            // folder, subfolders included; the temp folder itself is not removed here.
            fastZip.CreateZip(completePath, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.InformativeSignals);

            // The caller receives the bare file name, not completePath.
            return fileName;
        }
    }
}
