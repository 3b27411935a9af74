/*
 * Renders the 480.7G informative forms of a company to PDF, zips them into the forms backup folder
 * and returns the zip's file name. Handle loads the company and application year and prepares a
 * temp folder with Individual, Contractor Copy and Employer Copy subfolders. It saves those paths
 * in fields that RunProcess reads, so Handle must run first. RunProcess walks the forms page by
 * page, renders two copies of each from one template, writes per-form and combined files, reports
 * progress, saves assigned confirmation numbers on a first print and zips the temp tree.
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
    /// Request message carrying the company id and print options; handling it yields the zip file
    /// name.
    /// </summary>
    public class I480_7GCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }

    public class I480_7GCreatePdfSagaHandler : SagaHandler<I480_7GCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        private string _sourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        /// <summary>
        /// Root folder of the batch; the three destination folders live here and the whole tree is
        /// zipped.
        /// </summary>
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7GCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Raises the RavenDB session's per-session request limit so a long batch using this
            // session is not halted by it.
            _session.Advanced.MaxNumberOfRequestsPerSession =
                int.MaxValue;
        }

        public override string Handle(I480_7GCreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The year from the application feeds the temp path and the zip name.
            var application = Bus.Query<Application>(new ApplicationQuery());

            //Start progress
            _logger.Info("0", HubType.InformativeSignals);

            _sourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7G.pdf");
            // The temp path combines payer name, year, the "480.7G" label and the confirmation
            // number.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year,
                "480.7G", saga.PrintOptions.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF",
                "w2_address_window_envelope.pdf");

            // Creating every folder before rendering means no write below fails on a missing
            // directory; existing folders are reused.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7GCreatePdfSaga saga)
        {
            Informative4807G_SearchQueryResult forms;
            var currentPage = 1;
            var progress = 0;
            // ticks stores the last progress value logged, used to skip repeats.
            var ticks = 1;

            // "FullContractor" and "FullEmployer" each name one combined PDF, placed in the
            // contractor and employer folders.
            var batchPdfHelper = new BatchGeneratePdfHelper(new Dictionary<String, String>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7G_contractor_copy.pdf")},
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7G_employer_copy.pdf")}
            });

            // Fixed signals 0 and 1 open the run; the loop supplies 3 to 98; 99 and 100 close it.
            _logger.Info("1", HubType.InformativeSignals);

            // Preview forces watermarks and short-circuits the licensing saga; otherwise the bus
            // answers for the current module name.
            bool shouldShowWatermark = saga.PrintOptions.Preview ||
                                       Bus.Execute<bool>(new ShouldShowWatermarksSaga
                                       {
                                           Application = ModuleConfig.GetModuleConfigCurrent().Name
                                       });

            // Pages of 1024 are requested until one comes back shorter, e.g. 3,000 forms arrive as
            // 1024, 1024 and 952; a last page of exactly 1024 triggers one more query.
            do
            {
                // Filtering: a first print asks for an empty confirmation number, a reprint for
                // the saga's number, a preview for no confirmation filter; only serial-numbered
                // forms are included.
                forms = Bus.Query<Informative4807G_SearchQueryResult>(new Informative4807G_SearchQuery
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

                // Runs on every page; an empty first page ends the run before any output or save.
                if (forms.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var info in forms.Informative480)
                {
                    // A first print stamps the batch's confirmation number onto each form before
                    // rendering so the deleted check and address page use it; the value is
                    // persisted only by SaveChanges after the loop.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        info.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // Stamping as DELETED needs both the Deleted type and a non-blank confirmation
                    // number.
                    var isDeleted = !string.IsNullOrWhiteSpace(info.EFileConfirmationNumber) &&
                                    info.DocumentType == DocumentType.Deleted;

                    // Both copies use the single 480_7G template and identical mapped data, each
                    // from its own Generate call.
                    var contractorPdf = Generator.Generate(_sourcePdfPath,
                        I480_7GPdfMapping.GetMaps(InformativeMapping.Map7GToPdf(info, company, shouldShowWatermark))).PdfData;
                    var employerPdf = Generator.Generate(_sourcePdfPath,
                        I480_7GPdfMapping.GetMaps(InformativeMapping.Map7GToPdf(info, company, shouldShowWatermark))).PdfData;
                    if (isDeleted)
                    {
                        contractorPdf = Watermarker.Stamp(contractorPdf, "DELETED", RgbColor.Red);
                        employerPdf = Watermarker.Stamp(employerPdf, "DELETED", RgbColor.Red);
                    }

                    // The Individual folder gets one contractor-copy file per form; employer
                    // copies appear only in the combined file.
                    File.WriteAllBytes(
                        BatchHelper.GetInformativeFilePath("480.7G", info,
                            _individualDestinationFileDir), contractorPdf);

                    batchPdfHelper.AddRecord("FullContractor",
                        contractorPdf, true);

                    // The envelope page follows its form directly in the combined contractor file.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressAndBarcodePdf = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(
                                InformativeMapping.MapInformativeToAddressPdf(info.Contractor, false,
                                    info.EFileConfirmationNumber)));

                        batchPdfHelper.AddRecord("FullContractor", addressAndBarcodePdf.PdfData);
                    }

                    batchPdfHelper.AddRecord("FullEmployer", employerPdf, false);

                    // Computed from the zero-based page number, page size, the form's one-based
                    // index in the page and the total.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, index, forms.Total);
                    // Only changed values between 3 and 98 are logged, so the fixed start and end
                    // signals stay distinct.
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
                // One save after the whole loop; if anything throws earlier, this session's
                // confirmation-number changes stay unsaved.
                _session.SaveChanges();
            }

            // Flushed before zipping so the helper's remaining output is inside the archived
            // folder.
            batchPdfHelper.FlushRemaining();

            _logger.Info("99", HubType.InformativeSignals);

            // Parts are the form, application year, cleaned payer name, PREVIEW or the
            // confirmation number, and a local timestamp.
            var fileName = string.Format("480-7G_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                                         saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber,
                                         DateTime.Now.ToString("yyyyMMddhhmmss"));
            var completePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);

            var fastZip = new FastZip();
            // Recursive FastZip with an empty filter includes every file under the temp folder;
            // the folder is not deleted afterwards.
            fastZip.CreateZip(completePath, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.InformativeSignals);

            // Returns only the file name; the full path stays local to this method.
            return fileName;
        }
    }
}
