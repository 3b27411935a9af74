/*
 * Builds the printable 480.7B forms for one company as a zip archive and returns the zip's file
 * name. Handle loads the company and the application year, stores the template and output paths in
 * instance fields and creates the working folders, then calls RunProcess, which reads those
 * fields. RunProcess pages through the company's 480.7B records 1024 at a time and renders every
 * record from a single template. Each record yields an individual contractor file plus pages in
 * combined contractor and employer files, and filed records marked Deleted get a red stamp. The
 * whole working folder is then zipped, and progress goes to the logger as text percentages.
 */
using Newtonsoft.Json;
using PdfEngine;
using System;
using System.Collections.Generic;
using System.IO;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using Raven.Client;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Logging;


namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_7BCreatePdfSagaHandler : SagaHandler<I480_7BCreatePdfSaga, string>
    {
        /// <summary>
        /// Used here only to resolve and load the company; the constructor lifts its request limit.
        /// </summary>
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        /// <summary>
        /// These paths are per-run state: Handle assigns every one before calling RunProcess, which
        /// reads them, so RunProcess must not run first.
        /// </summary>
        private string _sourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_7BCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Raises RavenDB's per-session request cap to its maximum so this session is not
            // stopped by the number of requests it makes.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override String Handle(I480_7BCreatePdfSaga saga)
        {
            // The saga carries a raw company id; GetStringId turns it into the document id that
            // Load expects.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            var company = _session.Load<Company>(companyId);

            var application = Bus.Query<Application>(new ApplicationQuery());

            // Milestones go out as text: 0 here, 1 when processing starts, 3 to 98 per record, 99
            // after flushing and 100 once the zip exists.
            _logger.Info("0", HubType.BatchPaymentFile); // Base

            // One template serves both the contractor and the employer copy of this form.
            _sourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7B.pdf");

            // The working folder is keyed by company name, year, form and confirmation number,
            // even in a preview; the three subfolders sit inside it and everything under it is
            // zipped.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, application.Year, "480.7B", saga.EFileConfirmationNumber);

            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");

            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");

            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            // CreateDirectory does nothing for a folder that already exists, so a rerun with the
            // same key reuses it and anything already there is zipped as well.
            Directory.CreateDirectory(_tempPath);

            Directory.CreateDirectory(_contractorDestinationFileDir);

            Directory.CreateDirectory(_employerDestinationFileDir);

            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_7BCreatePdfSaga saga)
        {
            Informative4807B_SearchQueryResult result;

            // page is 1-based for the query; the progress call receives page - 1 as the number of
            // pages already done.
            int page = 1;

            int progress = 0;

            // Holds the last percentage logged, so the same value is never logged twice in a row.
            int lastReport = 1;

            // Every AddRecord call below names one of these two keys, and each key maps to its
            // combined file in its copy folder.
            var batchHelper = new BatchGeneratePdfHelper(new Dictionary<string, string>
                {
                    {"FullContractor" , Path.Combine(_contractorDestinationFileDir, "480.7B_contractor_copy.pdf")},
                    {"FullEmployer" , Path.Combine(_employerDestinationFileDir, "480.7B_employer_copy.pdf")},
                });

            _logger.Info("1", HubType.BatchPaymentFile); // Start Process

            // Check if watermark should be applied
            bool showWatermarks = saga.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

            // Watermarking is fixed once before paging: a preview always gets it, otherwise
            // ShouldShowWatermarksSaga decides. A final run filters the query by the saga's
            // confirmation number; a preview does not.
            do
            {
                result = Bus.Query<Informative4807B_SearchQueryResult>(new Informative4807B_SearchQuery
                {
                    CompanyId = company.Id,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.EFileConfirmationNumber,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = page,
                        status = InformativeStatus.All.ToString(),
                        pageSize = 1024
                    }
                });

                // Checked on every page, so a zero Total on any page, not just the first, throws
                // the message key before anything is zipped.
                if (result.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                // 1-based position within the current page; it restarts on each page.
                var index = 1;

                foreach (var i in result.Informative4807B)
                {
                    // A record counts as deleted only if it has a non-blank confirmation number
                    // and is typed Deleted; a Deleted record with no number is printed unstamped.
                    var isDeleted = !string.IsNullOrWhiteSpace(i.EFileConfirmationNumber) && i.DocumentType == DocumentType.Deleted;

                    var w2 = InformativeMapping.Map7BToPdf(i, company, showWatermarks);

                    var fileContent = Generator.Generate(_sourcePdfPath, I480_7BPdfMapping.GetMaps(w2)).PdfData;

                    // A second, separate render from the same template and mapping feeds the
                    // employer copy, so each buffer is stamped and stored on its own.
                    var fileContent4Batch = Generator.Generate(_sourcePdfPath, I480_7BPdfMapping.GetMaps(w2)).PdfData;

                    if (isDeleted)
                    {
                        fileContent = Watermarker.Stamp(fileContent, "DELETED", RgbColor.Red);
                        fileContent4Batch = Watermarker.Stamp(fileContent4Batch, "DELETED", RgbColor.Red);
                    }
                    // The serial is padded to nine digits for the file name, e.g. 1234 becomes
                    // 000001234; a longer serial is left unchanged.
                    File.WriteAllBytes(
                        BatchHelper.GetIndividualFilePath("480.7B", i.Contractor.FirstName, i.Contractor.LastName, _individualDestinationFileDir, i.SerialNumber.ToString().PadLeft(9, '0')),
                        fileContent);
                    // The form page is added with true; the address page and the employer copy are
                    // added with false.
                    batchHelper.AddRecord("FullContractor", fileContent, true);
                    
                    // When set, an envelope address page for the contractor, built with isCompany
                    // false, follows each form in the combined contractor file only.
                    if (saga.HasAddressPage)
                    {
                        var addressOutput = Generator.Generate(_addressWindowEnvelopeSourcePdfPath, AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(i.Contractor, isCompany: false, confirmationNumber: i.EFileConfirmationNumber)));
                        batchHelper.AddRecord("FullContractor", addressOutput.PdfData, false);
                    }

                    batchHelper.AddRecord("FullEmployer", fileContent4Batch, false);

                    // For example, record 5 of the second page passes (1, 1024, 5, Total); only
                    // results from 3 to 98 that differ from the last one logged are sent.
                    progress = BatchHelper.CalculateProgress(page - 1, 1024, index, result.Total);
                    if (progress > 2 && progress <= 98 && lastReport != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.BatchPaymentFile);
                        lastReport = progress;
                    }

                    index++;
                }

                // A page of exactly 1024 records triggers another query; with 2048 records the
                // loop asks for a third page and stops only when a page returns fewer than 1024.
                page++;

            }
            while (result.Informative4807B.Count == 1024);

            // Placed before the zip step so the combined copies are complete on disk when the
            // folder is archived.
            batchHelper.FlushRemaining(); // Flush remaining records in the batch generator

            _logger.Info("99", HubType.BatchPaymentFile);

            // Name parts in order: form, year, cleaned company name, PREVIEW or the confirmation
            // number, and a local time stamp whose hour field is on a 12-hour clock.
            var filename = string.Format("480-7B_{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(company.Name),
                                         saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber,
                                         DateTime.Now.ToString("yyyyMMddhhmmss"));
            var pathToZipFile = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), filename);

            // Recursive, so the Individual, Contractor Copy and Employer Copy folders all end up
            // in the archive, which is written to the forms backup folder rather than inside the
            // folder being read.
            new FastZip().CreateZip( pathToZipFile, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.BatchPaymentFile);

            // Returns only the file name; callers must combine it with the forms backup path to
            // reach the zip.
            return filename;
        }
    }
}
