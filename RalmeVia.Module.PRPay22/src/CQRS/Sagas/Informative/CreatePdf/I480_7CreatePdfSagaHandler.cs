/*
 * Builds the 480.7 PDF batch for one company and packs it into a zip. Handle loads the company and
 * this machine's Application, then fills the path fields and creates the output folders.
 * RunProcess reads those fields, so it depends on Handle setting them first. It pages through the
 * company's forms 1024 at a time, renders a contractor copy and an employer copy of each, writes a
 * per-form file and adds to two combined files. Finally it zips the temp folder into the forms
 * backup path, and progress goes out through the logger as numeric strings.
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
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Utils;
using Raven.Client.Linq;
using ICSharpCode.SharpZipLib.Zip;
using simplyCQRS.Saga;
using Raven.Client;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    public class I480_7CreatePdfSagaHandler : SagaHandler<I480_7CreatePdfSaga, string>
    {
        #region Fields

        private readonly IDocumentSession _session;

        private readonly ILogger _logger;

        private string _contractorSourcePdfPath;

        private string _employerSourcePdfPath;

        private string _individualDestinationFileDir;

        private string _contractorDestinationFileDir;

        private string _employerDestinationFileDir;

        /// <summary>
        /// Root batch folder that holds the three output folders; the zip is built from all of it.
        /// </summary>
        private string _tempPath;

        private string _addressWindowEnvelopeSourcePdfPath;
        #endregion

        #region Constructor

        public I480_7CreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Raises RavenDB's per-session request limit, since this handler can issue many
            // requests in one session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }
        #endregion

        #region Interface Implementations

        public override string Handle(I480_7CreatePdfSaga saga)
        {
            string companyDocumentId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyDocumentId);

            // The Application's Year names both the batch folder and the zip file.
            Application application = Bus.Query<Application>(new ApplicationQuery());

            // Progress strings run from 0 and 1 during setup, through 3 to 98 while forms render,
            // to 99 and 100 at the end.
            _logger.Info("0", HubType.Forms_PR_Txt_File);

            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7_employer.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year,
                "480.7", saga.PrintOptions.EFileConfirmationNumber);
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

        private string RunProcess(Company company, string year, I480_7CreatePdfSaga saga)
        {
            var currentPage = 1;
            var progress = 0;
            var previousProgress = 1;
            // Maps the two keys that AddRecord uses to the combined contractor file and the
            // combined employer file.
            var batchGenerateHelper = new BatchGeneratePdfHelper(new Dictionary<string, string> { { "FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7_contractor_copy.pdf") }, { "FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7_employer_copy.pdf") } });

            _logger.Info("1", HubType.Forms_PR_Txt_File);

            // Preview always watermarks. Otherwise ShouldShowWatermarksSaga decides, and it runs
            // only outside preview because || stops early.
            var applyWatermark = saga.PrintOptions.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga() { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            Informative4807_SearchQueryResult queryResult;

            do
            {
                // Asks for one page of 1024 serial-numbered forms. Outside preview it filters by
                // confirmation number: the saga's number on reprint, empty otherwise.
                queryResult = Bus.Query<Informative4807_SearchQueryResult>(new Informative4807_SearchQuery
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

                // Total counts every match, so this throws before anything is rendered when there
                // are no forms.
                if (queryResult.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;

                foreach (var informative480 in queryResult.Informative480)
                {
                    // A first final print puts the saga's confirmation number on each form;
                    // preview and reprint keep the form's own number.
                    if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        informative480.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // DELETED is stamped only when a form has a confirmation number and is of type
                    // Deleted, so in a first final print every Deleted form qualifies once the
                    // number above is non-blank.
                    var isDeletedForm = !string.IsNullOrWhiteSpace(informative480.EFileConfirmationNumber) && informative480.DocumentType == DocumentType.Deleted;

                    var contractorPdfReport = Generator.Generate(_contractorSourcePdfPath, I480_7PdfMapping.GetMaps(InformativeMapping.Map7ToPdf(informative480, company, applyWatermark)), true, false).PdfData;
                    var employerPdfReport = Generator.Generate(_employerSourcePdfPath, I480_7PdfMapping.GetMaps(InformativeMapping.Map7ToPdf(informative480, company, applyWatermark)), true, false).PdfData;

                    if (isDeletedForm)
                    {
                        contractorPdfReport = Watermarker.Stamp(contractorPdfReport, "DELETED", RgbColor.Red, false);
                        employerPdfReport = Watermarker.Stamp(employerPdfReport, "DELETED", RgbColor.Red, false);
                    }

                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.7", informative480, _individualDestinationFileDir), contractorPdfReport);

                    // The contractor copy is added before its optional envelope page, so each
                    // envelope follows its form in the combined contractor file.
                    batchGenerateHelper.AddRecord("FullContractor", contractorPdfReport, true);
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var windowEnvelopePdfReport = Generator.Generate(_addressWindowEnvelopeSourcePdfPath, AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(informative480.Contractor, false, informative480.EFileConfirmationNumber)), true, false);
                        batchGenerateHelper.AddRecord("FullContractor", windowEnvelopePdfReport.PdfData, false);
                    }

                    batchGenerateHelper.AddRecord("FullEmployer", employerPdfReport, false);

                    // Only changed values from 3 to 98 are logged, which leaves the low and high
                    // markers to the fixed setup and finish messages.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, index, queryResult.Total);
                    if (progress > 2 && progress <= 98 && previousProgress != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.Forms_PR_Txt_File);
                        previousProgress = progress;
                    }
                    index++;
                }

                // A full page means more may follow. With 1500 forms, page 1 returns 1024 and page
                // 2 returns 476, which ends the loop. With exactly 2048, page 3 comes back empty
                // and ends it.
                currentPage++;
            } while (queryResult.Informative480.Count == 1024);

            // Saves only in a first final print, the one case where the loop assigned confirmation
            // numbers.
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                _session.SaveChanges();
            }

            // Completes the combined files before the folder is zipped.
            batchGenerateHelper.FlushRemaining();

            _logger.Info("99", HubType.Forms_PR_Txt_File);

            // The name is made of the form label, the year, the cleaned payer name, PREVIEW or the
            // confirmation number, and a yyyyMMddhhmmss timestamp whose hh is a 12-hour hour.
            var zipFileName = string.Format("480-7_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)), saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber, DateTime.Now.ToString("yyyyMMddhhmmss"));
            var zipOutputFile = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFileName);

            var fastZip = new FastZip();
            // Recursive with an empty filter, so every file in the temp folder and its subfolders
            // goes into the zip.
            fastZip.CreateZip(zipOutputFile, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.Forms_PR_Txt_File);

            return zipFileName;
        }
        #endregion
    }
}
