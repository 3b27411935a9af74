/*
 * Builds the 480.7F PDF package for one company and returns the zip file's name. Handle looks up
 * the company and year, sets the template and output paths in fields and creates the temporary
 * folders, then hands off to RunProcess, which needs those fields. RunProcess fetches 480.7F
 * records 1024 per page, renders contractor and employer copies, optionally adds an address page,
 * and logs progress. After the last page it saves the session for a first print only, and it zips
 * the temporary folder into the forms backup path.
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
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.PdfMappings;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using ICSharpCode.SharpZipLib.Zip;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    /// <summary>
    /// Request for a 480.7F run; PrintOptions decides preview, reprint, document type, confirmation
    /// number and whether address pages are added.
    /// </summary>
    public class I480_7FCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }

    public class I480_7FCreatePdfSagaHandler : SagaHandler<I480_7FCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7FCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // The RavenDB session's request cap is lifted so that a run over many pages does not
            // trip it.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_7FCreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            // Progress values for the PDF hub are 0 and 1 during setup, 3 to 98 while drawing, and
            // 99 and 100 at the finish.
            _logger.Info("0", HubType.PDF);
            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7F_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7F_employer.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.7F", saga.PrintOptions.EFileConfirmationNumber);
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

        private string RunProcess(Company company, string year, I480_7FCreatePdfSaga saga)
        {
            var currentPage = 1;
            Int32 percent = 0;
            Int32 lastPercent = 1;

            // Contractor copies and their address pages are gathered under FullContractor, and
            // employer copies under FullEmployer. Both files sit inside _tempPath and so end up in
            // the zip.
            var batch = new BatchGeneratePdfHelper(new Dictionary<string, string>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7F_contractor_copy.pdf") },
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7F_employer_copy.pdf") }
            });

            _logger.Info("1", HubType.PDF);

            // Because Preview is tested first, previews show watermarks without executing the
            // licensing saga.
            var showWatermarks = saga.PrintOptions.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

            Informative4807F_SearchQueryResult serviceResult;
            // Each query asks for 1024 records, and the loop stops after the first page that
            // returns fewer; for example, 3000 forms take pages of 1024, 1024 and 952.
            do
            {
                // Only serial-numbered forms are selected. Filtering by confirmation id is on
                // except in preview, and the number itself is passed only for a reprint.
                serviceResult = Bus.Query<Informative4807F_SearchQueryResult>(new Informative4807F_SearchQuery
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

                // On the first page, a zero total aborts the run before any output file is
                // written.
                if (serviceResult.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var informative480 in serviceResult.Informative480)
                {
                    // For a first print, each form takes the run's confirmation number before
                    // rendering.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative480.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // Because stamping happens first, every Deleted form in a first print gets a
                    // red DELETED mark on both copies whenever the run's number is not blank.
                    var addDeletedWatermark = !string.IsNullOrWhiteSpace(informative480.EFileConfirmationNumber) && informative480.DocumentType == DocumentType.Deleted;

                    var contractorPdf = Generator.Generate(_contractorSourcePdfPath, I480_7FPdfMapping.GetMaps(InformativeMapping.Map7FToPdf(informative480, company, showWatermarks)), true).PdfData;
                    var employerPdf = Generator.Generate(_employerSourcePdfPath, I480_7FPdfMapping.GetMaps(InformativeMapping.Map7FToPdf(informative480, company, showWatermarks)), true).PdfData;
                    if (addDeletedWatermark)
                    {
                        contractorPdf = Watermarker.Stamp(contractorPdf, "DELETED", RgbColor.Red);
                        employerPdf = Watermarker.Stamp(employerPdf, "DELETED", RgbColor.Red);
                    }

                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.7F", informative480, _individualDestinationFileDir), contractorPdf);
                    batch.AddRecord("FullContractor", contractorPdf, true);
                    // When address pages are requested, each contractor copy is followed by an
                    // envelope page built from the contractor and the confirmation number.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressOutput = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(
                                InformativeMapping.MapInformativeToAddressPdf(informative480.Contractor, false,
                                    informative480.EFileConfirmationNumber)), true);
                        batch.AddRecord("FullContractor", addressOutput.PdfData, false);
                    }
                    batch.AddRecord("FullEmployer", employerPdf, false);

                    // The percent is derived from the zero-based page number, the page size of
                    // 1024, the position within the page and the total. It is logged only when it
                    // falls in 3 to 98 and has changed.
                    percent = BatchHelper.CalculateProgress(currentPage - 1, 1024, index, serviceResult.Total);
                    if (percent > 2 && percent <= 98 && lastPercent != percent)
                    {
                        _logger.Info(percent.ToString(), HubType.PDF);
                        lastPercent = percent;
                    }

                    index++;
                }

                currentPage++;

            } while (serviceResult.Informative480.Count == 1024);

            // SaveChanges runs only for a first print, matching the stamping step in the loop.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // This must run before the zip is made, since the combined outputs are written under
            // _tempPath.
            batch.FlushRemaining();

            _logger.Info("99", HubType.PDF);

            //Zip Folder with Files

            var zipName = String.Format("480-7F_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                (saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber), DateTime.Now.ToString("yyyyMMddhhmmss"));

            var zipFileLocation = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipName);
            var fastZip = new FastZip();
            // The temporary folder is archived recursively into the forms backup location, and the
            // method returns only the zip's name.
            fastZip.CreateZip(zipFileLocation, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.PDF);
            return zipName;
        }
    }
}
