/*
 * Builds a zip of 480.6A PDFs for one company. Handle loads the company and the Application, fills
 * the path fields and creates the temp folders, and then calls RunProcess, which reads those
 * fields. RunProcess pages through the informatives 1024 at a time. For each one it fills the
 * contractor and employer templates, writes an individual contractor PDF, and adds records to the
 * combined contractor and employer copies. It sends progress through the logger, flushes the
 * combined files, zips the temp folder into the forms backup path, and returns the zip's file
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfEngine;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using simplyCQRS;
using simplyCQRS.Saga;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
   
    /// <summary>
    /// Preview includes forms not yet e-filed, forces watermarks, and puts PREVIEW in the zip name.
    /// HasAddressPage adds a window-envelope address page after each contractor form.
    /// </summary>
    public class I480_6ACreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public bool HasAddressPage { get; set; }
    }

    public class I480_6ACreatePdfSagaHandler : SagaHandler<I480_6ACreatePdfSaga, string>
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

        public I480_6ACreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts the RavenDB limit on requests per session, so this session cannot throw for
            // going over that limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_6ACreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("0", HubType.BatchProgress);
            // These fields must be set before RunProcess runs, because it reads them and does not
            // compute them.
            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6A_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6A_employer.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, application.Year, "480.6A", saga.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            // Directory.CreateDirectory does nothing if the folder already exists, so a repeated
            // run with the same temp path does not fail here.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_6ACreatePdfSaga saga)
        {
            int validInformativesFounded = 0;

            // Pages are one-based and hold 1024 informatives.
            int paginationPageSizes = 1 * 1024;
            int currentPageIndex = 1;


            Informative4806A_SearchQueryResult result;
            // Progress values 0, 1, 99 and 100 are sent outside the loop. The loop sends only
            // values above 2 and up to 98, and each value only once.
            var lastSentProgress = 1;
            var batchGenerator = new BatchGeneratePdfHelper(new Dictionary<string, string>()
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.6A_contractor_copy.pdf")},
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.6A_employer_copy.pdf")},
            });
            _logger.Info("1", HubType.BatchProgress);

            var shouldShowWatermarksSaga = new ShouldShowWatermarksSaga();
            shouldShowWatermarksSaga.Application = ModuleConfig.GetModuleConfigCurrent().Name;
            // The watermark saga always runs here, because its result is evaluated before Preview.
            var shouldShowWatermarks = Bus.Execute<bool>(shouldShowWatermarksSaga) || saga.Preview;

            do
            {
                result = Bus.Query<Informative4806A_SearchQueryResult>(new Informative4806A_SearchQuery()
                {
                    CompanyId = company.Id,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.EFileConfirmationNumber,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = currentPageIndex,
                        status = "All",
                        pageSize = paginationPageSizes
                    }
                });

                // Total is checked on every page, so the batch throws if no form matches. Nothing
                // has been zipped at that point.
                if (result.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var itemIndex = 1;
                foreach (var informative in result.Informative4806A)
                {
                    // A form gets a red DELETED stamp only if it has already been e-filed (it has
                    // a non-blank confirmation number) and is now marked Deleted.
                    var hasArrayBecomeDeleted = !String.IsNullOrWhiteSpace(informative.EFileConfirmationNumber) && informative.DocumentType == DocumentType.Deleted;

                    var p480_6A_contractor_data =
                        InformativeMapping.Map6AToPdf(informative, company, shouldShowWatermarks);

                    var contractorFilePdf = Generator.Generate(_contractorSourcePdfPath,
                        I480_6APdfMapping.GetMaps(p480_6A_contractor_data), true, false);

                    var employerFileData = Generator.Generate(_employerSourcePdfPath,
                        I480_6APdfMapping.GetMaps(p480_6A_contractor_data), true, false);


                    var individualContractorData = contractorFilePdf.PdfData;
                    var individualEmployerData = employerFileData.PdfData;
                    if (hasArrayBecomeDeleted)
                    {
                        individualContractorData =
                            Watermarker.Stamp(individualContractorData, "DELETED", RgbColor.Red);
                        individualEmployerData = Watermarker.Stamp(individualEmployerData, "DELETED",
                            RgbColor.Red);
                    }

                    // The serial number is zero-padded to nine digits, so 42 becomes "000000042".
                    // The individual file always gets the contractor copy, stamped if the form was
                    // deleted.
                    File.WriteAllBytes(BatchHelper.GetIndividualFilePath("480.6A",
                        informative.Contractor.FirstName,
                        informative.Contractor.LastName, _individualDestinationFileDir,
                        informative.SerialNumber.ToString().PadLeft(9, '0')), individualContractorData);

                    batchGenerator.AddRecord("FullContractor", individualContractorData, true);

                    if (saga.HasAddressPage)
                    {
                        var contractorAddressData = InformativeMapping.MapInformativeToAddressPdf(informative.Contractor, false, informative.EFileConfirmationNumber);
                        var mergedContractorAddress = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                        AddressPdfMapping.GetMaps(contractorAddressData), true, false);
                        // Adding the address page right after its form keeps each envelope page
                        // next to the form it belongs to in the combined contractor copy.
                        batchGenerator.AddRecord("FullContractor", mergedContractorAddress.PdfData, false);
                    }

                    batchGenerator.AddRecord("FullEmployer", individualEmployerData, false);

                    // Progress is computed from the zero-based page index, the page size, the
                    // one-based position within the page, and the overall Total.
                    validInformativesFounded =
                       BatchHelper.CalculateProgress(currentPageIndex - 1, paginationPageSizes, itemIndex, result.Total);

                    if (validInformativesFounded > 2 && validInformativesFounded <= 98 && lastSentProgress != validInformativesFounded)
                    {
                        _logger.Info(validInformativesFounded.ToString(), HubType.BatchProgress);
                        lastSentProgress = validInformativesFounded;
                    }

                    itemIndex++;
                }

                currentPageIndex++;
            } while (result.Informative4806A.Count == paginationPageSizes);

            // Called once after every record has been added, so the combined copies are complete
            // before the folder is zipped.
            batchGenerator.FlushRemaining();

            _logger.Info("99", HubType.BatchProgress);
            // The name looks like "480-6A_<year>_<company>_PREVIEW_<timestamp>.zip", or it has the
            // confirmation number in place of PREVIEW.
            var fileName = $"480-6A_{year}_{PathHelper.CleanCompanyName(company.Name)}_{(saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber)}_{DateTime.Now.ToString(@"yyyyMMddhhmmss")}.zip";
            var outputPath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);
            var fastZip = new FastZip();
            // The zip is written recursively, so it includes the Individual, Contractor Copy and
            // Employer Copy folders.
            fastZip.CreateZip(outputPath, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.BatchProgress);
            // Only the file name is returned. The zip itself is in the forms backup folder.
            return fileName;
        }
    }
}
