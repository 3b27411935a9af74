/*
 * Builds the 480.7D PDF batch for one company. Handle loads the company and application year, sets
 * the template and output folders in instance fields and creates them. RunProcess then pages
 * through the company's informatives and writes one contractor PDF per record. It adds pages to a
 * combined contractor file and a combined employer file, then zips the temp folder into the forms
 * backup folder. Progress is logged as numbers from 0 to 100, and the result is the zip's file
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using PdfEngine;
using Raven.Client;
using ICSharpCode.SharpZipLib.Zip;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_7DCreatePdfSagaHandler : simplyCQRS.Saga.SagaHandler<I480_7DCreatePdfSaga, string>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        
		/// <summary>
		/// Set by Handle on each call and read by RunProcess, so RunProcess only works after Handle
		/// has filled them.
		/// </summary>
		private string _sourcePdfPath;
		private string _individualDestinationFileDir;
		private string _contractorDestinationFileDir;
		private string _employerDestinationFileDir;
        private string _tempPath;
		private string _addressWindowEnvelopeSourcePdfPath;
        
        public I480_7DCreatePdfSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            _logger = logger;
            // Raises RavenDB's per-session request cap so a long batch on this session does not
            // exceed it and throw.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override string Handle(I480_7DCreatePdfSaga saga)
        {
            string stringCompanyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(stringCompanyId);
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            
            _logger.Info("0");
			
            _sourcePdfPath = Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7D.pdf");
            _tempPath = PathHelper.GetTempPathForCompanyBatch(company.Name, application.Year, "480.7D", saga.EFileConfirmationNumber);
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
        
        private string RunProcess(Company company, string year, I480_7DCreatePdfSaga saga)
        {
            Informative4807D_SearchQueryResult queryResult;
            var index = 1;
            var progress = 0;
            var previousProgress = 1;
			
            // Collects pages into two combined PDFs, one per key, at the paths given; the keys
            // must match those passed to AddRecord.
            var batchGeneratePdfHelper = new BatchGeneratePdfHelper(
                new Dictionary<string, string>
                {
                    { "FullContractor", Path.Combine(_contractorDestinationFileDir, "480.7D_contractor_copy.pdf") },
                    { "FullEmployer", Path.Combine(_employerDestinationFileDir, "480.7D_employer_copy.pdf") }
                }
            );
			
            _logger.Info("1");
			
            // Preview runs always get watermarks; otherwise a separate saga decides.
            var showWatermarks = saga.Preview || simplyCQRS.Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
			
            // Reads informatives 1024 at a time from page 1 and stops after a short page, e.g.
            // 2,100 records give pages of 1024, 1024 and 52.
            do
            {
                queryResult = simplyCQRS.Bus.Query<Informative4807D_SearchQueryResult>(new Informative4807D_SearchQuery
                {
                    CompanyId = company.Id,
                    FilterByEFileConfirmationId = !saga.Preview,
                    EFileConfirmationNumber = saga.EFileConfirmationNumber,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = index,
                        status = "All",
                        pageSize = 1024
                    }
                });

                // An empty result aborts the run with a message key before any zip is made.
                if (queryResult.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToPrint");
                }

                var total = 1;
                foreach (var informative in queryResult.Informative4807D)
                {
                    // A record counts as deleted only if it was e-filed (has a confirmation
                    // number) and is of the Deleted type.
                    var isDeleted = !string.IsNullOrWhiteSpace(informative.EFileConfirmationNumber) && informative.DocumentType == DocumentType.Deleted;

                    // The contractor and employer copies are built from the same mapping as
                    // separate byte arrays, so each can be stamped on its own.
                    var pdfDataContractor = Generator.Generate(_sourcePdfPath, I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative, company, showWatermarks)), true, false).PdfData;
                    var pdfDataEmployer = Generator.Generate(_sourcePdfPath, I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative, company, showWatermarks)), true, false).PdfData;

					if (isDeleted)
					{
                       	pdfDataContractor = Watermarker.Stamp(pdfDataContractor, "DELETED", RgbColor.Red, false);
						pdfDataEmployer = Watermarker.Stamp(pdfDataEmployer, "DELETED", RgbColor.Red, false);
					}
					
					// Each contractor copy is also saved alone in the Individual folder; the
					// serial is padded to nine digits, e.g. 42 becomes 000000042.
					File.WriteAllBytes(BatchHelper.GetIndividualFilePath("480.7D", informative.Contractor.FirstName, informative.Contractor.LastName, _individualDestinationFileDir, informative.SerialNumber.ToString().PadLeft(9, '0')), pdfDataContractor);

                    batchGeneratePdfHelper.AddRecord("FullContractor", pdfDataContractor, true);
					
					// The address window envelope page goes right after the contractor copy, in
					// the contractor file only.
					if (saga.HasAddressPage)
					{
						var pdfAddressData = Generator.Generate(
							_addressWindowEnvelopeSourcePdfPath,
							AddressPdfMapping.GetMaps(InformativeMapping.MapInformativeToAddressPdf(informative.Contractor, false, informative.EFileConfirmationNumber)),
							true,
							false
						);
	                    batchGeneratePdfHelper.AddRecord("FullContractor", pdfAddressData.PdfData, false);
					}

                    batchGeneratePdfHelper.AddRecord("FullEmployer", pdfDataEmployer, false);

                    // Progress comes from the zero-based page number, page size, 1-based position
                    // in the page and the overall total.
                    progress = BatchHelper.CalculateProgress(index - 1, 1024, total, queryResult.Total);
                    // Only changed values from 3 to 98 are logged, leaving 0, 1, 99 and 100 to the
                    // fixed stage messages.
                    if (progress > 2 && progress <= 98 && previousProgress != progress)
                    {
                        _logger.Info(progress.ToString());
                        previousProgress = progress;
                    }

                    total++;
                }
                index++;
            } while (queryResult.Informative4807D.Count == 1024);
			
			// Writes any pages still held so both combined PDFs are complete before the folder is
			// zipped.
			batchGeneratePdfHelper.FlushRemaining();
			
            _logger.Info("99");

            // E.g. a preview gives 480-7D_<year>_<cleaned company name>_PREVIEW_<timestamp>.zip;
            // otherwise the confirmation number takes PREVIEW's place.
            var name = $"480-7D_{year}_{PathHelper.CleanCompanyName(company.Name)}_{(saga.Preview ? "PREVIEW" : saga.EFileConfirmationNumber)}_{DateTime.Now.ToString("yyyyMMddhhmmss")}.zip";
            var destinationPath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), name);
            // Zips the whole temp folder, subfolders included, with no file filter.
            new FastZip().CreateZip(destinationPath, _tempPath, true, string.Empty);
            
			_logger.Info("100");
			
            return name;
        }
    }
}
