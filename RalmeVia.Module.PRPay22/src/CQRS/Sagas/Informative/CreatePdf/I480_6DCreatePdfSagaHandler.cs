/*
 * Builds PDFs for all serial-numbered 480.6D forms of one company and archives them as a zip.
 * Handle loads the company and application year, works out the template and output paths and
 * creates the temp folders. RunProcess then queries the forms page by page, 1024 at a time,
 * writing per-form contractor PDFs and combined contractor and employer files through the batch
 * helper, with progress sent to the print hub. Confirmation numbers are stamped and saved only
 * when the run is neither preview nor reprint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfEngine;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.PdfMappings;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using ICSharpCode.SharpZipLib.Zip;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    public class I480_6DCreatePdfSagaHandler : SagaHandler<I480_6DCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        /// <summary>
        /// Handle sets these fields and RunProcess uses them, so the call order Handle then
        /// RunProcess matters.
        /// </summary>
        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;
        private string _addressWindowEnvelopeSourcePdfPath;

        public I480_6DCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Raises the RavenDB per-session request cap, which otherwise throws when exceeded, so
            // big batches are not interrupted.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override string Handle(I480_6DCreatePdfSaga saga)
        {
            var id = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(id);
            var application = Bus.Query<Application>(new ApplicationQuery());
            // Percentages on the print hub: 0 at start, 1 once setup is done, 99 after the forms
            // and 100 after the zip.
            _logger.Info("0", HubType.Print);

            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6D_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6D_employer.pdf");

            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.6D", saga.PrintOptions.EFileConfirmationNumber);

            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            _addressWindowEnvelopeSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "w2_address_window_envelope.pdf");
            // These folders must exist before RunProcess writes files. Existing folders stay as
            // they are, and their contents are included in the zip.
            Directory.CreateDirectory(_tempPath);
            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);
            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private string RunProcess(Company company, string year, I480_6DCreatePdfSaga saga)
        {
            Informative4806D_SearchQueryResult resultSet;
            var currentPage = 1;
            var previousProgress = 1;
            var progress = 0;

            var generateOptions = new Dictionary<string, string>
            {
                { "FullContractor", Path.Combine(_contractorDestinationFileDir, "480.6D_contractor_copy.pdf") },
                { "FullEmployer", Path.Combine(_employerDestinationFileDir, "480.6D_employer_copy.pdf") }
            };

            var batch = new BatchGeneratePdfHelper(generateOptions);

            _logger.Info("1", HubType.Print);
            // isPreview also becomes true when the watermark check says so, but it is used only by
            // the mappings. PrintOptions.Preview alone governs filtering, saving and naming.
            var isPreview = saga.PrintOptions.Preview
                   || Bus.Execute<bool>(new ShouldShowWatermarksSaga
                   {
                       Application = ModuleConfig.GetModuleConfigCurrent().Name
                   });

            do
            {
                // No confirmation filter applies in preview. A reprint filters on its number, and
                // a fresh run sends an empty one.
                resultSet = Bus.Query<Informative4806D_SearchQueryResult>(new Informative4806D_SearchQuery

                {

                    CompanyId = company.Id,
                    DocumentType = saga.PrintOptions.DocumentType,
                    OnlyFormsWithSerialNumber = true,
                    FilterByEFileConfirmationId = !saga.PrintOptions.Preview,
                    EFileConfirmationNumber = saga.PrintOptions.Reprint ? saga.PrintOptions.EFileConfirmationNumber : string.Empty,
                    PagingModel = new Models.I480.InformativePagingModel()
                    {
                        currentPage = currentPage,
                        status = "All",
                        pageSize = 1024
                    }
                });

                // A zero Total on any page throws before anything is saved or zipped, using the
                // message key as the text.
                if (resultSet.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                int i = 1;
                foreach (var model in resultSet.Informative480)
                {
                     // Because this comes before the deleted check, a fresh run stamps DELETED on
                     // Deleted forms whenever its confirmation number is not blank.
                     if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
                    {
                        model.EFileConfirmationNumber = saga.PrintOptions.EFileConfirmationNumber;
                    }
                    var isDeleted = !string.IsNullOrWhiteSpace(model.EFileConfirmationNumber) &&
                                    model.DocumentType == DocumentType.Deleted;
                    
                    var contractorPdfOutput = Generator.Generate(
                        _contractorSourcePdfPath,
                        I480_6DPdfMapping.GetMaps(InformativeMapping.Map6DToPdf(model, company, isPreview)), true, false).PdfData;
                    
                    var employerPdfOutput = Generator.Generate(
                        _employerSourcePdfPath,
                        I480_6DPdfMapping.GetMaps(InformativeMapping.Map6DToPdf(model, company, isPreview)), true, false).PdfData;
                    
                    if(isDeleted)
                    {
                        contractorPdfOutput = Watermarker.Stamp(contractorPdfOutput, "DELETED", RgbColor.Red, false);
                        employerPdfOutput = Watermarker.Stamp(employerPdfOutput, "DELETED", RgbColor.Red, false);
                    }

                    // Only the contractor copy, after any stamp, is written as an individual file.
                    File.WriteAllBytes(BatchHelper.GetInformativeFilePath("480.6D", model, _individualDestinationFileDir), contractorPdfOutput);

                    batch.AddRecord("FullContractor", contractorPdfOutput, true);

                    // When enabled, each contractor form is followed by its envelope address page
                    // in the combined contractor file.
                    if (saga.PrintOptions.HasAddressPage)
                    {
                        var addressPdfOutput = Generator.Generate(
                        _addressWindowEnvelopeSourcePdfPath,
                        AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(model.Contractor, false, model.EFileConfirmationNumber)), true, false);
                        batch.AddRecord("FullContractor", addressPdfOutput.PdfData, false);
                    }

                    batch.AddRecord("FullEmployer", employerPdfOutput, false);

                    // Receives the zero-based page index, the page size, the 1-based position on
                    // the page and the total. i starts over at 1 per page.
                    progress = BatchHelper.CalculateProgress(currentPage - 1, 1024, i, resultSet.Total);
                   
                    // Only changed values from 3 to 98 are logged, leaving the fixed milestones
                    // unduplicated.
                    if (progress > 2 && progress <= 98 && previousProgress != progress)
                    {
                        _logger.Info(progress.ToString(), HubType.Print);
                        previousProgress = progress;
                    }

                    i++;
                }

                // A short page stops the loop. 2050 forms give pages of 1024, 1024 and 2, while
                // exactly 2048 forms need one more query to stop.
                currentPage++; // Increment current page
            } while (resultSet.Informative480.Count == 1024);

            // Save changes
            if (!saga.PrintOptions.Reprint && !saga.PrintOptions.Preview)
            {
                // Reached only if every page rendered, so an earlier exception leaves stamped
                // numbers uncommitted.
                _session.SaveChanges();
            }

            // Must come before the zip, which includes only what is on disk under _tempPath at
            // that point.
            batch.FlushRemaining();

            _logger.Info("99", HubType.Print);
            // hh gives the 12-hour hour, so 14:05:09 becomes 020509. Preview names carry PREVIEW
            // instead of the confirmation number.
            var fileName = $"480-6D_{year}_{PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company))}_{(saga.PrintOptions.Preview ? "PREVIEW" : saga.PrintOptions.EFileConfirmationNumber)}_{DateTime.Now.ToString("yyyyMMddhhmmss")}.zip";
            var destination = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);
            var fz = new FastZip();
            fz.CreateZip(destination, _tempPath, true, string.Empty);
            _logger.Info("100", HubType.Print);
            
            // Only the file name is returned; the zip is in the forms backup folder.
            return fileName;
        }
    }
}
