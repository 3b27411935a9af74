/*
 * Builds contractor and employer copies of a company's 480.7A informatives and packs them into a
 * timestamped zip of PDFs. Informatives are filtered by e-file confirmation number unless this is
 * a preview. Handle loads the company and application, resolves the two source templates and
 * creates a temp folder tree. It stores those paths in fields that RunProcess reads, so Handle
 * must run before RunProcess. RunProcess pages through the informatives 1024 at a time and renders
 * each one onto both templates, writing the contractor copy as an individual file and feeding both
 * copies into a combined-file generator. It then zips the whole temp folder into the forms backup
 * location, logs progress values to the informatives hub along the way, and returns the zip file
 * name.
 */
using System.Collections.Generic;
using System.IO;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay15.Infrastructure.Utils;
using RalmeVia.Module.PRPay15.PdfMappings;
using RalmeVia.Module.PRPay15.Mappings;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class I480_7ACreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
    }

    public class I480_7ACreatePdfSagaHandler : SagaHandler<I480_7ACreatePdfSaga,string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        private string _contractorSourcePdfPath;
        private string _employerSourcePdfPath;

        private string _individualDestinationFileDir;

        private string _contractorDestinationFileDir;
        private string _employerDestinationFileDir;

        private string _tempPath;

        public I480_7ACreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Removes the per-session request cap so that long runs over many informatives are not
            // stopped by it.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }
        
        public override string Handle(I480_7ACreatePdfSaga saga)
        {
            string companyId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyId);
            Application application = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("0", HubType.Informatives);

            // Both templates live in the application's PDF folder; the contractor and employer
            // copies get the same field map but are rendered from different templates.
            _contractorSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7a_contractor.pdf");
            _employerSourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7a_employer.pdf");

            // Per-batch temp root: everything created under it, including the Individual folder,
            // ends up in the zip.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, application.Year, "480.7A", saga.EFileConfirmationNumber);
            _individualDestinationFileDir = Path.Combine(_tempPath, "Individual");

            _contractorDestinationFileDir = Path.Combine(_tempPath, "Contractor Copy");
            _employerDestinationFileDir = Path.Combine(_tempPath, "Employer Copy");

            // CreateDirectory does nothing when the folder already exists, so rerunning the same
            // batch reuses the folders and WriteAllBytes overwrites earlier files.
            Directory.CreateDirectory(_tempPath);

            Directory.CreateDirectory(_contractorDestinationFileDir);
            Directory.CreateDirectory(_employerDestinationFileDir);

            Directory.CreateDirectory(_individualDestinationFileDir);

            return RunProcess(company, application.Year, saga);
        }


        private string RunProcess(Company company,string year, I480_7ACreatePdfSaga saga)

        {
            int page = 1;

            // Last progress value logged; it starts at 1, and a value is only logged again when it
            // changes.
            int complete = 1;
            
            int progress = 0;

            Informative4807A_SearchQueryResult aux_informatives;

            // Two keyed outputs, one combined PDF per copy type; the AddRecord calls below refer
            // to these keys.
            var generator = new BatchGeneratePdfHelper(new Dictionary<string, string>
            {
                {"FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7A_contractor_copy.pdf")},
                {"FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7A_employer_copy.pdf")}
            });

            _logger.Info("1", HubType.Informatives);

            // Previews always get the watermark, and because || short-circuits,
            // ShouldShowWatermarksSaga is only executed for a real run.
            bool showWatermark = saga.Preview || Bus.Execute<bool>(
                   new ShouldShowWatermarksSaga
                   {
                       Application = RalmeVia.Config.ModuleConfig.GetModuleConfigCurrent().Name
                   });

            do
            {
                // FilterByEFileConfirmationId is off for previews, so a preview pulls the
                // company's informatives without matching the confirmation number.
                aux_informatives = Bus.Query<Informative4807A_SearchQueryResult>(new Informative4807A_SearchQuery
                {
                    CompanyId = company.Id,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.EFileConfirmationNumber,
                    PagingModel = new Models.InformativePagingModel
                    {
                        currentPage = page,
                        status = "All",
                        pageSize = 1024
                    },
                });

                // Having no forms at all aborts the run with a message key before anything is
                // zipped.
                if (aux_informatives.Total == 0)
                {
                    throw new System.Exception("UI_W2_Message_NoFormsToPrint");
                }

                int batchWithinPage = 1;

                foreach (var informative in aux_informatives.Informative4807A)
                {
                    // The mapped field set is built twice, once per template; rsF is the
                    // contractor copy.
                    var rsF = PdfEngine.Generator.Generate(_contractorSourcePdfPath, I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative, company, showWatermark))).PdfData;

                    // The serial number is zero-padded to nine digits (4521 becomes 000004521) and
                    // combined with the contractor's name to build the per-informative file path.
                    File.WriteAllBytes(BatchHelper.GetIndividualFilePath("480.7A", informative.Contractor.FirstName, informative.Contractor.LastName, _individualDestinationFileDir,
                        informative.SerialNumber.ToString().PadLeft(9, '0')), rsF);

                    var rsE = PdfEngine.Generator.Generate(_employerSourcePdfPath, I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative, company, showWatermark))).PdfData;
                    
                    generator.AddRecord("FullContractor", rsF, true);

                    generator.AddRecord("FullEmployer", rsE, false);
                    
					// Page is 1-based, so page - 1 is the number of full 1024-record pages handled
					// before this one.
					progress = BatchHelper.CalculateProgress(page - 1, 1024, batchWithinPage, aux_informatives.Total);

                    // Skips values 0 to 2 and 99 to 100, which this method logs as fixed messages,
                    // and suppresses repeats.
                    if (progress > 2 && progress <= 98 && progress != complete)
                    {
                        _logger.Info(progress.ToString(), HubType.Informatives);
                        
                        complete = progress;

                    }
                    batchWithinPage++;
                }

                // A short page ends the loop: 2500 informatives give pages of 1024, 1024 and 452,
                // so it stops after page 3. An exact multiple of 1024 costs one extra query that
                // returns an empty page.
                page += 1;
            } while (aux_informatives.Informative4807A.Count == 1024);

            // Called after the last page so that anything the generator still holds reaches the
            // combined files before the folder is zipped.
            generator.FlushRemaining();

            _logger.Info("99", HubType.Informatives);

            // The name carries the year, the cleaned company name, either PREVIEW or the
            // confirmation number, and a local timestamp.
            var zipFileName = $"480-7A_{year}_{PathHelper.CleanCompanyName(company.Name)}_{(saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber)}_{System.DateTime.Now.ToString("yyyyMMddhhmmss")}.zip";
            var destinationFilePath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), zipFileName);

            // Zips the temp folder recursively, so the Individual, Contractor Copy and Employer
            // Copy subfolders all go in.
            new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(
                destinationFilePath,
                _tempPath, true, string.Empty);

            _logger.Info("100", HubType.Informatives);

            // Only the file name is returned; the file itself sits in the forms backup folder.
            return zipFileName;

        }




    }
}
