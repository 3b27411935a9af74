/*
 * Builds the 480.6A PDF package for one company and returns the name of a zip that holds it.
 * Handle loads the company and the application year, resolves the template paths and creates a
 * temporary folder with Individual, Contractor Copy and Employer Copy subfolders. It keeps these
 * paths in fields that RunProcess reads, so Handle must run first. RunProcess pages through the
 * company's 480.6A records 1024 at a time and fills a contractor template and an employer template
 * for each. It saves the session on a first print only, then zips the whole temporary folder into
 * the forms backup location.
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
    /// Request for a 480.6A run: CompanyId is resolved to a stored Company, and PrintOptions
    /// controls preview, reprint, document type, confirmation number and address pages.
    /// </summary>
    public class I480_6ACreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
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
            // A RavenDB session refuses further requests once its per-session limit is passed, so
            // this is raised to Int32.MaxValue to let a long paged batch run on one session.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_6ACreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            // Progress goes to the PDF hub as plain percent strings: 0 here, 1 once setup is done,
            // 3 to 98 while forms are drawn, then 99 and 100.
            _logger.Info("0", HubType.PDF);
            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6A_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6A_employer.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.6A", saga.PrintOptions.EFileConfirmationNumber);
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

        private string RunProcess(Company company, string year, I480_6ACreatePdfSaga saga)
        {
            var currentPage = 1;
            Int32 percent = 0;
            Int32 lastPercent = 1;

            // There are two combined outputs keyed by name: contractor copies (each followed by
            // its address page when asked for) go to FullContractor, and employer copies go to
            // FullEmployer. Both paths lie under _tempPath, so both files end up in the zip.
            var batch = new BatchGeneratePdfHelper(new Dictionary<string, string>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.6A_contractor_copy.pdf") },
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.6A_employer_copy.pdf") }
            });

            _logger.Info("1", HubType.PDF);

            // Watermarks are on in preview or when the licensing saga says so. The saga is
            // evaluated first, so it still runs for a preview.
            var showWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }) || saga.PrintOptions.Preview;

            Informative4806A_SearchQueryResult serviceResult;
            // Paging stops once a page returns fewer than 1024 records; for example, 2050 matching
            // forms give pages of 1024, 1024 and 2, which takes three queries.
            do
            {
                // Only serial-numbered forms are read. Outside preview the query filters by
                // confirmation id: a reprint passes the given confirmation number, and a first
                // print passes none.
                serviceResult = Bus.Query<Informative4806A_SearchQueryResult>(new Informative4806A_SearchQuery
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

                if (serviceResult.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var informative480 in serviceResult.Informative480)
                {
                    // On a first print (neither reprint nor preview), the run's confirmation
                    // number is written onto each form before it is drawn.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative480.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // This check comes after the stamping above. On a first print, a Deleted form
                    // therefore gets the red DELETED stamp on both copies whenever the run's
                    // number is not blank; in preview it depends on the number the form already
                    // carries.
                    var addDeletedWatermark = !string.IsNullOrWhiteSpace(informative480.EFileConfirmationNumber) && informative480.DocumentType == DocumentType.Deleted;

                    var contractorPdf = Generator.Generate(_contractorSourcePdfPath, I480_6APdfMapping.GetMaps(InformativeMapping.Map6AToPdf(informative480, company, showWatermarks)), true).PdfData;
                    var employerPdf = Generator.Generate(_employerSourcePdfPath, I480_6APdfMapping.GetMaps(InformativeMapping.Map6AToPdf(informative480, company, showWatermarks)), true).PdfData;
                    if (addDeletedWatermark)
                    {
                        contractorPdf = Watermarker.Stamp(contractorPdf, "DELETED", RgbColor.Red);
                        employerPdf = Watermarker.Stamp(employerPdf, "DELETED", RgbColor.Red);
                    }

                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.6A", informative480, _individualDestinationFileDir), contractorPdf);
                    batch.AddRecord("FullContractor", contractorPdf, true);
                    // The envelope address page is built from the form's contractor and
                    // confirmation number and follows that contractor's copy in the combined file.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressOutput = Generator.Generate(_addressWindowEnvelopeSourcePdfPath,
                            AddressPdfMapping.GetMaps(
                                InformativeMapping.MapInformativeToAddressPdf(informative480.Contractor, false,
                                    informative480.EFileConfirmationNumber)), true);
                        batch.AddRecord("FullContractor", addressOutput.PdfData, false);
                    }
                    batch.AddRecord("FullEmployer", employerPdf, false);

                    // The percent comes from the zero-based page number, the page size, the
                    // position within the page and the total. It is logged only when it lies
                    // between 3 and 98 and has changed.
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

            // The session is saved only in the same case in which confirmation numbers were
            // stamped; reprints and previews never call SaveChanges here.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // This must run before the zip is made, because the combined output paths lie inside
            // the folder being zipped.
            batch.FlushRemaining();

            _logger.Info("99", HubType.PDF);

            //Zip Folder with Files

            var zipName = String.Format("480-6A_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                (saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber), DateTime.Now.ToString("yyyyMMddhhmmss"));

            var zipFileLocation = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipName);
            var fastZip = new FastZip();
            // The zip includes _tempPath recursively, so all three subfolders go into the archive;
            // the returned value is the bare zip name, not its full path.
            fastZip.CreateZip(zipFileLocation, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.PDF);
            return zipName;
        }
    }
}
