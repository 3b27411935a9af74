/*
 * Produces the 480.7D PDF batch for a company and returns the file name of the zip that contains
 * it. Handle resolves the company and application year, fills the path fields from the 480_7D
 * template and a batch-specific temp folder, and creates the output folders. RunProcess then
 * queries the company's 480.7D records in pages of 1024, renders each one into an individual PDF
 * and gives contractor and employer copies to a BatchGeneratePdfHelper for the combined files.
 * Finally the temp folder is zipped into the forms backup location, with numeric progress strings
 * logged along the way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using simplyCQRS;
using simplyCQRS.Core;
using simplyCQRS.Saga;
using Raven.Client.Linq;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Mappings;
using RalmeVia.Module.PRPay15.PdfMappings;
using RalmeVia.Utils;
using PdfEngine;
using Raven.Client;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay15.CQRS.Events;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay15.Infrastructure.Utils;
using RalmeVia.Module.PRPay15.Models;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class I480_7DCreatePdfSagaHandler : SagaHandler<I480_7DCreatePdfSaga, String>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        /// <summary>
        /// Populated in Handle and consumed in RunProcess, so RunProcess must not be called before
        /// Handle on the same instance.
        /// </summary>
        private string _sourcePdfPath;
        private string _individualDestinationFileDir;
        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;
        private string _tempPath;

        public I480_7DCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;

            // Raises the RavenDB session's request limit to its maximum so the many calls in one
            // run are not cut off by the request cap.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override String Handle(I480_7DCreatePdfSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<RalmeVia.Module.PRPay15.Data.Entities.Application>(new ApplicationQuery());

            // Progress is logged as "0", "1", per-record percentages between 3 and 98, "99" and
            // "100", in that order.
            _logger.Info("0", HubType.W2);

            _sourcePdfPath = System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7D.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name,application.Year,"480.7D",saga.EFileConfirmationNumber);
            _individualDestinationFileDir = System.IO.Path.Combine(_tempPath, "Individual");
            _contractorDestinationFileDir = System.IO.Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = System.IO.Path.Combine(_tempPath, "Employer Copy");

            // Creating existing folders is a no-op and parent folders are made as needed, so a
            // rerun with the same batch path does not throw here.
            System.IO.Directory.CreateDirectory(_tempPath);
            System.IO.Directory.CreateDirectory(_contractorDestinationFileDir);
            System.IO.Directory.CreateDirectory(_employerDestinationFileDir);
            System.IO.Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }

        private String RunProcess(Company company, string year, I480_7DCreatePdfSaga saga)
        {
            Informative4807D_SearchQueryResult result;
            var currentPage = 1;
            var progressPercent = 0;
            // Begins at 1, which is never a logged value, so the first percentage above 2 is
            // always written.
            var lastPercent = 1;

            var batchHelper = new BatchGeneratePdfHelper(new Dictionary<string, string>
            {
                ["FullContractor"] = System.IO.Path.Combine(_contractorDestinationFileDir, "480.7D_contractor_copy.pdf"),
                ["FullEmployer"] = System.IO.Path.Combine(_employerDestinationFileDir, "480.7D_employer_copy.pdf"),
            });

            _logger.Info("1", HubType.W2);
            // Because of short-circuit evaluation, a preview skips the watermark saga and always
            // gets watermarks.
            var shouldShowW2Watermarks = saga.Preview ||
                                         Bus.Execute<bool>(new ShouldShowWatermarksSaga()
                                         {
                                             Application = ModuleConfig.GetModuleConfigCurrent().Name
                                         });
            
            do
            {
                // Preview runs do not filter by confirmation number; non-preview runs take only
                // records with saga.EFileConfirmationNumber.
                result = Bus.Query<Informative4807D_SearchQueryResult>(new Informative4807D_SearchQuery
                {
                    CompanyId = company.Id,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.EFileConfirmationNumber,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = currentPage,
                        status = "All",
                        pageSize = 1024
                    },
                });

                // Any page reporting a zero total throws, leaving no zip behind.
                if (result.Total == 0)
                {
                    throw new System.Exception("UI_W2_Message_NoFormsToPrint");
                }

                var index = 1;
                foreach (var informative4807D in result.Informative4807D)
                {
                    var fullData = Generator.Generate(_sourcePdfPath,
                        I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative4807D, company,shouldShowW2Watermarks)),
                        true, false).PdfData;

                    // The serial number is left-padded with zeros to nine digits in the file name,
                    // so 56 becomes "000000056".
                    System.IO.File.WriteAllBytes(BatchHelper.GetIndividualFilePath("480.7D",
                        informative4807D.Contractor.FirstName, informative4807D.Contractor.LastName,
                        _individualDestinationFileDir,
                        informative4807D.SerialNumber.ToString().PadLeft(9, '0')
                    ), fullData);

                    batchHelper.AddRecord("FullContractor", fullData, contractor: true);
                    // The employer copy is generated again from the same record and added with
                    // contractor: false.
                    batchHelper.AddRecord("FullEmployer",
                        Generator.Generate(_sourcePdfPath,
                            I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative4807D, company, shouldShowW2Watermarks)),
                            true, false).PdfData, contractor: false);

                    // Uses the count of completed pages (currentPage - 1), the record's position
                    // within the current page and the total to compute the percentage.
                    progressPercent =
                        BatchHelper.CalculateProgress(calculatedPagedResult: currentPage - 1, pageSize: 1024,
                            index: index, total: result.Total);

                    // Only percentages from 3 to 98 that changed since the last log are written,
                    // so no value is repeated back to back.
                    if (progressPercent > 2 && progressPercent <= 98 && lastPercent != progressPercent)
                    {
                        _logger.Info(progressPercent.ToString(), HubType.W2);
                        lastPercent = progressPercent;
                    }

                    index++;
                }

                // Another page is fetched only when this one held exactly 1024 records; anything
                // fewer ends the loop.
                currentPage++;
                
            } while (System.Linq.Enumerable.Count(result.Informative4807D) == 1024);

            // Has to happen before the zip is created, since the archive captures the temp
            // folder's contents at that point.
            batchHelper.FlushRemaining();
            
            _logger.Info("99", HubType.W2);

            //compress the directory
            var zipFileName =
                $"480-7D_{year}_{PathHelper.CleanCompanyName(company.Name)}_{(saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber)}_{System.DateTime.Now.ToString("yyyyMMddhhmmss")}.zip";
            // The zip is named 480-7D_<year>_<cleaned company name>_<confirmation number or
            // PREVIEW>_<timestamp>.zip, and only that name is returned to the caller.
            var outPathFileName =
                System.IO.Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFileName);

            var fastZip = new FastZip();
            // Recursive zipping includes all three subfolders of the temp path.
            fastZip.CreateZip(outPathFileName, _tempPath, true, string.Empty);

            _logger.Info("100", HubType.W2);
            return zipFileName;
        }
    }
}
