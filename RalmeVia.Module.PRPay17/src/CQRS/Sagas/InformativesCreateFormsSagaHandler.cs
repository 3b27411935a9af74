/*
 * Builds informative tax-form documents for one company and year from per-contractor payment
 * totals. Handle checks that the company has contractors, deletes the existing forms of the
 * requested type through the bus and pages through the PaymentsByContractorReducer index 1024 rows
 * at a time. Each contractor's payments go to the processor for its form type, and all new
 * documents are written through one shared bulk insert. A processor compares the newly mapped form
 * with the latest stored form for that contractor. It then stores nothing, a new form, an amended
 * form, or a Deleted copy of the old form followed by the new one. Progress goes to the hub logger
 * as percentage strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Infrastructure;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Linq;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
	/// <summary>
	/// Saga handler that regenerates one informative type (or the 6A/6B pair) for a company, using
	/// one document session for every query in the run.
	/// </summary>
	public class InformativesCreateFormsSagaHandler : SagaHandler<InformativesCreateFormsSaga>
	{
		/// <summary>
		/// Shared by Handle and every processor; each per-contractor lookup is a request on this
		/// one session.
		/// </summary>
		private readonly IDocumentSession _session;
		private readonly RalmeVia.Logging.ILogger _logger;
		/// <summary>
		/// Used only to warn about reducer rows whose contractor document cannot be loaded.
		/// </summary>
		private readonly Logger _nlog = LogManager.GetLogger("Server");

		#region Constructors and Desctructors
		public InformativesCreateFormsSagaHandler(IDocumentSession session, RalmeVia.Logging.ILogger logger)
		{
			_session = session;
			// A run issues at least one session query per contractor, and one per payment for the
			// ProcessPayments types, so the per-session request cap is lifted to keep large
			// companies from hitting the limit.
			_session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
			_logger = logger;
		}
		#endregion

		/// <summary>
		/// Order matters: old forms are deleted and indexes are caught up before the reducer index
		/// is read, and the final index wait runs only after the bulk insert has been disposed.
		/// </summary>
		public override void Handle(InformativesCreateFormsSaga saga)
		{
			var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
			var app = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
			_logger.Info("1", RalmeVia.Logging.HubType.PRPay17);
			// Required to work
            if(_session.Query<Contractor>().Count(x => x.CompanyId == company.Id) == 0)
            {
                // Thrown when the company has no contractors; the message is a UI resource key
                // rather than readable text.
                throw new Exception("UI_W2_Main_NoContractorsError");
            }

			// Waits for the indexes so the contractor count and the reducer rows reflect all
			// stored data before deleting and regenerating.
			Bus.Execute<WaitForNonStaleIndexesSaga>(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore});
			_logger.Info("5", RalmeVia.Logging.HubType.PRPay17);
			// The combined 6AB request clears both the 6A and the 6B forms, because one run
			// produces either or both of them.
			if (saga.InformativeType == InformativeType.I480_6AB)
			{
				Bus.Send(new InformativeDeleteFormsByTypeCommand { CompanyId = company.Id, InformativeType = InformativeType.I480_6A });
				Bus.Send(new InformativeDeleteFormsByTypeCommand { CompanyId = company.Id, InformativeType = InformativeType.I480_6B });

				// Creates the InformativeReturns holder when it is missing, so the less-than-500
				// choice can be stored on the company and saved before the bulk insert starts.
				if (company.AnnualInformation.InformativeReturns == null)
				{
					company.AnnualInformation.InformativeReturns = new InformativeReturns();
				}
				company.AnnualInformation.InformativeReturns.Include4806AWithLessThan500 = saga.CreateALessThan500;
				_session.SaveChanges();
            }
            else
            {
                // Every other type deletes only its own forms.
                Bus.Send(new InformativeDeleteFormsByTypeCommand { CompanyId = company.Id, InformativeType = saga.InformativeType });
            }
			_logger.Info("10", RalmeVia.Logging.HubType.PRPay17);
			// Actual work
			using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
			{
                // instances counts contractors handled in the current page and feeds the progress
                // percentage.
                int instances = 0;
			    // currentKey is the zero-based page index, and skippedPage collects the rows the
			    // server reports as skipped so later pages do not re-read rows.
			    int currentKey = 0;
                int skippedPage = 0;
                int lastPercentage = 0;

                List<PaymentsByContractorReducer.Result> results;
			    RavenQueryStatistics stats;
			    do
			    {
			        // The Include loads each row's contractor along with the page, so the Load
			        // calls below can be answered from the session instead of one request per
			        // contractor.
			        results = _session.Query<PaymentsByContractorReducer.Result, PaymentsByContractorReducer>()
			                                        .Customize(x => x.WaitForNonStaleResultsAsOfNow())
			                                        .Where(x => x.CompanyId == company.Id && x.InformativeType == saga.InformativeType && x.Year == app.Year)
			                                        .Include<PaymentsByContractorReducer.Result, Contractor>(i => i.ContractorId) // load the contractors in this batch at the same time
			                                        .Statistics(out stats)
			                                        .Skip(currentKey * 1024 + skippedPage) // increase skipped by previus iterations skipped
			                                        .Take(1024)
			                                        .ToList(); // force query to executed 
                    // Starts at 1 rather than 0, so the percentage for a page is one ahead of the
                    // count actually handled.
                    instances = 1; // reset instances sum
                    foreach (var result in results)
			        {
			            // Rows without a contractor id or without payments are skipped and do not
			            // advance progress.
			            if (result.ContractorId != null)
			            {
			                var payments = result.Payments.ToList();
			                if (payments.Count != 0)
			                {
			                    Contractor contractor;
			                    // The contractor is first loaded untyped; if the session returns a
			                    // dynamic JSON object, it is converted to Contractor and given the
			                    // id, because the converted object does not carry it.
			                    var dynamicContractor = _session.Load<object>(result.ContractorId) as IDynamicJsonObject;
			                    if (dynamicContractor == null)
			                    {
			                        // Otherwise the typed load is used, which may return null for
			                        // a missing document.
			                        contractor = _session.Load<Contractor>(result.ContractorId);
			                    }
			                    else
			                    {
			                        contractor = dynamicContractor.Inner.CastTo<Contractor>();
			                        contractor.Id = result.ContractorId;
			                    }
			                    if(contractor == null)
			                    {
			                        // A missing contractor is logged and skipped without counting
			                        // toward progress.
			                        _nlog.Warn("Attempting to create an informative for a non-existing contractor: {0}. Skipping.", result.ContractorId);
			                        continue;
			                    }

			                    // The exemption counts only when the flag is set and a code is
			                    // present. It is passed to the 6AB processor as the
			                    // allowMoreThan1500InA option.
			                    bool hasExemptCode = contractor.HasExemptCode && !string.IsNullOrEmpty(contractor.ExemptCode);
			                    // Form types with no case here produce no documents, but the
			                    // contractor still counts toward progress.
			                    switch (saga.InformativeType)
			                    {
			                        case InformativeType.I480_6AB:
			                            Process4806ABPayments(payments, contractor, company.Id, bulkInsert, saga.AmendmentReason, saga.CreateALessThan500, hasExemptCode);
			                            break;
			                        case InformativeType.I480_6C:
			                            Process4806CPayments(payments, contractor, company.Id, bulkInsert, saga.AmendmentReason);
			                            break;
			                        case InformativeType.I480_6D:
			                            ProcessPayments(payments, _session.Query<Informative4806D, I4806DIndex>(), saga.InformativeType, company.Id, contractor, bulkInsert, saga.AmendmentReason);
			                            break;
			                        case InformativeType.I480_7:
			                            ProcessPayments(payments, _session.Query<Informative4807, I4807Index>(), saga.InformativeType, company.Id, contractor, bulkInsert, saga.AmendmentReason);
			                            break;
			                        case InformativeType.I480_7A:
			                            ProcessPayments(payments, _session.Query<Informative4807A, I4807AIndex>(), saga.InformativeType, company.Id, contractor, bulkInsert, saga.AmendmentReason);
			                            break;
			                        case InformativeType.I480_7B:
			                            ProcessPayments(payments, _session.Query<Informative4807B, I4807BIndex>(), saga.InformativeType, company.Id, contractor, bulkInsert, saga.AmendmentReason);
			                            break;
			                        case InformativeType.I480_7C:
			                            ProcessPayments(payments, _session.Query<Informative4807C, I4807CIndex>(), saga.InformativeType, company.Id, contractor, bulkInsert, saga.AmendmentReason);
			                            break;
			                        case InformativeType.I480_7D:
			                            ProcessPayments(payments, _session.Query<Informative4807D, I4807DIndex>(), saga.InformativeType, company.Id, contractor, bulkInsert, saga.AmendmentReason);
			                            break;

			                    }
			                    // Example: on page currentKey = 2 with instances = 51 and 4000
			                    // total results, progress is (2048 + 51) / 4000 × 100 = 52.475,
			                    // logged as "52".
			                    instances++;
			                    lastPercentage = CalculateProgress(instances, currentKey, 1024, stats.TotalResults);
			                    // Only values from 20 to 98 are logged here; "99" and "100" are
			                    // logged after the loop, and the steps before the loop log "1",
			                    // "5" and "10".
			                    if (lastPercentage >= 20 && lastPercentage < 99)
			                    {
			                        _logger.Info(lastPercentage.ToString(), RalmeVia.Logging.HubType.PRPay17);
			                    } 
			                }
			            }
			        }
			        currentKey++;
                    // Example: if page 0 reports 3 skipped results, page 1 starts at 1 × 1024 + 3
                    // = 1027.
                    skippedPage += stats.SkippedResults;
			    } while (results.Count == 1024);
			}
			// Leaving the using block has disposed the bulk insert, so the index wait that follows
			// covers the documents it wrote.
			_logger.Info("99", RalmeVia.Logging.HubType.PRPay17);
			Bus.Execute<WaitForNonStaleIndexesSaga>(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
			_logger.Info("100", RalmeVia.Logging.HubType.PRPay17);
		}

        /// <summary>
        /// Returns the share of rows already handled as a whole percentage, counting full earlier
        /// pages plus the position in the current page. Values are truncated toward zero and capped
        /// at 100.
        /// </summary>
        private int CalculateProgress(int iteration, int currentPage, int elementsPerPage, int total)
        {
            double percentCalculated = (((currentPage * elementsPerPage) + iteration) / (double)total) * 100;
            return percentCalculated > 100 ? 100 : (int)percentCalculated;
        }

		/// <summary>
		/// Shared reconciliation for the single-payment form types. Each payment is mapped on its
		/// own and compared with the newest stored form of type T for that payment's contractor and
		/// company. Each payment costs one query.
		/// </summary>
		private void ProcessPayments<T>(List<Payment> payments, IRavenQueryable<T> query, InformativeType informativeType, string companyId, Contractor contractor, Raven.Client.Document.BulkInsertOperation bulkInsert, string amendmentReason)
			where T : InformativeReturnBase
		{
			foreach (var payment in payments)
			{
				// The newest form by CreatedOn counts as the current version, and every later
				// decision compares against it.
				var previousResult = query
					.Where(x => x.ContractorId == payment.PaymentsByContractorId && x.CompanyId == companyId)
					.OrderByDescending(x => x.CreatedOn)
					.FirstOrDefault();

				var result = (T)PaymentToInformativeMapper.Map(informativeType, payment, contractor);

				if (previousResult == null)
				{
					// We haven't created informatives for this person - simply add him to the list
					bulkInsert.Store(result);
					// With no earlier form, the mapped form is stored as it is.
					continue;
				}

				// Same Logic as in 6AB case
				if (previousResult.ManuallyDeleted || previousResult.DocumentType == DocumentType.Deleted)
				{
					// A form that is already deleted, or that a user deleted by hand, is left
					// alone, so regenerating never brings it back.
					continue;
				}

				if (previousResult.Contractor.SSN != result.Contractor.SSN)
				{
					// New SSN, delete for this SSN and create new document with new SSN
					var previousResultToDelete = previousResult.Copy();
					// Clearing Id makes the bulk insert store the copy as a new document, leaving
					// the old one unchanged. The copy keeps the old serial number as both its
					// serial and its original serial.
					previousResultToDelete.Id = null;
					previousResultToDelete.EFileConfirmationNumber = null;
					previousResultToDelete.Amended = false;
					previousResultToDelete.AmendmentReason = amendmentReason;
					previousResultToDelete.DocumentType = DocumentType.Deleted;
					previousResultToDelete.CreatedOn = DateTime.Now;
					previousResultToDelete.SerialNumber = previousResult.SerialNumber;
					previousResultToDelete.OriginalSerialNumber = previousResult.SerialNumber;
					bulkInsert.Store(previousResultToDelete);

					// In any case, store the new result
					result.CreatedOn = previousResultToDelete.CreatedOn.AddSeconds(2);
					bulkInsert.Store(result);
				}
                else if (InformativeChangeDetector.HasDemographicChanges(previousResult, result) || InformativeChangeDetector.HasAmountChanges(informativeType, previousResult, result))
				{
					// Same SSN but some changes were made to the previous form - Amend it
					result.DocumentType = DocumentType.Amended;
					result.Amended = true;
					result.AmendedDate = DateTime.Now;
					result.AmendmentReason = amendmentReason;
					// The amendment points back to the form it replaces through that form's serial
					// number.
					result.OriginalSerialNumber = previousResult.SerialNumber;
					bulkInsert.Store(result);
				}
			} 
		}

		/// <summary>
		/// Sums all of a contractor's payments into one summary, and the mapper builds a 4806A, a
		/// 4806B, both or neither from it. Each of the two forms is then reconciled on its own
		/// against its newest stored version. The *HydratedFromDatabase flags mean only "already
		/// handled, skip the remaining steps".
		/// </summary>
		private void Process4806ABPayments(List<Payment> payments, Contractor contractor, string companyId, BulkInsertOperation bulkInsert, string amendmentReason, bool createALessThan500, bool allowMoreThan1500InA)
		{
			var payment = CalculatePayment6ABSummary.Sum(payments, companyId, contractor.Id);
			var monthlySummary = CalculatePayment6ABSummary.GetMonthlySummary(payments);
			var mapper = new Payment6ABToInformativeMapper(payment, contractor, createALessThan500, allowMoreThan1500InA);

			// Null when this run should produce no 4806A for the contractor; the same holds for
			// Form4806B below.
			var informative4806A = mapper.Form4806A;
			//Mark whether this A can be deleted
			bool informative4806AHydratedFromDatabase = false;

			var informative4806B = mapper.Form4806B;
            //Mark whether this B can be deleted
			bool informative4806BHydratedFromDatabase = false;

			// The options used are saved on the generated forms, and only the 4806B also gets the
			// monthly breakdown.
			if (informative4806A != null)
			{
				informative4806A.CreatedWithAllowLessThan500Option = createALessThan500;
				informative4806A.CreatedWithAllowMoreThan1500Option = allowMoreThan1500InA;
			}

			if (informative4806B != null)
			{
				informative4806B.CreatedWithAllowLessThan500Option = createALessThan500;
				informative4806B.CreatedWithAllowMoreThan1500Option = allowMoreThan1500InA;
				informative4806B.MonthlySummary = monthlySummary;
			}
			// Both lookups filter on InformativeType as well as contractor and company, then take
			// the newest by CreatedOn.
			Informative4806A previousResult4806A = _session.Query<Informative4806A, I4806AIndex>()
					.Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId && x.InformativeType == InformativeType.I480_6A).OrderByDescending(x => x.CreatedOn).FirstOrDefault();

			Informative4806B previousResult4806B = _session.Query<Informative4806B, I4806BIndex>()
					.Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId && x.InformativeType == InformativeType.I480_6B).OrderByDescending(x => x.CreatedOn).FirstOrDefault();

			#region Treatment for 6A
			// With no stored 4806A, any new one is stored, and a null one leaves nothing to do.
			if (previousResult4806A == null)
			{
				// We haven't created informatives for this person - simply add him to the list
				if (informative4806A != null)
				{
					bulkInsert.Store(informative4806A);
				}
			}
			else
			{
				// A stored 4806A exists but this run produces none. A Deleted copy is stored
				// unless the current version is already Deleted, and the form counts as handled
				// either way.
				if (informative4806A == null)
				{
					// This run should not create a 4806A, but a previous one did. Create a previous result with deleted = true
					if (previousResult4806A.DocumentType != DocumentType.Deleted)
					{
						var previousResultToDelete = previousResult4806A.Copy();
						previousResultToDelete.Id = null;
						// Here the confirmation number is cleared to an empty string, and the
						// Amended flag is carried over from the copied form.
						previousResultToDelete.EFileConfirmationNumber = "";
						previousResultToDelete.DocumentType = DocumentType.Deleted;
						previousResultToDelete.AmendmentReason = amendmentReason;
						previousResultToDelete.CreatedOn = DateTime.Now;
						previousResultToDelete.SerialNumber = previousResult4806A.SerialNumber;
						previousResultToDelete.OriginalSerialNumber = previousResult4806A.SerialNumber;
						bulkInsert.Store(previousResultToDelete);
					}
					informative4806AHydratedFromDatabase = true;
				}

				// A form deleted by hand, or one already Deleted, is never regenerated or amended.
				if (!informative4806AHydratedFromDatabase)
				{
					// Don't do anything if the current version of 4806A is deleted OR is manually deleted (next run should not restore it)
					if (previousResult4806A.ManuallyDeleted || previousResult4806A.DocumentType == DocumentType.Deleted)
					{
						informative4806AHydratedFromDatabase = true;
					}
				}

				if (!informative4806AHydratedFromDatabase)
				{
					// The same SSN-change and amendment steps as in ProcessPayments, checking
					// amounts with the I480_6A rules. It is reached only when both the new and the
					// stored 4806A exist.
					if (informative4806A.Contractor.SSN != previousResult4806A.Contractor.SSN)
					{
						var previousResultToDelete = previousResult4806A.Copy();
						previousResultToDelete.Id = null;
						previousResultToDelete.EFileConfirmationNumber = "";
						// New SSN
						// delete for this SSN and create new document with new SSN
						previousResultToDelete.DocumentType = DocumentType.Deleted;
						previousResultToDelete.AmendmentReason = amendmentReason;
						previousResultToDelete.CreatedOn = DateTime.Now;
						previousResultToDelete.SerialNumber = previousResult4806A.SerialNumber;
						previousResultToDelete.OriginalSerialNumber = previousResult4806A.SerialNumber;
						bulkInsert.Store(previousResultToDelete);

						// In any case, store the new result
						informative4806A.CreatedOn = previousResultToDelete.CreatedOn.AddSeconds(2);
						bulkInsert.Store(informative4806A);
					}
                    else if (InformativeChangeDetector.HasDemographicChanges(previousResult4806A, informative4806A) || InformativeChangeDetector.HasAmountChanges(InformativeType.I480_6A, previousResult4806A, informative4806A))
                    {
						// Same SSN but some changes were made to the previous form - Amend it
						informative4806A.DocumentType = DocumentType.Amended;
						informative4806A.Amended = true;
						informative4806A.AmendedDate = DateTime.Now;
						informative4806A.AmendmentReason = amendmentReason;
						informative4806A.OriginalSerialNumber = previousResult4806A.SerialNumber;
						bulkInsert.Store(informative4806A);
					}
				}
			}
			#endregion
			
			#region Treatment for 6B
			// Mirrors the 4806A steps for 4806B, using its own flag and the I480_6B amount rules.
			if (previousResult4806B == null)
			{
				// We haven't created informatives for this person - simply add him to the list
				if (informative4806B != null)
				{
					bulkInsert.Store(informative4806B);
				}
			}
			else
			{
				// A stored 4806B exists but this run produces none, so it is marked Deleted unless
				// it already is.
				if (informative4806B == null)
				{
					// This run should not create a 4806B, but a previous one did. Create a previous result with deleted = true
					if (previousResult4806B.DocumentType != DocumentType.Deleted)
					{
						var previousResultToDelete = previousResult4806B.Copy();
						previousResultToDelete.Id = null;
						previousResultToDelete.EFileConfirmationNumber = "";
						previousResultToDelete.AmendmentReason = amendmentReason;
						previousResultToDelete.DocumentType = DocumentType.Deleted;
						previousResultToDelete.CreatedOn = DateTime.Now;
						previousResultToDelete.SerialNumber = previousResult4806B.SerialNumber;
						previousResultToDelete.OriginalSerialNumber = previousResult4806B.SerialNumber;
						bulkInsert.Store(previousResultToDelete);
					}
					informative4806BHydratedFromDatabase = true;
				}

				if (!informative4806BHydratedFromDatabase)
				{
					// Don't do anything if the current version of 4806B is deleted OR is manually deleted (next run should not restore it)
					if (previousResult4806B.ManuallyDeleted || previousResult4806B.DocumentType == DocumentType.Deleted)
					{
						informative4806BHydratedFromDatabase = true;
					}
				}

				if (!informative4806BHydratedFromDatabase)
				{
					// Reached only when both the new and the stored 4806B exist and the stored one
					// is still active.
					if (informative4806B.Contractor.SSN != previousResult4806B.Contractor.SSN)
					{
						var previousResultToDelete = previousResult4806B.Copy();
						previousResultToDelete.Id = null;
						previousResultToDelete.EFileConfirmationNumber = "";
						// New SSN
						// delete for this SSN and create new document with new SSN
						previousResultToDelete.DocumentType = DocumentType.Deleted;
						previousResultToDelete.AmendmentReason = amendmentReason;
						previousResultToDelete.CreatedOn = DateTime.Now;
						previousResultToDelete.SerialNumber = previousResult4806B.SerialNumber;
						previousResultToDelete.OriginalSerialNumber = previousResult4806B.SerialNumber;
						bulkInsert.Store(previousResultToDelete);

						// In any case, store the new result
						informative4806B.CreatedOn = previousResultToDelete.CreatedOn.AddSeconds(2);
						bulkInsert.Store(informative4806B);
					}
					else if (InformativeChangeDetector.HasDemographicChanges(previousResult4806B, informative4806B) || InformativeChangeDetector.HasAmountChanges(InformativeType.I480_6B, previousResult4806B, informative4806B))
					{
						// Same SSN but some changes were made to the previous form - Amend it
						informative4806B.DocumentType = DocumentType.Amended;
						informative4806B.Amended = true;
						informative4806B.AmendedDate = DateTime.Now;
						informative4806B.AmendmentReason = amendmentReason;
						informative4806B.OriginalSerialNumber = previousResult4806B.SerialNumber;
						bulkInsert.Store(informative4806B);
					}
				}
			}
			#endregion

		}

		/// <summary>
		/// Sums all payments into one 4806C with a monthly breakdown and reconciles it against the
		/// newest stored 4806C for the contractor.
		/// </summary>
		private void Process4806CPayments(List<Payment> payments, Contractor contractor, string companyId, BulkInsertOperation bulkInsert, string amendmentReason)
		{
			var payment = CalculatePayment6CSummary.Sum(payments, companyId, contractor.Id);
			var monthlySummary = CalculatePayment6CSummary.GetMonthlySummary(payments);

			var result = (Informative4806C)PaymentToInformativeMapper.Map(InformativeType.I480_6C, payment, contractor);
			if (result == null)
			{
				// When the mapper gives no form, the method returns without touching any stored
				// 4806C, unlike the 6AB path, which marks the old form Deleted.
				return;
			}
			result.MonthlySummary = monthlySummary;

			var previousResult = _session.Query<Informative4806C, I4806CIndex>()
					.Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
					.OrderByDescending(x => x.CreatedOn)
					.FirstOrDefault();
			// toBeDeleted means the stored form is deleted or was deleted by hand, so nothing is
			// written.
			bool toBeDeleted = false;

			if (previousResult == null)
			{
				// We haven't created informatives for this person - simply add him to the list
				bulkInsert.Store(result);
				return;
			}

			// Don't do anything if the current version is deleted OR is manually deleted (next run should not restore it)
			if (previousResult.ManuallyDeleted || previousResult.DocumentType == DocumentType.Deleted)
			{
                toBeDeleted = true;
			}

			if (!toBeDeleted)
			{
				// For 4806C, a change of AlternateId also replaces the old form with a Deleted
				// copy plus a new form, just as an SSN change does.
				if (result.Contractor.SSN != previousResult.Contractor.SSN
                    || result.Contractor.AlternateId != previousResult.Contractor.AlternateId)
				{
					var previousResultToDelete = previousResult.Copy();
					previousResultToDelete.Id = null;
					previousResultToDelete.EFileConfirmationNumber = "";
					// New SSN
					// delete for this SSN and create new document with new SSN
					previousResultToDelete.DocumentType = DocumentType.Deleted;
					previousResultToDelete.CreatedOn = DateTime.Now;
					previousResultToDelete.AmendmentReason = amendmentReason;
					previousResultToDelete.SerialNumber = previousResult.SerialNumber;
					previousResultToDelete.OriginalSerialNumber = previousResult.SerialNumber;
					bulkInsert.Store(previousResultToDelete);

					// In any case, store the new result
					result.CreatedOn = previousResultToDelete.CreatedOn.AddSeconds(2);
					bulkInsert.Store(result);
				}
				else if (InformativeChangeDetector.HasDemographicChanges(previousResult, result) || InformativeChangeDetector.HasAmountChanges(InformativeType.I480_6C, previousResult, result))
				{
					// Same SSN but some changes were made to the previous form - Amend it
					result.DocumentType = DocumentType.Amended;
					result.Amended = true;
					result.AmendedDate = DateTime.Now;
					result.AmendmentReason = amendmentReason;
					result.OriginalSerialNumber = previousResult.SerialNumber;
					bulkInsert.Store(result);
				}
			}
		}
	}
}
