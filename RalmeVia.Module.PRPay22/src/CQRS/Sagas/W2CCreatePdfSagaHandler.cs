/*
 * Builds the W2C print batch for a company as PDFs, packs them into a zip and returns the zip's
 * file name. Handle loads the company and year, fills the path and template fields, creates the
 * output folders and hands off to RunProcess. RunProcess pages through W2C forms 1024 at a time,
 * renders each form with the employee notice and routes the pages to employee, employer, inactive
 * and individual outputs. Outside reprint and preview it stamps and saves the confirmation number
 * page by page. Progress goes to the logger as percentage strings. Preview and RunProcess depend
 * on the fields that Handle sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Module.PRPay22.PdfMappings;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using ICSharpCode.SharpZipLib.Zip;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreatePdf
{
    public class W2CCreatePdfSagaHandler : SagaHandler<W2CCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        /// <summary>
        /// Read once per Handle call and appended after every employee copy of a form, while
        /// employer copies get the form alone.
        /// </summary>
        private byte[] _employeeNoticePdfData;
        private string _pdfPath;
        private string _individualFileDir;
        private string _employeeFileDir;
        private string _employerFileDir;
        private string _tempPath;
        /// <summary>
        /// Taken from the application folder, whereas both W2C templates come from the folder of
        /// this assembly.
        /// </summary>
        private string _addressWindowEnvelopeSourcePdfPath;

        public W2CCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Lifts the per-session request cap so the SaveChanges call made for every page of a
            // large batch does not run into the session's request limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(W2CCreatePdfSaga saga)
        {
            var companyStringId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyStringId);
            var applicationType = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("0", HubType.ProcessBar);
            _employeeNoticePdfData = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "PDF", "w2c_employee_notice.pdf"));
            _pdfPath = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "PDF", "w2c_form.pdf");
            // The batch folder is keyed by company name, year, the W2C label and the confirmation
            // number, and it is the folder zipped at the end of RunProcess.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, applicationType.Year, "W2C", saga.PrintOptions.EFileConfirmationNumber);
            _individualFileDir = Path.Combine(_tempPath, "Individual");
            _employeeFileDir = Path.Combine(_tempPath, "Employee Copy");
            _employerFileDir = Path.Combine(_tempPath, "Employer Copy");
            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_employeeFileDir);
            Directory.CreateDirectory(_employerFileDir);
            // The Individual folder is only needed when one PDF per form is requested.
            if (saga.PrintOptions.CreateIndividualPdfFiles && !Directory.Exists(_individualFileDir))
            {
                Directory.CreateDirectory(_individualFileDir);
            }

            return RunProcess(company, applicationType.Year, saga);
        }

        /// <summary>
        /// Renders only the first page of up to 20 forms, each followed by the employee notice,
        /// merges them into one file under the employer folder with a tick-stamped name and returns
        /// its full path.
        /// </summary>
        private string Preview(Company company, W2CCreatePdfSaga saga)
        {
            var progress = 0;
            var previousValue = 0;
            var path = Path.Combine(_employerFileDir, "w2c_preview_" + DateTime.Now.Ticks + ".pdf");
            var docs = new List<byte[]>(20);

            _logger.Info("1", HubType.ProcessBar);
            var result = Bus.Query<W2CSearchWithoutReducerQueryResult>(
                   new W2CSearchWithoutReducerQuery
                   {
                       CompanyId = company.Id,
                       PagingModel = new W2PagingModel
                       {
                           currentPage = 1,
                           orderBy = saga.PrintOptions.FormSortOptions.ToString(),
                           status = "All",
                           pageSize = 20
                       }
                   }
               );

            foreach (var w2c in result.W2Cs)
            {
                var pdfOutput = PdfEngine.Generator.Generate(_pdfPath, W2CPdfMapping.GetMaps(W2Mapping.MapW2CToPdf(w2c, company, true)));
                docs.Add(pdfOutput.PdfData);
                docs.Add(_employeeNoticePdfData);

                progress = RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2.BatchHelper.CalculateProgress(0, 20, 1, result.Total);
                if (progress > 2 && progress <= 50 && previousValue != progress)
                {
                    _logger.Info(progress.ToString(), HubType.ProcessBar);
                    previousValue = progress;
                }
            }

            // The fixed milestones 51, 75 and 100 mark the merge and the write.
            _logger.Info("51", HubType.ProcessBar);
            byte[] smallBatchBytes = BatchGeneratePdfHelper.MergeSmallBatch(docs);
            _logger.Info("75", HubType.ProcessBar);
            File.WriteAllBytes(path, smallBatchBytes);

            _logger.Info("100", HubType.ProcessBar);
            return path;
        }

        /// <summary>
        /// Returns only the zip file name, and the zip itself lands in the forms backup
        /// destination. Progress starts at 1 and ends at 99 and then 100, with per-form values in
        /// between.
        /// </summary>
        private string RunProcess(Company company, string year, W2CCreatePdfSaga saga)
        {
            int currentPage = 1;
            int batchProgress = 0;
            var cachedProgress = 1;
            var filePathDictionary = new Dictionary<string, string>()
            {
                { "FullEmployee", Path.Combine(_employeeFileDir, "w2c_employee_copy.pdf") },
                { "FullEmployer", Path.Combine(_employerFileDir, "w2c_employer_copy.pdf") },
                { "InactiveEmployee", Path.Combine(_employeeFileDir, "w2c_inactives_employee_copy.pdf") },
                { "InactiveEmployer", Path.Combine(_employerFileDir, "w2c_inactives_employer_copy.pdf") }
            };
            // Each key maps to one output file; records are added per key inside the loop and the
            // helper is flushed once after it.
            var batchPdfHelper = new BatchGeneratePdfHelper(filePathDictionary);

            _logger.Info("1", HubType.ProcessBar);

            var modelConfig = ModuleConfig.GetModuleConfigCurrent();

            // Preview always gets watermarks; otherwise ShouldShowWatermarksSaga decides for the
            // module named in the current config.
            bool shouldShowWatermarks = saga.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = modelConfig.Name });

            W2CSearchWithoutReducerQueryResult result;
            bool isFirstPage = true;
            do
            {
                // Outside preview, the query asks only for forms with a serial number and turns on
                // the confirmation id filter. The confirmation number is passed only when
                // reprinting, and an empty string goes in otherwise.
                result = Bus.Query<W2CSearchWithoutReducerQueryResult>(
                    new W2CSearchWithoutReducerQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = !saga.Preview,
                        FilterByEFileConfirmationId = !saga.Preview,
                        EFileConfirmationNumber = saga.PrintOptions.Reprint ? saga.PrintOptions.EFileConfirmationNumber : string.Empty,
                        PagingModel = new W2PagingModel
                        {
                            currentPage = currentPage,
                            orderBy = saga.PrintOptions.FormSortOptions.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    }
                );

                // An empty result on the first page throws. The message text is
                // a resource key that the UI resolves.
                if (isFirstPage && result.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                int i = 1;
                foreach (var w2c in result.W2Cs)
                {
                    // A first print stamps this run's confirmation number on each form before
                    // rendering, so the number is in place for the SaveChanges call after the
                    // page.
                    if (!saga.PrintOptions.Reprint && !saga.Preview)
                    {
                        w2c.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    var pdfOutput = PdfEngine.Generator.Generate(_pdfPath, W2CPdfMapping.GetMaps(W2Mapping.MapW2CToPdf(w2c, company, shouldShowWatermarks)));
                    // The employee copy is the form followed by the notice, and pdfOutput alone
                    // becomes the employer copy.
                    var data = BatchGeneratePdfHelper.MergeSmallBatch(new List<byte[]>
                    {
                        pdfOutput.PdfData,
                        _employeeNoticePdfData
                    });

                    // Starts empty and is filled, and used, only for a two-up layout with an
                    // address page.
                    PdfEngine.Output addressPageOutput = new PdfEngine.Output();
                    if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.TwoUp && saga.PrintOptions.HasAddressPage)
                    {
                        addressPageOutput = PdfEngine.Generator.Generate(_addressWindowEnvelopeSourcePdfPath, W2AddressPdfMapping.GetMaps(W2Mapping.MapW2CToAddressPdf(w2c, shouldShowWatermarks)));
                    }

                    if (saga.PrintOptions.CreateIndividualPdfFiles)
                    {
                        if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.TwoUp && saga.PrintOptions.HasAddressPage)
                        {
                            var individualFilePdfData = PdfEngine.Merger.Merge(new List<byte[]>
                                                    {
                                                        data,
                                                        addressPageOutput.PdfData
                                                    }, true, true);

                            // The serial number is left-padded to nine digits for the file name,
                            // so serial 42 becomes 000000042.
                            File.WriteAllBytes(RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2.BatchHelper.GetIndividualFilePath(w2c, _individualFileDir, w2c.SerialNumber.ToString().PadLeft(9, '0')), individualFilePdfData);
                        }
                        else
                        {
                            File.WriteAllBytes(RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2.BatchHelper.GetIndividualFilePath(w2c, _individualFileDir, w2c.SerialNumber.ToString().PadLeft(9, '0')), data);
                        }
                    }

                    // Inactive employees go to the separate inactive files only when that option
                    // is on; otherwise every form goes to the full files.
                    if (saga.PrintOptions.CreateSeparatePdfForInactive && w2c.Data.InactiveEmployee)
                    {
                        // The flag passed here is true only for a two-up layout without the
                        // one-copy-per-employee option, and the address page follows the employee
                        // copy in the same file.
                        batchPdfHelper.AddRecord("InactiveEmployee", data, saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.TwoUp && !saga.PrintOptions.OneCopyPerEmployee);
                        if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.TwoUp && saga.PrintOptions.HasAddressPage)
                        {
                            batchPdfHelper.AddRecord("InactiveEmployee", addressPageOutput.PdfData);
                        }
                        batchPdfHelper.AddRecord("InactiveEmployer", pdfOutput.PdfData);
                    }
                    else
                    {
                        batchPdfHelper.AddRecord("FullEmployee", data, saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.TwoUp && !saga.PrintOptions.OneCopyPerEmployee);
                        if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.TwoUp && saga.PrintOptions.HasAddressPage)
                        {
                            batchPdfHelper.AddRecord("FullEmployee", addressPageOutput.PdfData);
                        }
                        batchPdfHelper.AddRecord("FullEmployer", pdfOutput.PdfData);
                    }

                    // Progress is computed from the zero-based page index, the page size of 1024,
                    // the position i within the page and the total count.
                    batchProgress = RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2.BatchHelper.CalculateProgress(currentPage - 1, 1024, i, result.Total);
                    // Only values from 3 to 98 are sent, and only when they change, so repeats are
                    // suppressed and 1, 99 and 100 stay for the fixed milestones.
                    if (batchProgress > 2 && batchProgress <= 98 && cachedProgress != batchProgress)
                    {
                        _logger.Info(batchProgress.ToString(), HubType.ProcessBar);
                        cachedProgress = batchProgress;
                    }
                    i++;
                }

                if (!saga.PrintOptions.Reprint && !saga.Preview)
                {
                    _session.SaveChanges();
                    // Stamped forms leave the filtered set, so the next query starts again at the
                    // same page once the indexes include this save.
                    Bus.Execute(new WaitForNonStaleIndexesSaga
                    {
                        DocumentStore = _session.Advanced.DocumentStore
                    });
                }
                // A blank number leaves the stamped forms in the filtered set, so the page advances.
                if (saga.PrintOptions.Reprint || saga.Preview || string.IsNullOrEmpty(saga.PrintOptions.EFileConfirmationNumber))
                {
                    // The loop runs while a page comes back full. On a reprint of 2500 forms,
                    // pages 1, 2 and 3 return 1024, 1024 and 452, and the loop stops after the
                    // third. With exactly 2048 forms, a third query returns none and ends the loop
                    // without throwing, because isFirstPage is already false.
                    currentPage++;
                }
                isFirstPage = false;

            }
            while (result.W2Cs.Count == 1024);

            // Runs once, after the last page and before the folder is zipped.
            batchPdfHelper.FlushRemaining();

            _logger.Info("99", HubType.ProcessBar);

            if (!saga.Preview)
            {
                // Outside preview the indexes are brought up to date before returning, so queries
                // that follow see the saved forms.
                Bus.Execute(new WaitForNonStaleIndexesSaga
                {
                    DocumentStore = _session.Advanced.DocumentStore
                });
            }

            // The name joins W2C and the year, then the cleaned company name, PREVIEW or the
            // confirmation number, and a timestamp, separated by underscores.
            var fileName = string.Format("W2C{0}_{1}_{2}_{3}.zip", year, PathHelper.CleanCompanyName(company.Name), saga.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber, DateTime.Now.ToString("yyyyMMddhhmmss"));
            var tempDestination = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);

            var fastZip = new FastZip { CreateEmptyDirectories = true };
            // FastZip adds the batch folder recursively with an empty filter, so Employee Copy,
            // Employer Copy and Individual all go in, empty folders included.
            fastZip.CreateZip(tempDestination, _tempPath, true, string.Empty);
            _logger.Info("100", HubType.ProcessBar);

            return fileName;
        }
    }
}
