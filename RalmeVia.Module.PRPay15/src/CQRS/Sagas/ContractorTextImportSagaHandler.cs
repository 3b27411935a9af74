/*
 * Imports contractors parsed from a text file into the document store and attaches each one to an
 * existing company found by EIN. It first normalizes the raw SSN, EIN and zip values. It then
 * streams the company and contractor search indexes to build an EIN-to-company-id map and a list
 * of stored contractors that the import should overwrite. Finally it bulk-inserts one contractor
 * per distinct SSN and alternate id pair, updating a matched document or creating a new one. It
 * waits for indexes before reading and again after writing.
 */
using AutoMapper;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.FileStructure;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using simplyCQRS.Saga;
using System;
using System.Linq;
using System.Collections.Generic;
using RalmeVia.Logging;
using simplyCQRS;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class ContractorTextImportSagaHandler : SagaHandler<ContractorTextImportSaga>
    {
        private readonly IDocumentSession _session;

        /// <summary>
        /// Raises the session's request limit to int.MaxValue, because the queries and streams of
        /// one import are all counted against a single session.
        /// </summary>
        public ContractorTextImportSagaHandler(IDocumentSession session)
        {
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override void Handle(ContractorTextImportSaga saga)
        {
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes");
            // Waits for the indexes before querying, so that the two index streams below reflect
            // recent writes.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            saga.RawContractors.ForEach(x =>
            {
                // Normalizes in place, so the SSN and EIN lists, the company lookup and the later
                // matching all compare the same formatted strings. A blank zip stays empty rather
                // than going through zip formatting.
                x.SSN = x.SSN.ToSSN().FormatNumbers();
                x.EIN = x.EIN.ToEIN().FormatNumbers();
                x.Zip = string.IsNullOrWhiteSpace(x.Zip) ? string.Empty : x.Zip.ToZipCode().FormatNumbers();
            });
            var ssns = saga.RawContractors.Select(x => x.SSN).ToList();
            var eins = saga.RawContractors.Select(x => x.EIN).ToList();
            var ids = saga.RawContractors.Select(x => x.AlternateId).ToList();

            // Maps a company EIN to its document id. Only companies whose EIN appears in the
            // import are added.
            var companyDictionary = new Dictionary<string, string>();
            // Each entry holds a stored contractor document with the SSN, alternate id and company
            // EIN it will be matched on.
            var contractorsToUpdate = new List<dynamic>();

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies");
            var companies = _session.Query<Company>("Company/Search");
            using (var stream = _session.Advanced.Stream(companies))
            {
                while(stream.MoveNext())
                {
                    if (stream.Current.Document.EIN.In(eins))
                    {
                        companyDictionary[stream.Current.Document.EIN] = stream.Current.Document.Id;
                    }
                }
            }

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingContractors");
            var contractors = _session.Query<Contractor>("Contractor/Search");
            using (var stream = _session.Advanced.Stream(contractors))
            {
                while (stream.MoveNext())
                {
                    // If contractor is no longer an entity, just reset their ID.
                    if (long.Parse(stream.Current.Document.SSN) != 0 && !string.IsNullOrWhiteSpace(stream.Current.Document.AlternateId))
                    {
                        stream.Current.Document.AlternateId = string.Empty;
                    }
                    // Selects a stored contractor with no alternate id whose SSN occurs in the
                    // import.
                    if (ssns.Any(x => x == stream.Current.Document.SSN && string.IsNullOrWhiteSpace(stream.Current.Document.AlternateId)))
                    {
                        dynamic contractorUpdate = new System.Dynamic.ExpandoObject();
                        contractorUpdate.ContractorSSN = stream.Current.Document.SSN;
                        contractorUpdate.AlternateId = null;
                        contractorUpdate.Document = stream.Current.Document;
                        contractorUpdate.CompanyEIN = null;
                        // Reverse lookup from the contractor's company id to its EIN. It stays
                        // null when the company is not in the import.
                        companyDictionary.Each(x =>
                        {
                            if (stream.Current.Document.CompanyId == x.Value)
                            {
                                contractorUpdate.CompanyEIN = x.Key;
                            }
                        });
                        contractorsToUpdate.Add(contractorUpdate);
                    }
                    // Selects a zero-SSN contractor whose alternate id occurs in the import. It is
                    // recorded under the SSN "000000000" so the long.Parse check in the insert
                    // loop matches it.
                    if (stream.Current.Document.AlternateId != null && ids.Any(x => x == stream.Current.Document.AlternateId && long.Parse(stream.Current.Document.SSN) == 0))
                    {
                        dynamic contractorIdUpdate = new System.Dynamic.ExpandoObject();
                        contractorIdUpdate.ContractorSSN = "000000000";
                        contractorIdUpdate.AlternateId = stream.Current.Document.AlternateId;
                        contractorIdUpdate.Document = stream.Current.Document;
                        contractorIdUpdate.CompanyEIN = null;
                        companyDictionary.Each(x =>
                        {
                            if (stream.Current.Document.CompanyId == x.Value)
                            {
                                contractorIdUpdate.CompanyEIN = x.Key;
                            }
                        });
                        contractorsToUpdate.Add(contractorIdUpdate);
                    }
                }
            }
            saga.Logger.Info("UI_DataMgmt_Import_Message_Importing");
            var documentStore = _session.Advanced.DocumentStore;
            // With CheckForUpdates on, storing an already loaded document overwrites it by id
            // rather than failing as a duplicate.
            var options = new BulkInsertOptions { CheckForUpdates = true };
            using (var bulkInsert = documentStore.BulkInsert(null, options))
            {
                var tempTable = new List<Tuple<string, string>>();
                foreach (var rawContractor in saga.RawContractors)
                {
                    // Raw contractors whose EIN matches no stored company are skipped entirely.
                    if (companyDictionary.ContainsKey(rawContractor.EIN))
                    {
                        // If contractor is no longer an entity, just reset their ID.
                        if (long.Parse(rawContractor.SSN) != 0 && !string.IsNullOrWhiteSpace(rawContractor.AlternateId))
                        {
                            rawContractor.AlternateId = string.Empty;
                        }
                        // Dedupes within the file by SSN and alternate id, so only the first row
                        // with a given pair is stored.
                        if (!tempTable.Any(c => string.Equals(c.Item1, rawContractor.SSN) && string.Equals(c.Item2, rawContractor.AlternateId)))
                        {
                            // Match order: an alternate-id match for a zero-SSN contractor of the
                            // same company comes first. The fallback is an SSN match within the
                            // same company, and only for rows without an alternate id. Without
                            // either match, a new contractor is created under the company found by
                            // EIN.
                            var contractorUpdate = contractorsToUpdate.FirstOrDefault(x => long.Parse(x.ContractorSSN) == 0 && x.CompanyEIN == rawContractor.EIN && x.AlternateId == rawContractor.AlternateId)
                                                   ?? contractorsToUpdate.FirstOrDefault(x => x.ContractorSSN == rawContractor.SSN && x.CompanyEIN == rawContractor.EIN && string.IsNullOrWhiteSpace(rawContractor.AlternateId));
                            Contractor contractor = contractorUpdate != null ? contractorUpdate.Document : new Contractor { CompanyId = companyDictionary[rawContractor.EIN] };
                            Mapper.Map(rawContractor, contractor);
                            contractor.PostalAddress = Mapper.Map<Address>(rawContractor);
                            // Left-pads short zips, for example "1234" becomes "01234" and an
                            // empty zip becomes "00000".
                            if (contractor.PostalAddress.Zip.Length < 5)
                            {
                                contractor.PostalAddress.Zip = contractor.PostalAddress.Zip.PadLeft(5, '0');
                            }
                            // A row without a first name is stored as a company-type contractor
                            // with its name as the company name.
                            if (string.IsNullOrWhiteSpace(rawContractor.FirstName))
                            {
                                contractor.ContractorTypeId = ContractorType.Company;
                                contractor.CompanyName = rawContractor.Name;
                            }
                            else
                            {
                                contractor.ContractorTypeId = ContractorType.Individual;
                                // The split reads the first name already copied onto the
                                // contractor by the mapping. Indexes 0 and 1 of each split become
                                // the first and middle names and the two last names.
                                var names = NameSplitter.SplitName(contractor.FirstName);
                                var lastNames = NameSplitter.SplitLastNames(rawContractor.Name);
                                contractor.FirstName = names[0];
                                contractor.MiddleName = names[1];
                                contractor.LastName = lastNames[0];
                                contractor.SecondLastName = lastNames[1];
                            }
                            tempTable.Add(new Tuple<string, string>(rawContractor.SSN, rawContractor.AlternateId));

                            bulkInsert.Store(contractor);
                        }
                    }
                }
            }
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes");
            // Waits again after the bulk insert, as it did before the reads.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

        }
    }
}
