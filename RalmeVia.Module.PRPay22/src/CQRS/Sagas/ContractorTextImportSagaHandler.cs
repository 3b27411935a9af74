/*
 * Imports contractor records from a parsed text file into RavenDB, either creating new contractors
 * or updating existing ones. The saga's raw rows are normalized first. Companies and contractors
 * are then streamed from their search indexes to build two in-memory lookups: company ids keyed by
 * EIN, and candidate existing contractors tagged with their company's EIN. Each raw row whose EIN
 * matches a known company is then matched against those candidates, mapped onto a new or existing
 * Contractor, and bulk-inserted. Index waits before and after the import keep the streamed reads
 * and any later queries current.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    #region

    using AutoMapper;
    using RalmeVia.Data;
    using RalmeVia.Logging;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
    using RalmeVia.Utils.Extensions;
    using RalmeVia.Utils.Helpers;
    using Raven.Abstractions.Data;
    using Raven.Client;
    using Raven.Client.Document;
    using Raven.Client.Linq;
    using simplyCQRS;
    using simplyCQRS.Saga;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Text.RegularExpressions;

    #endregion

    public class ContractorTextImportSagaHandler : SagaHandler<ContractorTextImportSaga>
    {
        #region

        /// <summary>
        /// Used both for streaming the index queries and for reaching the document store that the
        /// bulk insert runs against.
        /// </summary>
        private readonly IDocumentSession _session;

        #endregion

        public ContractorTextImportSagaHandler(IDocumentSession session)
        {
            // Lifts the session's request cap, because the two streams below and the index wait
            // all go through this one session.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override void Handle(ContractorTextImportSaga saga)
        {
            saga.Logger.Info(LoggingLookup.UI_DataMgmt_Restore_Message_WaitingForIndexes, HubType.System);
            // Waits for non-stale indexes so the company and contractor streams below include
            // recently written documents.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            // Normalizes identifiers in place before any matching, so the lists built below and
            // the later comparisons all use the same format. A blank Zip stays empty instead of
            // being formatted.
            saga.RawContractors.ForEach(x =>
            {
                x.SSN = x.SSN.ToSSN().FormatNumbers();
                x.EIN = x.EIN.ToEIN().FormatNumbers();
                x.Zip = string.IsNullOrWhiteSpace(x.Zip) ? string.Empty : x.Zip.ToZipCode().FormatNumbers();
            });

            var ssns = saga.RawContractors.Select(x => x.SSN).ToList();
            var eins = saga.RawContractors.Select(x => x.EIN).ToList();
            var alternateIds = saga.RawContractors.Select(x => x.AlternateId).ToList();
            var contractors = new List<dynamic>();
            // Maps each EIN found in this import to the id of an existing company; rows whose EIN
            // is missing here are skipped entirely.
            var companyIdsByEin = new Dictionary<string, string>();

            saga.Logger.Info(LoggingLookup.UI_DataMgmt_Import_Message_CheckingExistingCompanies, HubType.System);
            var companiesQuery = _session.Query<Company>("Company/Search");
            using (var enumerator = _session.Advanced.Stream(companiesQuery))
            {
                while (enumerator.MoveNext())
                {
                    // Only companies whose EIN appears in the import are kept, so the dictionary
                    // stays limited to this import.
                    if (enumerator.Current.Document.EIN.In(eins))
                    {
                        companyIdsByEin[enumerator.Current.Document.EIN] = enumerator.Current.Document.Id;
                    }
                }
            }

            saga.Logger.Info(LoggingLookup.UI_DataMgmt_Import_Message_CheckingExistingContractors, HubType.System);
            var contractorsQuery = _session.Query<Contractor>("Contractor/Search");
            using (var enumerator = _session.Advanced.Stream(contractorsQuery))
            {
                while (enumerator.MoveNext())
                {
                    // HACK: Fix for zero SSN alternateIds.
                    var modifiedSsn = new Regex(@"\D").Replace(enumerator.Current.Document.SSN, string.Empty);
                    // modifiedSsn holds only the digits of the stored SSN. If those digits form a
                    // non-zero number, the contractor is identified by SSN, so any AlternateId on
                    // the streamed document is cleared in memory.
                    if (modifiedSsn.Length > 0 && long.Parse(modifiedSsn) != 0 && !string.IsNullOrWhiteSpace(enumerator.Current.Document.AlternateId))
                    {
                        enumerator.Current.Document.AlternateId = string.Empty;
                    }

                    // HACK: Fix blank SSN/alternateId
                    if (enumerator.Current.Document.SSN != modifiedSsn)
                    {
                        // An SSN containing any non-digit character is treated as an alternate id:
                        // for example "AB12" becomes AlternateId "AB12" and SSN "000000000".
                        enumerator.Current.Document.AlternateId = enumerator.Current.Document.SSN;
                        enumerator.Current.Document.SSN = "000000000";
                    }

                    // Candidates matched by SSN are only those without an AlternateId; their
                    // AlternateId is recorded as null.
                    if (ssns.Any(x => x == enumerator.Current.Document.SSN) && string.IsNullOrWhiteSpace(enumerator.Current.Document.AlternateId))
                    {
                        dynamic x = new ExpandoObject();
                        x.ContractorSSN = enumerator.Current.Document.SSN;
                        x.AlternateId = null;
                        x.Document = enumerator.Current.Document;
                        x.CompanyEIN = null;
                        // Reverse lookup from the contractor's CompanyId to its EIN. Contractors
                        // whose company is not in companyIdsByEin keep a null CompanyEIN and can
                        // never match a row below.
                        companyIdsByEin.Each(c =>
                        {
                            if ((x.Document.CompanyId as string == c.Value))
                            {
                                x.CompanyEIN = c.Key;
                            }
                        });
                        contractors.Add(x);
                    }

                    if (enumerator.Current.Document.AlternateId != null)
                    {
                        // Candidates matched by alternate id must have an all-zero SSN; long.Parse
                        // runs only when the AlternateId matches.
                        if (alternateIds.Any(x => x == enumerator.Current.Document.AlternateId
                                                  && long.Parse(enumerator.Current.Document.SSN) == 0))
                        {
                            dynamic x = new ExpandoObject();
                            x.ContractorSSN = "000000000";
                            x.AlternateId = enumerator.Current.Document.AlternateId;
                            x.Document = enumerator.Current.Document;
                            x.CompanyEIN = null;
                            companyIdsByEin.Each(c =>
                            {
                                if ((x.Document.CompanyId as string == c.Value))
                                {
                                    x.CompanyEIN = c.Key;
                                }
                            });
                            contractors.Add(x);
                        }
                    }
                }
            }

            saga.Logger.Info(LoggingLookup.UI_DataMgmt_Import_Message_Importing, HubType.System);
            var store = _session.Advanced.DocumentStore;
            // CheckForUpdates lets the bulk insert overwrite existing documents, which is what
            // happens when an existing contractor is stored under its own id.
            using (var bulkInsert = store.BulkInsert(options: new BulkInsertOptions { CheckForUpdates = true }))
            {
                // Holds (SSN, CompanyId, AlternateId) keys already stored in this run, so
                // duplicate rows within the file are stored once.
                var alreadyExists = new List<Tuple<string, string, string>>();

                foreach (var rawContractor in saga.RawContractors)
                {
                    if (companyIdsByEin.ContainsKey(rawContractor.EIN))
                    {
                        // When a row carries both identifiers, a zero SSN means the alternate id
                        // wins and the SSN is written as nine zeros; otherwise the SSN wins and
                        // the AlternateId is cleared.
                        if (!string.IsNullOrWhiteSpace(rawContractor.SSN) && !string.IsNullOrWhiteSpace(rawContractor.AlternateId))
                        {
                            if (int.Parse(rawContractor.SSN) == 0)
                            {
                                rawContractor.SSN = "000000000";
                            }
                            else
                            {
                                rawContractor.AlternateId = string.Empty;
                            }
                        }

                        // A zero-SSN candidate with the same EIN and AlternateId is tried first.
                        // Only if none is found is the row matched by SSN and EIN, and only when
                        // the row has no AlternateId.
                        dynamic exists = contractors.FirstOrDefault(x => long.Parse(x.ContractorSSN) == 0 && x.CompanyEIN == rawContractor.EIN && x.AlternateId == rawContractor.AlternateId) ??
                                         contractors.FirstOrDefault(x => x.ContractorSSN == rawContractor.SSN && x.CompanyEIN == rawContractor.EIN && string.IsNullOrWhiteSpace(rawContractor.AlternateId));

                        // Equivalent to exists != null && SkipExistingContractors, so matched
                        // contractors are left untouched only when skipping is requested.
                        if (!(exists == null || !saga.SkipExistingContractors))
                        {
                            continue;
                        }

                        Contractor converted;
                        if (exists == null)
                        {
                            converted = new Contractor();
                            // New contractors are attached to the company found by EIN; an
                            // existing document keeps its own CompanyId.
                            converted.CompanyId = companyIdsByEin[rawContractor.EIN];
                        }
                        else
                        {
                            converted = exists.Document;
                        }

                        Mapper.Map(rawContractor, converted);

                        // A null AlternateId is keyed as empty so it compares equal to a blank one
                        // in the duplicate check.
                        var alternateId = rawContractor.AlternateId ?? string.Empty;

                        if (alreadyExists.Exists(c => c.Item1 == rawContractor.SSN && c.Item2 == converted.CompanyId && c.Item3 == alternateId) == false)
                        {
                            converted.PostalAddress = Mapper.Map<Address>(rawContractor);

                            // HACK: Fix incorrect zip codes that may get imported.
                            if (converted.PostalAddress.Zip.Length < 5)
                            {
                                // Short zips are left-padded with zeros, for example "501" becomes
                                // "00501".
                                converted.PostalAddress.Zip = converted.PostalAddress.Zip.PadLeft(5, '0');
                            }

                            // A row with no first name is taken to be a company and its Name
                            // becomes CompanyName. Otherwise Name holds the last names, and the
                            // mapped FirstName is split into first and middle names.
                            if (string.IsNullOrWhiteSpace(rawContractor.FirstName))
                            {
                                converted.ContractorTypeId = ContractorType.Company;
                                converted.CompanyName = rawContractor.Name;
                            }
                            else
                            {
                                converted.ContractorTypeId = ContractorType.Individual;
                                var nameParts = NameSplitter.SplitName(converted.FirstName);
                                var lastNameParts = NameSplitter.SplitLastNames(rawContractor.Name);
                                converted.FirstName = nameParts[0];
                                converted.MiddleName = nameParts[1];
                                converted.LastName = lastNameParts[0];
                                converted.SecondLastName = lastNameParts[1];
                            }
                            // The key is recorded before storing, so later rows with the same key
                            // in this file are skipped.
                            alreadyExists.Add(new Tuple<string, string, string>(rawContractor.SSN, converted.CompanyId, alternateId));
                            bulkInsert.Store(converted);
                        }
                    }
                }
            }

            saga.Logger.Info(LoggingLookup.UI_DataMgmt_Restore_Message_WaitingForIndexes, HubType.System);
            // Waits again so queries issued after the saga see the bulk-inserted contractors.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }
    }
}
