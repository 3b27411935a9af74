/*
 * Builds the 480.7A print batch for one company. Handle resolves the company and the application
 * year, points at the 480.7A contractor and employer templates, and creates a temp folder with
 * Individual, Contractor Copy and Employer Copy subfolders. RunProcess fetches the records 1024 at
 * a time, renders both copies of each record, and stamps e-filed deleted records. It writes each
 * contractor's file, appends pages to the two combined PDFs, then zips everything and returns the
 * zip's name. The fields carry paths from Handle into RunProcess, so Handle must set them first.
 * Progress milestones and percentages are logged to the W2Print hub.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.USPS;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Licensing;
using ICSharpCode.SharpZipLib;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_7ACreatePdfSagaHandler : SagaHandler<I480_7ACreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir,_contractorDestinationFileDir, _employerDestinationFileDir, _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7ACreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;

            // With RavenDB, exceeding the session request limit throws; Int32.MaxValue keeps long
            // batches on this session clear of that limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_7ACreatePdfSaga saga)
        {
            // Converts the incoming id into the session's document id form before loading the
            // company.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var app = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("0", HubType.W2Print);

            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7a_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7a_employer.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name,
                app.Year, "480.7A", saga.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            // Every folder must exist before RunProcess writes; creating one that already exists
            // does nothing.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, app.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7ACreatePdfSaga saga)
        {
            Informative4807A_SearchQueryResult result;
            var page = 1;
            var progress = 0;
            // Holds the last percentage logged and starts at 1, the milestone logged just before
            // the loop, so repeats are filtered out.
            var prevProgress = 1;


            var pathManager = new BatchGeneratePdfHelper(new Dictionary<string, string>()
                {
                    {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7A_contractor_copy.pdf")},
                    {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7A_employer_copy.pdf")}
                });

            _logger.Info("1", HubType.W2Print);
            // Previews are always watermarked and skip the licensing query through short-circuit
            // ||; a final run asks ShouldShowWatermarksSaga for the current module.
            var showWatermarks = saga.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga()
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            });


            // Repeats while a page comes back with exactly 1024 records. For example, 1500 records
            // give 1024 and then 476 and stop; exactly 1024 records need a second query to find
            // the end.
            do
            {
                result = Bus.Query<Informative4807A_SearchQueryResult>(new Informative4807A_SearchQuery
                {
                    CompanyId = company.Id,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.EFileConfirmationNumber,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = page,
                        status = "All",
                        pageSize = 1024
                    }
                });

                if (result.Total == 0)
                {
                    // Aborts with no zip; directories created in Handle remain.
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var informative4807A in result.Informative4807A)
                {
                    // Both conditions must hold: the record has a non-blank confirmation number,
                    // so it was e-filed, and it is marked Deleted.
                    var isDeleted = !string.IsNullOrWhiteSpace(informative4807A.EFileConfirmationNumber) &&
                                    informative4807A.DocumentType == DocumentType.Deleted;

                    var contractorGenerateResult = Generator.Generate(_contractorSourcePdfPath,
                        I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative4807A,
                            company, showWatermarks)));
                    var contractorData = contractorGenerateResult.PdfData;

                    var employerGenerateResult = Generator.Generate(_employerSourcePdfPath,
                        I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative4807A,
                            company, showWatermarks)));
                    var employerData = employerGenerateResult.PdfData;



                    // The stamp is applied to both copies before anything is saved, so every
                    // output of this record shows it.
                    if (isDeleted)
                    {
                        contractorData = Watermarker.Stamp(contractorData, "DELETED", RgbColor.Red);
                        employerData = Watermarker.Stamp(employerData, "DELETED", RgbColor.Red);
                    }

                    // The nine-digit zero-padded serial (7 becomes "000000007") goes into the
                    // individual file path; only the contractor copy is saved this way.
                    File.WriteAllBytes(BatchHelper.GetIndividualFilePath("480.7A",
                        informative4807A.Contractor.FirstName, informative4807A.Contractor.LastName,
                        _individualDestinationFileDir,
                        informative4807A.SerialNumber.ToString().PadLeft(9, '0')),
                        contractorData);
                    // Adding the form first with true, and then any address page with false, keeps
                    // each contractor's envelope page directly after that contractor's form.
                    pathManager.AddRecord("FullContractor", contractorData, true);

                    if (saga.HasAddressPage)
                    {
                       var addressPage = Generator.Generate(
                       _addressWindowEnvelopeSourcePdfPath,
                       AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(
                           informative4807A.Contractor, false, informative4807A.EFileConfirmationNumber)));

                        pathManager.AddRecord("FullContractor", addressPage.PdfData, false);
                    }

                    pathManager.AddRecord("FullEmployer", employerData, false);

                    // Progress combines the pages already done (page - 1) of size 1024, the
                    // position in this page (index) and the overall Total.
                    progress = BatchHelper.CalculateProgress(page - 1, 1024, index, result.Total);
                    // Sends only values from 3 to 98 that differ from the previous one; the fixed
                    // milestones cover the rest.
                    if (progress > 2 && progress <= 98 && prevProgress != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.W2Print);
                        prevProgress = progress;
                    }

                    index++;
                }

                page++;
            } while (result.Informative4807A.Count == 1024);

            // Must run after the loop and before zipping, because the archive takes only what is
            // in the temp folder on disk.
            pathManager.FlushRemaining();

            _logger.Info("99", HubType.W2Print);

            // "PREVIEW" replaces the confirmation number for previews; the timestamp uses local
            // time.
            var fileName = string.Format("480-7A_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(company.Name), saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber, DateTime.Now.ToString("yyyyMMddhhmmss"));
            var destzipPath = System.IO.Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);
            var fastZip = new FastZip();
            // Recursive, so all three subfolders of _tempPath end up in the archive.
            fastZip.CreateZip(destzipPath, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.W2Print);
            return fileName;
        }
    }
}
