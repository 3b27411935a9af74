/*
 * Copies payroll data from a 2021-year document database into the current module's database. The
 * source is either the live "PRPay21" store or a backup file restored into a temporary database.
 * Both entry points run the same steps in a fixed order: preparers, conversion templates,
 * companies, employees, contractors, then payrolls. Company import returns a map from old to new
 * company ids, and employee import returns a map from old to new employee ids. Those maps are what
 * let the later steps re-link employees, contractors and payrolls to the right new parents. Every
 * step reads the source in pages of 100 and writes through its own session on the target store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Import
{
    /// <summary>
    /// Holds no per-run state beyond its two dependencies, so both entry points can be called on
    /// one instance; only the static mapping flag is shared between instances.
    /// </summary>
    public class RalmeViaImporter
    {
        /// <summary>
        /// Supplies both the target store, looked up by the current module's name, and the source
        /// store, either by the fixed name "PRPay21" or as a temporary store.
        /// </summary>
        private readonly DocumentStoreCollection _documentStoreCollection;
        /// <summary>
        /// Receives progress messages keyed by resource names, plus full exceptions before they are
        /// rethrown.
        /// </summary>
        private readonly ILogger _log;

        // AutoMapper complains if we try to register mappings multiple times
        private static bool _mappingsRegistered;

        /// <summary>
        /// Only stores the two dependencies; no store is opened until an import method runs.
        /// </summary>
        public RalmeViaImporter(DocumentStoreCollection documentStoreCollection, ILogger logger)
        {
            _documentStoreCollection = documentStoreCollection;
            _log = logger;
        }

        /// <summary>
        /// Reads straight from the 2021 store registered in the collection. If
        /// skipExistingCompanies is true, companies already in the target (matched by EIN) are left
        /// alone together with their employees, contractors and payrolls; if it is false they are
        /// overwritten.
        /// </summary>
        public void ImportFromExistingDatabase(bool skipExistingCompanies)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_Initializing", HubType.Secondary);
            RegisterMappings();
            // Lookup our 2022 document session
            var config = _documentStoreCollection.
                GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name);
            
            // First, lookup our 2021 document session
            var tmpConfig = _documentStoreCollection.GetDocumentStoreConfigByModuleName("PRPay21");
            // Only the source store is checked for null; the target config is used directly.
            if (tmpConfig == null)
            {
                throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_UnableToConnectToInternal");
            }

            // Process everything in series, for simplicity
            using (var tmpSession = tmpConfig.Store.OpenSession())
            {
                // RavenDB sessions limit how many server requests one session may make, and the
                // paging loops below issue one query per 100 documents on this shared source
                // session, so the limit is lifted.
                tmpSession.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;

                try
                {
                    // Order matters: companies must precede employees, contractors and payrolls
                    // because those steps need companyIdMaps, and employees must precede payrolls
                    // because payrolls are re-linked through employeeIdMap.
                    ImportPreparers(tmpSession, config.Store);
                    ImportConversionTemplates(tmpSession, config.Store);
                    var companyIdMaps = ImportCompanies(tmpSession, config.Store, skipExistingCompanies);
                    var employeeIdMap = ImportEmployees(tmpSession, config.Store, companyIdMaps, skipExistingCompanies);
                    ImportContractors(tmpSession, config.Store, companyIdMaps, skipExistingCompanies);
                    ImportPayrolls(tmpSession, config.Store, companyIdMaps, skipExistingCompanies, employeeIdMap);
                }
                catch (AggregateException ex)
                {
                    _log.Exception(ex);
                    // Rethrows the flattened form so callers see the inner exceptions without
                    // nesting; unlike the backup path, the message is not replaced here.
                    throw ex.Flatten();
                }
                catch (Exception ex)
                {
                    _log.Exception(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Restores the backup into a throwaway database, checks that it holds 2021 data, then runs
        /// the same import sequence as ImportFromExistingDatabase against it.
        /// </summary>
        public void ImportFromBackupFile(string filePath, bool skipExistingCompanies)
        {
            // Validate
            if (!System.IO.File.Exists(filePath))
            {
                _log.Warning("Unable to locate temp file created at: " + filePath);
                throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_UnableToFindFile");
            }

            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_Initializing", HubType.Secondary);
            RegisterMappings();
            // Lookup our 2022 document session
            var config = _documentStoreCollection.
                GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name);

            // First, create a temporary database
            var tmpStore = _documentStoreCollection.CreateTemporaryDocumentStore();
            // This session is created outside a using block because the finally block below must
            // delete the temporary database before the session and store are disposed.
            var tmpSession = tmpStore.OpenSession();
            tmpSession.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;

            // Process everything in series, for simplicity
            try
            {
                _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ProcessingBackup", HubType.Secondary);
                // Reads the whole backup into memory and restores it from the start of the stream
                // into the temporary store's default database.
                using (var ms = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filePath)))
                {
                    ms.Position = 0;
                    _log.Info("Restoring database to temp data store.");
                    tmpSession.RestoreSmuggler(tmpStore.DefaultDatabase, ms);
                }
                // Verify data
                var existingConfig = tmpSession.GetDocumentCollection<Application>("applications").FirstOrDefault();
                // Only the first document of the "applications" collection is checked; a missing
                // document or any Year other than "2021" stops the import before anything is
                // written to the target.
                if (existingConfig == null || existingConfig.Year != "2021")
                {
                    throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_BackupFromWrongYear");
                }

                // Same ordered sequence as the live-database path, for the same reason: the id
                // maps from companies and employees feed the later steps.
                ImportPreparers(tmpSession, config.Store);
                ImportConversionTemplates(tmpSession, config.Store);
                var companyIdMaps = ImportCompanies(tmpSession, config.Store, skipExistingCompanies);
                var employeeIdMap = ImportEmployees(tmpSession, config.Store, companyIdMaps, skipExistingCompanies);
                ImportContractors(tmpSession, config.Store, companyIdMaps, skipExistingCompanies);
                ImportPayrolls(tmpSession, config.Store, companyIdMaps, skipExistingCompanies, employeeIdMap);

                _log.Info("UI_DataMgmt_Import_PRPayNext_Message_CleaningUp", HubType.Secondary);
            }
            catch (AggregateException ex)
            {
                _log.Exception(ex);
                // Any AggregateException here is reported to the user as a wrong or corrupt file,
                // and the original is only logged; other exceptions, such as the wrong-year check,
                // pass through unchanged.
                throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_WrongOrCorruptFile");
            }
            catch (Exception ex)
            {
                _log.Exception(ex);
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so the temporary database is removed even
                // when the restore or an import step throws.
                _documentStoreCollection.DeleteDatabase(tmpStore.DefaultDatabase);
                tmpSession.Dispose();
                tmpStore.Dispose();
            }
        }

        #region Specifics

        /// <summary>
        /// Adds each source preparer whose SSN is not already among the target's preparers. The set
        /// of existing SSNs is read once before the loop and is not extended as preparers are
        /// stored, so the check covers only what the target held beforehand.
        /// </summary>
        private void ImportPreparers(IDocumentSession tmpSession, IDocumentStore dbStore)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingPreparers", HubType.Secondary);
            // First, wait for indexes to not be stale; this takes more time than we'd like, but the query stats don't seem to give us ways to specify the index being used from RavenQuery
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = dbStore });
            // Next, find the number of existing preparers, so we can decide how many to iterate (100 at a time to avoid memory explosion), then iterate
            var indexSession = dbStore.OpenSession();
            indexSession.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;

            List<string> existingPreparers;
            try
            {
                // Only the distinct SSN values are kept, which is all the duplicate check below
                // needs.
                existingPreparers = indexSession.GetDocumentCollection<Data.Entities.Preparer>("preparers").Select(x => x.SSN).Distinct().ToList();
            }
            catch (Exception ex)
            {
                // An empty target can surface as an exception whose text contains "NotFound" or
                // "Value cannot be null"; either is treated as having no preparers, and any other
                // error closes the session and propagates.
                if (ex.ToString().Contains("NotFound") || ex.ToString().Contains("Value cannot be null"))
                {
                    // All good, this just means the database is empty and has no preparers
                    existingPreparers = new List<string>();
                }
                else
                {
                    indexSession.Dispose();
                    throw;
                }
            }
            // Paging state: skipNumber counts pages read, and skippedResults adds up the
            // duplicates RavenDB reports as skipped, so the next page starts after them. For
            // example, if page 0 reports 3 skipped, page 1 starts at 100 + 3 = 103.
            var skipNumber = 0;
            var skippedResults = 0;
            List<Preparer> results;
            do
            {
                RavenQueryStatistics stats;
                // Waits up to two minutes for the source index to catch up, so documents from a
                // fresh restore are not missed.
                results = tmpSession
                    .Query<Preparer>()
                    .Customize(x => x.WaitForNonStaleResults(TimeSpan.FromMinutes(2)))
                    .Statistics(out stats)
                    .Skip(skipNumber * 100 + skippedResults)
                    .Take(100)
                    .As<Preparer>()
                    .ToList();
                results.ForEach(x =>
                {
                    // The mapped copy gets a null Id so the target store assigns a new identifier
                    // instead of reusing the 2021 one.
                    if (!existingPreparers.Contains(x.SSN))
                    {
                        var result = Mapper.Map<RalmeVia.Module.PRPay22.Data.Entities.Preparer>(x);
                        result.Id = null;
                        indexSession.Store(result);
                    }
                });
                // Commits after each page, so documents are written in batches of at most 100.
                indexSession.SaveChanges();
                // The loop continues only while a full page of 100 comes back; a shorter page,
                // including an empty one, ends it.
                skipNumber++;
                skippedResults += stats.SkippedResults;
            } while (results.Count == 100);
            indexSession.SaveChanges();
            indexSession.Dispose();
        }

        /// <summary>
        /// Adds each source conversion template whose Name is not already present in the target,
        /// using the same paging and empty-database handling as ImportPreparers.
        /// </summary>
        private void ImportConversionTemplates(IDocumentSession tmpSession, IDocumentStore dbStore)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ConversionTemplates", HubType.Secondary);
            // First, wait for indexes to not be stale; this takes more time than we'd like, but the query stats don't seem to give us ways to specify the index being used from RavenQuery
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = dbStore });
            // Next, find the existing conversion templates, then iterate (100 at a time to avoid memory explosion)
            var indexSession = dbStore.OpenSession();
            indexSession.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;

            Dictionary<string, string> existingConversionTemplates;
            try
            {
                // Keyed by Name with the document Id as the value.
                existingConversionTemplates = indexSession.GetDocumentCollection<Data.Entities.ConversionTemplate>("conversionTemplates").ToDictionary(x => x.Name, y => y.Id);
            }
            catch (Exception ex)
            {
                if (ex.ToString().Contains("NotFound") || ex.ToString().Contains("Value cannot be null"))
                {
                    // All good, this just means the database is empty and has no conversion templates
                    existingConversionTemplates = new Dictionary<string, string>();
                }
                else
                {
                    indexSession.Dispose();
                    throw;
                }
            }
            var skipNumber = 0;
            var skippedResults = 0;
            List<ConversionTemplate> results;
            do
            {
                RavenQueryStatistics stats;
                results = tmpSession
                    .Query<ConversionTemplate>()
                    .Customize(x => x.WaitForNonStaleResults(TimeSpan.FromMinutes(2)))
                    .Statistics(out stats)
                    .Skip(skipNumber * 100 + skippedResults)
                    .Take(100)
                    .As<ConversionTemplate>()
                    .ToList();
                results.ForEach(x =>
                {
                    // A null result counts as no template of that name in the target, so the
                    // template is copied with a fresh Id.
                    if (existingConversionTemplates.GetValueOrDefault(x.Name) == null)
                    {
                        var result = Mapper.Map<RalmeVia.Module.PRPay22.Data.Entities.ConversionTemplate>(x);
                        result.Id = null;
                        indexSession.Store(result);
                    }
                });
                indexSession.SaveChanges();
                skipNumber++;
                skippedResults += stats.SkippedResults;
            } while (results.Count == 100);
            indexSession.SaveChanges();
            indexSession.Dispose();
        }
        
        /// <summary>
        /// Records how one source company was resolved, so later steps can find its new id from the
        /// old CompanyId stored on child documents.
        /// </summary>
        private class ImportedCompanyIdMap
        {
            public string Ein { get; set; }
            public string OriginalId { get; set; }
            public string ImportedId { get; set; }
            /// <summary>
            /// True when the company already existed in the target and was skipped; ImportedId then
            /// points at that existing company.
            /// </summary>
            public bool IsExisting { get; set; }
        }
        /// <summary>
        /// Returns one map entry for every source company read, whether it was skipped, overwritten
        /// or newly created. Employees, contractors and payrolls whose company has no entry are
        /// dropped later.
        /// </summary>
        private List<ImportedCompanyIdMap> ImportCompanies(IDocumentSession tmpSession, 
            IDocumentStore dbStore,
            bool skipExistingCompanies)
        {
            var mapList = new List<ImportedCompanyIdMap>();
            // First, wait for indexes to not be stale; this takes more time than we'd like, but the query stats don't seem to give us ways to specify the index being used from RavenQuery
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = dbStore });
            // Load Existing Companies
            var sessionDb = dbStore.OpenSession();
            sessionDb.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
            Dictionary<string, Data.Entities.Company> existingCompanies;
            try
            {
                // Existing companies are keyed by EIN, or by their own Id when the EIN is empty,
                // so each can be looked up by a source company's EIN.
                existingCompanies = sessionDb.GetDocumentCollection<Data.Entities.Company>("companies").ToDictionary(x => string.IsNullOrEmpty(x.EIN) ? x.Id : x.EIN, x=>x);
            }
            catch (Exception ex)
            {
                // Unlike preparers and templates, only "NotFound" is treated as an empty database
                // here.
                if (ex.ToString().Contains("NotFound"))
                {
                    // All good, this just means the database is empty and has no companies
                    existingCompanies = new Dictionary<string, Data.Entities.Company>();
                }
                else
                {
                    sessionDb.Dispose();
                    throw;
                }
            }
            
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingCompanies", HubType.Secondary);
            var skipNumber = 0;
            var skippedResults = 0;
            List<RalmeVia.Module.PRPay22.Data.Entities.Company> results;
            do
            {
                RavenQueryStatistics stats;
                results = tmpSession
                    .Query<RalmeVia.Module.PRPay22.Data.Entities.Company>()
                    .Customize(x => x.WaitForNonStaleResults(TimeSpan.FromMinutes(2)))
                    .Statistics(out stats)
                    .Skip(skipNumber * 100 + skippedResults)
                    .Take(100)
                    .As<RalmeVia.Module.PRPay22.Data.Entities.Company>()
                    .ToList();
                foreach (var c in results)
                {
                    // Check against existing
                    var existingCompany = existingCompanies.GetValueOrDefault(c.EIN);
                    // OriginalId is the 2021 company id that child documents still carry in their
                    // CompanyId.
                    var map = new ImportedCompanyIdMap { Ein = c.EIN, OriginalId = c.Id };
                    // When skipping, nothing is written for this company; its map entry reuses the
                    // existing id and is marked so children are skipped as well.
                    if (skipExistingCompanies && existingCompany != null)
                    {
                        map.IsExisting = true;
                        map.ImportedId = existingCompany.Id;
                        mapList.Add(map);
                        continue;
                    }
                    var result = Mapper.Map<RalmeVia.Module.PRPay22.Data.Entities.Company>(c);
                    // The lock status is reset rather than carried over from the 2021 data.
                    result.QuarterlyLockStatus = new Data.Entities.QuarterlyLockStatus();
                    // When overwriting an existing company, its payrolls, employees and
                    // contractors are removed first, so the re-imported children do not sit beside
                    // the old ones.
                    if (existingCompany != null)
                    {
                        _log.Info("UI_DataMgmt_Import_Message_DeletingPayrolls", HubType.Secondary, c.EIN);
                        Bus.Send(new CQRS.Commands.CompanyDeleteAllPayrollsCommand { Company = existingCompany });
                        _log.Info("UI_DataMgmt_Import_Message_DeletingEmployees", HubType.Secondary, c.EIN);
                        Bus.Send(new CQRS.Commands.CompanyDeleteAllEmployeesCommand { Company = existingCompany });
                        _log.Info("UI_DataMgmt_Import_Message_DeletingContractors", HubType.Secondary, c.EIN);
                        Bus.Send(new CQRS.Commands.CompanyDeleteAllContractorsCommand { Company = existingCompany });
                    }
                    // Reusing the existing Id makes Store replace that company document; a null Id
                    // makes the store generate a new one.
                    result.Id = existingCompany == null ? null : existingCompany.Id;
                    sessionDb.Store(result);
                    // Read after Store, which fills in a generated Id on the entity, so the map
                    // holds the id the document will be saved under.
                    map.ImportedId = result.Id;
                    mapList.Add(map);
                }
                sessionDb.SaveChanges();
                skipNumber++;
                skippedResults += stats.SkippedResults;
            } while (results.Count == 100);
            sessionDb.SaveChanges();
            sessionDb.Dispose();
            return mapList;
        }

        /// <summary>
        /// Copies employees whose company was imported or overwritten, sets their CompanyId to the
        /// new id, and returns a map from each old employee Id to its new Id for ImportPayrolls.
        /// </summary>
        private Dictionary<string, string> ImportEmployees(IDocumentSession tmpSession, 
            IDocumentStore dbStore,
            List<ImportedCompanyIdMap> companyMaps,
            bool skipExistingCompanies)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingEmployees", HubType.Secondary);
            var idMap = new Dictionary<string, string>();
            // Turns off client-side caching for the target store while this step runs.
            using (dbStore.DatabaseCommands.DisableAllCaching())
            {
                using (var sessionDb = dbStore.OpenSession())
                {
                    sessionDb.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
                    // Iterate
                    var skipNumber = 0;
                    var skippedResults = 0;
                    List<RalmeVia.Module.PRPay22.Data.Entities.Employee> results;
                    do
                    {
                        RavenQueryStatistics stats;
                        results = tmpSession
                            .Query<RalmeVia.Module.PRPay22.Data.Entities.Employee>()
                            .Customize(x => x.WaitForNonStaleResults(TimeSpan.FromMinutes(2)))
                            .Statistics(out stats)
                            .Skip(skipNumber * 100 + skippedResults)
                            .Take(100)
                            .As<RalmeVia.Module.PRPay22.Data.Entities.Employee>()
                            .ToList();

                        foreach (var originalEmployee in results)
                        {
                            // Re-Link
                            var map = companyMaps.FirstOrDefault(m => m.OriginalId == originalEmployee.CompanyId);
                            // Employees whose old CompanyId matches no imported company are
                            // skipped and so get no entry in the returned map.
                            if (map == null)
                            {
                                continue;
                            }
                            if (skipExistingCompanies && map.IsExisting)
                            {
                                continue;
                            }
                            var result = Mapper.Map<RalmeVia.Module.PRPay22.Data.Entities.Employee>(originalEmployee);
                            result.Id = null;
                            result.CompanyId = map.ImportedId;
                            // An exempt code containing "E", in either case, is kept only if the
                            // employee is at most 26 in 2022; otherwise both the code and the
                            // birth date are cleared. No birth date means the code is kept.
                            if (result.W2PR?.ExemptCode != null && result.W2PR.ExemptCode.ToUpper().Contains("E"))
                            {
                                if (result.BirthDate != null)
                                {
                                    // For example, a birth year of 1995 gives 27 and clears both
                                    // fields, while 1996 gives 26 and keeps them.
                                    if (2022 - result.BirthDate.Value.Year > 26)
                                    {
                                        result.W2PR.ExemptCode = null;
                                        result.BirthDate = null;
                                    }
                                }
                            }

                            // OthersSelection is checked on the source value, and any change is
                            // made on the mapped copy. A value that parses to a number from 1 to 6
                            // is kept; "0", "7" or a non-number such as "abc" becomes an empty
                            // string.
                            if (originalEmployee.W2PR != null && !string.IsNullOrWhiteSpace(originalEmployee.W2PR.OthersSelection))
                            {
                                int othersValue = 0;
                                bool isValueValid = Int32.TryParse(originalEmployee.W2PR.OthersSelection, out othersValue);
                                if ((isValueValid && (othersValue <= 0 || othersValue > 6)))
                                {
                                    if (result.W2PR != null)
                                    {
                                        result.W2PR.OthersSelection = "";
                                    }
                                }
                                else if (!isValueValid && result.W2PR != null)
                                {
                                    result.W2PR.OthersSelection = "";
                                }
                                  
                            }

                          

                            sessionDb.Store(result);
                            // Uses the Id that Store assigned; Dictionary.Add throws if the same
                            // old employee Id occurs twice.
                            idMap.Add(originalEmployee.Id, result.Id);
                        }
                        sessionDb.SaveChanges();
                        skipNumber++;
                        skippedResults += stats.SkippedResults;
                    } while (results.Count == 100);
                    sessionDb.SaveChanges();
                }
            }
            return idMap;
        }

        /// <summary>
        /// Copies contractors of imported or overwritten companies with a normalized SSN and the
        /// new CompanyId, and skips repeats within this run.
        /// </summary>
        private void ImportContractors(IDocumentSession tmpSession, IDocumentStore dbStore, List<ImportedCompanyIdMap> maps, bool skipExistingCompanies)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingContractors", HubType.Secondary);
            using (dbStore.DatabaseCommands.DisableAllCaching())
            {
                using (var sessionDb = dbStore.OpenSession())
                {
                    sessionDb.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
                    // Iterate
                    var skipNumber = 0;
                    var skippedResults = 0;
                    var contractorPairs = new List<Tuple<string, string, string, string>>();
                    List<RalmeVia.Module.PRPay22.Data.Entities.Contractor> results;
                    do
                    {
                        RavenQueryStatistics stats;

                        results = tmpSession
                            .Query<RalmeVia.Module.PRPay22.Data.Entities.Contractor>()
                            .Customize(x => x.WaitForNonStaleResults(TimeSpan.FromMinutes(2)))
                            .Statistics(out stats)
                            .Skip(skipNumber * 100 + skippedResults)
                            .Take(100)
                            .As<RalmeVia.Module.PRPay22.Data.Entities.Contractor>()
                            .ToList();
                        // The SSN is normalized to exactly 9 characters before the company check:
                        // "1234567" becomes "001234567", and "1234567890" becomes "123456789".
                        foreach (var originalContractor in results)
                        {
                            // Re-Link
                            var ssn = originalContractor.SSN.Length < 9 ? originalContractor.SSN.PadLeft(9, '0') : originalContractor.SSN.Substring(0, 9);
                            var map = maps.FirstOrDefault(m => m.OriginalId == originalContractor.CompanyId);
                            if (map == null)
                            {
                                continue;
                            }
                            if (skipExistingCompanies && map.IsExisting)
                            {
                                continue;
                            }
                            // A null AlternateId is treated as empty, so null and "" count as the
                            // same value in the duplicate check.
                            var alternateId = originalContractor.AlternateId ?? string.Empty;
                            // A contractor is skipped when a tuple with the same SSN, new company
                            // id, old company id and alternate id was already stored in this run.
                            // The comparison uses exact equality on each field. Only
                            // contractors stored during this import are checked; contractors
                            // already in the target database are not considered.
                            if (contractorPairs.Exists(c =>
                                c.Item1 == ssn && c.Item2 == map.ImportedId && c.Item3 == originalContractor.CompanyId && c.Item4 == alternateId ))
                            {
                                continue;    
                            }

                            // The stored contractor gets a fresh Id, the new company id and the
                            // normalized SSN; the tuple added afterwards is what later contractors
                            // are compared against.
                            var result = Mapper.Map<RalmeVia.Module.PRPay22.Data.Entities.Contractor>(originalContractor);
                            result.Id = null;
                            result.CompanyId = map.ImportedId;
                            result.SSN = ssn;
                            sessionDb.Store(result);
                            contractorPairs.Add(new Tuple<string, string, string, string>(ssn, map.ImportedId, originalContractor.CompanyId, alternateId));
                        }
                        sessionDb.SaveChanges();
                        skipNumber++;
                        skippedResults += stats.SkippedResults;
                    } while (results.Count == 100);
                    sessionDb.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Copies payrolls from the second half of 2021 for imported companies, re-linking both
        /// CompanyId and EmployeeId.
        /// </summary>
        private void ImportPayrolls(IDocumentSession tmpSession,
            IDocumentStore dbStore,
            List<ImportedCompanyIdMap> maps,
            bool skipExistingCompanies,
            Dictionary<string, string> employeeIdMap)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingPayrolls", HubType.Secondary);
            using (dbStore.DatabaseCommands.DisableAllCaching())
            {
                using (var sessionDb = dbStore.OpenSession())
                {
                    sessionDb.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
                    // Iterate
                    var skipNumber = 0;
                    var skippedResults = 0;
                    // Both bounds are exclusive, so pay dates from just after midnight on June 30,
                    // 2021 up to just before January 1, 2022 are included; a pay date at exactly
                    // either midnight is not.
                    var cutoffDateFrom = new DateTime(2021, 6, 30);
                    var cutoffDateTo = new DateTime(2022, 1, 1);
                    List<RalmeVia.Module.PRPay22.Data.Entities.Payroll> results;
                    do
                    {
                        RavenQueryStatistics stats;
                        results = tmpSession
                            .Query<RalmeVia.Module.PRPay22.Data.Entities.Payroll>()
                            .Customize(x => x.WaitForNonStaleResults(TimeSpan.FromMinutes(2)))
                            .Statistics(out stats)
                            .Where(x => x.PayDate > cutoffDateFrom && x.PayDate < cutoffDateTo)
                            .Skip(skipNumber * 100 + skippedResults)
                            .Take(100)
                            .As<RalmeVia.Module.PRPay22.Data.Entities.Payroll>()
                            .ToList();
                        // The date filter runs on the server, so the paging offsets count only
                        // payrolls inside the window.
                        foreach (var originalPayroll in results)
                        {
                            // Re-Link
                            var map = maps.FirstOrDefault(m => m.OriginalId == originalPayroll.CompanyId);
                            if (map == null)
                            {
                                continue;
                            }
                            if (skipExistingCompanies && map.IsExisting)
                            {
                                continue;
                            }
                            // A payroll whose employee was not imported has no new employee id and
                            // is skipped, so no payroll points at a missing employee.
                            var newEmployeeId = employeeIdMap.GetValueOrDefault(originalPayroll.EmployeeId);
                            if (newEmployeeId == null)
                            {
                                continue;
                            }
                            var result = Mapper.Map<RalmeVia.Module.PRPay22.Data.Entities.Payroll>(originalPayroll);

                            result.Id = null;
                            result.CompanyId = map.ImportedId;
                            result.EmployeeId = newEmployeeId;
                            sessionDb.Store(result);
                        }
                        sessionDb.SaveChanges();
                        skipNumber++;
                        skippedResults += stats.SkippedResults;
                    } while (results.Count == 100);
                    sessionDb.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Sets the static flag only after Config returns, so if Config throws, registration is
        /// attempted again on the next import.
        /// </summary>
        private void RegisterMappings()
        {
            if (_mappingsRegistered) return;
            PRPayNextImportMapping.Config();
            _mappingsRegistered = true;

        }
        
        #endregion
    }
}
