/*
 * Builds the 480.7E PDF package for one company and returns the name of the zip that holds it.
 * Handle resolves the company, the year, the template paths and a temporary folder tree, and
 * stores them in fields that RunProcess depends on, so the two must be called in that order.
 * RunProcess queries 480.7E records in pages of 1024 and renders a contractor copy and an employer
 * copy of each. It writes each contractor copy as a separate file and adds both copies to combined
 * files. It then saves the session on a first print and zips the temporary folder into the forms
 * backup path.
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
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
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
    /// The handler keeps per-run paths in instance fields, which Handle sets on every call before
    /// RunProcess uses them.
    /// </summary>
    public class I480_7ECreatePdfSagaHandler : SagaHandler<I480_7ECreatePdfSaga, string>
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

        public I480_7ECreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // This lifts RavenDB's per-session request cap so that a batch of many pages does not
            // hit the limit on this session.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_7ECreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            // Progress strings sent to the PDF hub are 0 and 1 for setup, 3 to 98 during drawing,
            // and 99 and 100 at the end.
            _logger.Info("0", HubType.PDF);
            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7e_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7e_employer.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.7E", saga.PrintOptions.EFileConfirmationNumber);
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

        private string RunProcess(Company company, string year, I480_7ECreatePdfSaga saga)
        {
            var currentPage = 1;
            Int32 percent = 0;
            Int32 lastPercent = 1;

            // FullContractor collects every contractor copy plus any address page, and
            // FullEmployer collects every employer copy. Both target paths are inside _tempPath,
            // which is later zipped.
            var batch = new BatchGeneratePdfHelper(new Dictionary<string, string>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7E_contractor_copy.pdf") },
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7E_employer_copy.pdf") }
            });

            _logger.Info("1", HubType.PDF);

            // Preview comes first in this expression, so a preview skips the licensing saga and
            // always shows watermarks.
            var showWatermarks = saga.PrintOptions.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

            Informative4807E_SearchQueryResult serviceResult;
            // The loop repeats while a page comes back full; for example, 1500 forms need two
            // queries, returning 1024 records and then 476.
            do
            {
                // Only forms with a serial number are returned. Preview turns off the
                // confirmation-id filter, and only a reprint passes the requested confirmation
                // number.
                serviceResult = Bus.Query<Informative4807E_SearchQueryResult>(new Informative4807E_SearchQuery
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

                // The check runs on every page; on the first page it stops the run before any PDF
                // is drawn.
                if (serviceResult.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var informative480 in serviceResult.Informative480)
                {
                    // A first print copies the run's confirmation number onto each form.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative480.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // This is evaluated after that copy, so on a first print a Deleted form is
                    // stamped DELETED in red on both copies whenever the run's number is not
                    // blank.
                    var addDeletedWatermark = !string.IsNullOrWhiteSpace(informative480.EFileConfirmationNumber) && informative480.DocumentType == DocumentType.Deleted;

                    var contractorPdf = Generator.Generate(_contractorSourcePdfPath, I480_7EPdfMapping.GetMaps(InformativeMapping.Map7EToPdf(informative480, company, showWatermarks)), true).PdfData;
                    var employerPdf = Generator.Generate(_employerSourcePdfPath, I480_7EPdfMapping.GetMaps(InformativeMapping.Map7EToPdf(informative480, company, showWatermarks)), true).PdfData;
                    if (addDeletedWatermark)
                    {
                        contractorPdf = Watermarker.Stamp(contractorPdf, "DELETED", RgbColor.Red);
                        employerPdf = Watermarker.Stamp(employerPdf, "DELETED", RgbColor.Red);
                    }

                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.7E", informative480, _individualDestinationFileDir), contractorPdf);
                    batch.AddRecord("FullContractor", contractorPdf, true);
                    // When address pages are requested, an envelope page for the contractor
                    // follows each contractor copy in the combined file.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressOutput = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(
                                InformativeMapping.MapInformativeToAddressPdf(informative480.Contractor, false,
                                    informative480.EFileConfirmationNumber)), true);
                        batch.AddRecord("FullContractor", addressOutput.PdfData, false);
                    }
                    batch.AddRecord("FullEmployer", employerPdf, false);
                    
                    // The value is computed from the page index (zero-based), the page size, the
                    // record's position within the page and the total. It is logged only when it
                    // is between 3 and 98 and differs from the last logged value.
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

            // The only path that saves the session is the one that stamped confirmation numbers
            // above.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // This is called before zipping so that the combined files under _tempPath are part of
            // the archive.
            batch.FlushRemaining();

            _logger.Info("99", HubType.PDF);

            //Zip Folder with Files

            var zipName = String.Format("480-7E_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                (saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber), DateTime.Now.ToString("yyyyMMddhhmmss"));

            var zipFileLocation = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipName);
            var fastZip = new FastZip();
            // All of _tempPath, subfolders included, is zipped into the backup folder under
            // zipName, which is also what the method returns.
            fastZip.CreateZip(zipFileLocation, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.PDF);
            return zipName;
        }
    }
}
