/*
 * Renders W2 PDFs for a company and packages them into a zip. Handle resolves the template paths
 * and a per-company batch temp folder and creates its directories. RunProcess then pages through
 * W2SearchQuery results 1024 at a time, fills the employee, employer and optional address
 * templates for each form, and writes optional individual files. Batch pages go to either the full
 * or the inactive-employee files through BatchGeneratePdfHelper. Outside preview and reprint,
 * forms are stamped with the confirmation number and the session is saved; finally the temp folder
 * is zipped into the forms backup path and the zip name is returned.
 */
using PdfEngine;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Module.PRPay22.PdfMappings;
using ICSharpCode.SharpZipLib.Zip;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Logging;
using System;
using System.Collections.Generic;
using System.IO;


namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreatePdf
{
    public class W2CreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Preview { get; set; }
        public W2PrintModel PrintOptions { get; set; }
    }

    public class W2CreatePdfSagaHandler : SagaHandler<W2CreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly RalmeVia.Logging.ILogger _logger;

        /// <summary>
        /// These path fields are set in Handle and read in RunProcess, so RunProcess depends on
        /// Handle having filled them first.
        /// </summary>
        private string _employeeNormalSourcePdfPath;
        private string _employeeLegalSourcePdfPath;
        private string _employeeTwoUpSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _employeeDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public W2CreatePdfSagaHandler(IDocumentSession session, RalmeVia.Logging.ILogger logger)
        {
            _session = session;
            _logger = logger;
            // The per-session request cap is lifted for the duration of the batch run.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(W2CreatePdfSaga saga)
        {
            string companyId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyId);
            Application application = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("0", Logging.HubType.Console);
            //Prepare info.
            _employeeNormalSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_empleado.pdf");
            _employeeTwoUpSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_2up.pdf");
            _employeeLegalSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_legal.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_patrono.pdf");

            // The temp folder is keyed by company name, year, "W2" and the confirmation number,
            // and it is the folder that gets zipped at the end.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, application.Year, "W2",
                saga.PrintOptions.EFileConfirmationNumber);

            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _employeeDestinationFileDir = Path.Combine(_tempPath, "Employee Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");

            // CreateDirectory does nothing when the folder already exists. The Individual folder
            // is created only when individual files were requested.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_employeeDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);

            if (saga.PrintOptions.CreateIndividualPdfFiles && !Directory.Exists(_individualDestinationFileDir))
            {
                Directory.CreateDirectory(_individualDestinationFileDir);
            }
            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, W2CreatePdfSaga saga)
        {
            int pageIndex = 1, fileProgressTracker = 0, lastReportedProgress = 1;
            W2SearchQueryResult w2Search;

            // The four keys are the names that AddRecord uses to route pages to each output file.
            BatchGeneratePdfHelper batchHelper = new BatchGeneratePdfHelper(new Dictionary<string, string>
                {
                    { "FullEmployee", Path.Combine(_employeeDestinationFileDir, "w2_employee_copy.pdf") },
                    { "FullEmployer", Path.Combine(_employerDestinationFileDir, "w2_employer_copy.pdf") },
                    { "InactiveEmployee", Path.Combine(_employeeDestinationFileDir, "w2_inactives_employee_copy.pdf") },
                    { "InactiveEmployer", Path.Combine(_employerDestinationFileDir, "w2_inactives_employer_copy.pdf") },
                });

            _logger.Info("1", Logging.HubType.Console);

            // For previews the value is true without running ShouldShowWatermarksSaga. Otherwise
            // it is that saga's result for the current module.
            var hideWatermark = saga.Preview || Bus.Execute<bool>(new ShouldShowWatermarksSaga
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            });

            string fullTemplate = null;
            string inactiveTemplate = null;

            // The batch template depends on FormLayoutOptions, and any value outside these cases
            // leaves it null. TwoUp also copies the instructions PDF into the employee folder,
            // overwriting any earlier copy.
            switch (saga.PrintOptions.FormLayoutOptions)
            {
                case W2LayoutOptions.Normal:
                    fullTemplate = _employeeNormalSourcePdfPath;
                    break;
                case W2LayoutOptions.Legal:
                    fullTemplate = _employeeLegalSourcePdfPath;
                    break;
                case W2LayoutOptions.TwoUp:
                    fullTemplate = _employeeTwoUpSourcePdfPath;
                    File.Copy(Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_2up-instructions.pdf"), Path.Combine(_employeeDestinationFileDir, "_w2-instructions.pdf"), true);
                    break;
            }

            // Despite its name, inactiveTemplate is the template for individual files, chosen by
            // IndividualFormLayout. The instructions are copied only when individual files are
            // made, because only then does that folder exist.
            switch (saga.PrintOptions.IndividualFormLayout)
            {
                case W2LayoutOptions.Normal:
                    inactiveTemplate = _employeeNormalSourcePdfPath;
                    break;
                case W2LayoutOptions.Legal:
                    inactiveTemplate = _employeeLegalSourcePdfPath;
                    break;
                case W2LayoutOptions.TwoUp:
                    inactiveTemplate = _employeeTwoUpSourcePdfPath;
                    if (saga.PrintOptions.CreateIndividualPdfFiles)
                    {
                        File.Copy(Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_2up-instructions.pdf"), Path.Combine(_individualDestinationFileDir, "_w2-instructions.pdf"), true);
                    }
                    break;
            }
            do
            {
                // Outside preview, only forms with a serial number are fetched, filtered by
                // confirmation id. A reprint passes its confirmation number, and other runs pass
                // an empty string. Pages start at 1.
                w2Search = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = !saga.Preview,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.PrintOptions.Reprint ? saga.PrintOptions.EFileConfirmationNumber : string.Empty,
                    PagingModel = new W2PagingModel
                    {
                        currentPage = pageIndex,
                        orderBy = saga.PrintOptions.FormSortOptions.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // Total counts all matches, so this throws on the first page when nothing is
                // printable.
                if (w2Search.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                // The counter starts at 1 and is incremented only after the progress calculation
                // for each form.
                int storedForms = 1;
                foreach (var form in w2Search.W2S)
                {
                    if (!saga.PrintOptions.Reprint && !saga.Preview)
                    {
                        // The stamp is placed on the returned form objects; SaveChanges after the
                        // loop runs under this same Reprint/Preview condition.
                        form.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }

                    // The same W2 mapping feeds both the employee template and the employer
                    // template, and it is built separately for each call.
                    Output formPdf = Generator.Generate(fullTemplate, W2PdfMapping.GetMaps(W2Mapping.MapW2ToPdf(form, company, hideWatermark)), true, false);
                    Output employerPdf = Generator.Generate(_employerSourcePdfPath, W2PdfMapping.GetMaps(W2Mapping.MapW2ToPdf(form, company, hideWatermark)), true, false);
                    Output addressPdf = new Output();

                    // The address page is made only for the Normal layout with HasAddressPage set.
                    // Otherwise addressPdf stays an empty Output.
                    if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal && saga.PrintOptions.HasAddressPage)
                    {
                        addressPdf = Generator.Generate(_addressWindowEnvelopeSourcePdfPath, W2AddressPdfMapping.GetMaps(W2Mapping.MapW2ToAddressPdf(form, hideWatermark)), true, false);
                    }

                    // Individual
                    if (saga.PrintOptions.CreateIndividualPdfFiles)
                    {
                        Output individualPdf = Generator.Generate(inactiveTemplate, W2PdfMapping.GetMaps(W2Mapping.MapW2ToPdf(form, company, hideWatermark)), true, false);

                        if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal && saga.PrintOptions.HasAddressPage)
                        {
                            // The individual file is the form followed by its address page. Its
                            // name uses the serial number padded to 9 digits, so 42 becomes
                            // "000000042".
                            var addTwoPdFs = PdfEngine.Merger.Merge(new List<byte[]>() { individualPdf.PdfData, addressPdf.PdfData }, true, true);
                            File.WriteAllBytes(BatchHelper.GetIndividualFilePath(form, _individualDestinationFileDir, form.SerialNumber.ToString().PadLeft(9, '0')), addTwoPdFs);
                        }
                        else
                        {
                            File.WriteAllBytes(BatchHelper.GetIndividualFilePath(form, _individualDestinationFileDir, form.SerialNumber.ToString().PadLeft(9, '0')), individualPdf.PdfData);
                        }
                    }

                    //Batch
                    if (saga.PrintOptions.CreateSeparatePdfForInactive && form.Data.InactiveEmployee)
                    {
                        // Inactive employees go to the inactive files only when
                        // CreateSeparatePdfForInactive is on; otherwise every form goes to the
                        // full files. The third AddRecord argument is true only for the Normal
                        // layout without OneCopyPerEmployee.
                        batchHelper.AddRecord("InactiveEmployee", formPdf.PdfData, (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal) && !saga.PrintOptions.OneCopyPerEmployee);

                        if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal && saga.PrintOptions.HasAddressPage)
                        {
                            batchHelper.AddRecord("InactiveEmployee", addressPdf.PdfData, false);
                        }

                        batchHelper.AddRecord("InactiveEmployer", employerPdf.PdfData, false);
                    }
                    else
                    {
                        batchHelper.AddRecord("FullEmployee", formPdf.PdfData, (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal) && !saga.PrintOptions.OneCopyPerEmployee);

                        if (saga.PrintOptions.FormLayoutOptions == W2LayoutOptions.Normal && saga.PrintOptions.HasAddressPage)
                        {
                            batchHelper.AddRecord("FullEmployee", addressPdf.PdfData, false);
                        }

                        batchHelper.AddRecord("FullEmployer", employerPdf.PdfData, false);
                    }

                    // pageIndex - 1 passes the number of pages already finished, because pages are
                    // 1-based here.
                    fileProgressTracker = BatchHelper.CalculateProgress(pageIndex - 1, 1024, storedForms, w2Search.Total);
                    // Only values from 3 to 98 that differ from the last reported value are sent,
                    // which avoids repeating the same percentage for every form.
                    if (fileProgressTracker > 2 && fileProgressTracker <= 98)
                    {
                        if (lastReportedProgress != fileProgressTracker)
                        {
                            _logger.Info(fileProgressTracker.ToString(), Logging.HubType.Console);
                            lastReportedProgress = fileProgressTracker;
                        }
                    }
                    storedForms++;
                }

                // Paging continues while a full page of 1024 forms comes back.
                pageIndex++;
            } while (w2Search.W2S.Count == 1024);

            //Save w2 pr modifications. Only save when this is not a preview and not a reprint.
            if (!saga.PrintOptions.Reprint && !saga.Preview)
            {
                _session.SaveChanges();
            }

            // This runs after the last AddRecord and before zipping, because the zip reads the
            // output folders.
            batchHelper.FlushRemaining();

            _logger.Info("99", Logging.HubType.Console);
            // Previews save nothing to the database, so they skip the index wait.
            if (!saga.Preview)
            {
                Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            }

            // The name has the form W2{year}_{company}_{PREVIEW or confirmation
            // number}_{timestamp}.zip. The "hh" specifier is a 12-hour clock, so morning and
            // afternoon times give the same hour digits.
            var formFileName = string.Format(
                            "W2{0}_{1}_{2}_{3}.zip",
                            year,
                            PathHelper.CleanCompanyName(company.Name),
                            saga.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber,
                            DateTime.Now.ToString("yyyyMMddhhmmss")
                        );

            var backupFilePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), formFileName);
            // The third argument, true, makes the zip recurse, so the Individual, Employee Copy
            // and Employer Copy subfolders are included.
            new FastZip().CreateZip(backupFilePath, _tempPath, true, string.Empty);

            _logger.Info("100", Logging.HubType.Console);

            // Only the file name is returned; the zip itself sits in the forms backup folder.
            return formFileName;
        }
    }
}
