/*
 * Copies payroll data from an older module's RavenDB store into the current module's store. The
 * source is either the PRPay16 module's live database or a smuggler backup file restored into a
 * temporary database. Both entry points register the AutoMapper mappings once and then run the
 * same six import steps in a fixed order. Companies must come first because the company id maps
 * they return are how employees, contractors and payrolls find their new company ids. Employees
 * must come before payrolls because each payroll's employee id is looked up in the employee id
 * map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Mappings;
using static RalmeVia.Utils.Extensions.DictionaryExtensions;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Import
{
    /// <summary>
    /// Stateless between calls apart from the static mapping flag; each public method opens its own
    /// source session and writes to the target through bulk inserts.
    /// </summary>
    public class RalmeViaImporter
    {
        private readonly DocumentStoreCollection _documentStoreCollection;
        private readonly ILogger _log;
        /// <summary>
        /// Shared by every instance, so the AutoMapper configuration runs at most once per process.
        /// </summary>
        private static bool _mappingsRegistered;

        public RalmeViaImporter(DocumentStoreCollection documentStoreCollection, ILogger logger)
        {
            _documentStoreCollection = documentStoreCollection;
            _log = logger;
        }

        /// <summary>
        /// Reads from the store registered under "PRPay16" and writes to the store of the current
        /// module; when skipExistingCompanies is true, companies already in the target, and all
        /// their children, are left untouched.
        /// </summary>
        public void ImportFromExistingDatabase(bool skipExistingCompanies)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_Initializing");
            RegisterMappings();

            // get current Document Store Config
            var prPayConfig = _documentStoreCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name);

            // get Document Store Config for pay16 db
            var prPay16Config = _documentStoreCollection.GetDocumentStoreConfigByModuleName("PRPay16");

            // With no store registered under "PRPay16" there is nothing to read, so the import
            // stops before any session is opened.
            if (prPay16Config == null)
            {
                throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_UnableToConnectToInternal");
            }

            // open session
            var session = prPay16Config.Store.OpenSession();
            // A RavenDB session normally throws after a small number of requests; every
            // 100-document page below is one more query on this session, so the limit is lifted.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            try
            {
                // The order matters: later steps consume the company map and employee map built
                // here, and payrolls whose employee is missing from the map are dropped.
                ImportPreparers(session, prPayConfig.Store);
                ImportConversionTemplates(session, prPayConfig.Store);
                var companyMaps = ImportCompanies(session, prPayConfig.Store, skipExistingCompanies);
                var employeeMap = ImportEmployees(session, prPayConfig.Store, companyMaps, skipExistingCompanies);
                ImportContractors(session, prPayConfig.Store, companyMaps, skipExistingCompanies);
                ImportPayrolls(session, prPayConfig.Store, companyMaps, skipExistingCompanies, employeeMap);
            }
            catch (AggregateException ex)
            {
                _log.Exception(ex);
                // Flattening turns nested AggregateExceptions into a single level of inner
                // exceptions before the error goes to the caller.
                throw ex.Flatten();
            }
            catch (Exception ex)
            {
                _log.Exception(ex);
                throw;
            }
            finally
            {
                // The session is disposed whether the import succeeded or failed; the source store
                // itself belongs to the collection and stays open.
                session.Dispose();
            }
        }

        /// <summary>
        /// Restores a smuggler export into a throwaway database, checks that it is from the
        /// expected year, and then runs the same import steps as the live-database path with the
        /// temporary session as source.
        /// </summary>
        public void ImportFromBackupFile(string filePath, bool skipExistingCompanies)
        {
            if (!File.Exists(filePath))
            {
                _log.Warning("Unable to locate temp file created at: " + filePath);
                throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_UnableToFindFile");
            }

            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_Initializing");
            RegisterMappings();

            // get current Document Store Config 
            var documentStoreConfig = _documentStoreCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name);

            // This database exists only for this call; the finally block deletes it on both
            // success and failure.
            var temporaryDocumentStore = _documentStoreCollection.CreateTemporaryDocumentStore();

            // open session
            var tmpSession = temporaryDocumentStore.OpenSession();
            tmpSession.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;

            try
            {
                _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ProcessingBackup");

                // Read the uploaded pr16 json raven file
                using (var temporaryStream = new MemoryStream(File.ReadAllBytes(filePath)))
                {
                    // The stream is already at position 0 when it is created from a byte array, so
                    // this reset is only a guarantee for the smuggler read.
                    temporaryStream.Position = 0;
                    tmpSession.RestoreSmuggler(temporaryDocumentStore.DefaultDatabase, temporaryStream);
                }
                // Only the first document of the "applications" collection is checked; if none
                // exists or its Year is not the expected literal, the whole import is refused
                // before anything is written.
                var year = tmpSession.GetDocumentCollection<global::RalmeVia.Module.PRPay16.Data.Entities.Application>("applications").FirstOrDefault();
                if (year == null || year.Year != "2016")
                {
                    throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_BackupFromWrongYear");
                }

                ImportPreparers(tmpSession, documentStoreConfig.Store);
                ImportConversionTemplates(tmpSession, documentStoreConfig.Store);
                var companyMaps = ImportCompanies(tmpSession, documentStoreConfig.Store, skipExistingCompanies);
                var employeeMap = ImportEmployees(tmpSession, documentStoreConfig.Store, companyMaps, skipExistingCompanies);
                ImportContractors(tmpSession, documentStoreConfig.Store, companyMaps, skipExistingCompanies);
                ImportPayrolls(tmpSession, documentStoreConfig.Store, companyMaps, skipExistingCompanies, employeeMap);
                
                _log.Info("UI_DataMgmt_Import_PRPayNext_Message_CleaningUp");
            }
            catch(AggregateException ex)
            {
                _log.Exception(ex);
                // Any aggregate failure is reported to the caller as a wrong or corrupt file, with
                // the details only in the log; other exceptions keep their original type.
                throw new Exception("UI_DataMgmt_Import_PRPayNext_Message_WrongOrCorruptFile");
            }
            catch (Exception ex)
            {
                _log.Exception(ex);
                throw;
            }
            finally
            {
                // The temporary database is deleted before the session and store that point to it
                // are disposed.
                _documentStoreCollection.DeleteDatabase(temporaryDocumentStore.DefaultDatabase);
                tmpSession.Dispose();
                temporaryDocumentStore.Dispose();
            }
        }

        /// <summary>
        /// Copies preparers whose SSN is not yet in the target; matching preparers are left as they
        /// are and never updated.
        /// </summary>
        private void ImportPreparers(IDocumentSession tmpSession, IDocumentStore dbStore)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingPreparers");

            // Waits until the target's indexes are up to date, so the collection read below sees
            // every preparer already stored.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = dbStore });

            Dictionary<string, string> existingPreparers;

            using (IDocumentSession session = dbStore.OpenSession())
            {
                try
                {
                    existingPreparers =
                        session.GetDocumentCollection<Preparer>("preparers").ToDictionary(x => x.SSN, x => x.Id);
                }
                catch (Exception ex)
                {
                    // An empty or missing collection falls back to an empty lookup. So does the
                    // ArgumentNullException that ToDictionary throws when any stored preparer has
                    // a null SSN, in which case every source preparer is inserted.
                    if (ex.ToString().Contains("NotFound") || ex.ToString().Contains("Value cannot be null"))
                    {
                        existingPreparers = new Dictionary<string, string>();
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            using (BulkInsertOperation bulkInsert = dbStore.BulkInsert(options: new BulkInsertOptions { BatchSize = 100 }))
            {
                // Hands out ids in blocks of 32 reserved on the PRPay17 database, so consecutive
                // preparers usually need no server round trip.
                var idGenerator = new HiLoKeyGenerator("preparers", 32);
                int take = 0;
                int skip = 0;

                List<global::RalmeVia.Module.PRPay16.Data.Entities.Preparer> items;

                // Read and store in batches of 100
                do
                {
                    RavenQueryStatistics stats;

                    // The offset is the number of full pages read plus every result the server
                    // reported as skipped so far. For example, if page one skipped 3, page two
                    // starts at 100 + 3 = 103, which keeps documents from being read twice.
                    items =
                        tmpSession.Query<global::RalmeVia.Module.PRPay16.Data.Entities.Preparer>()
                            .Statistics(out stats)
                            .Skip(take*100 + skip)
                            .Take(100)
                            .As<global::RalmeVia.Module.PRPay16.Data.Entities.Preparer>()
                            .ToList();

                    items.ForEach(x =>
                    {
                        if (existingPreparers.GetValueOrDefault(x.SSN) == null)
                        {
                            var newPreparer = Mapper.Map<Preparer>(x);
                            // New documents always get a fresh "preparers/N" key; the source Id is
                            // not reused.
                            newPreparer.Id = "preparers/" + idGenerator.NextId(dbStore.DatabaseCommands.ForDatabase("PRPay17"));
                            bulkInsert.Store(newPreparer);
                        }
                    });

                    take ++;
                    // The loop ends on the first page with fewer than 100 items; when the last
                    // page holds exactly 100, one more query returns an empty page.
                    skip += stats.SkippedResults;

                } while (items.Count == 100);
            }
        }

        /// <summary>
        /// Works the same way as the preparer import but matches on template Name; templates whose
        /// name already exists in the target are not copied.
        /// </summary>
        private void ImportConversionTemplates(IDocumentSession tmpSession, IDocumentStore dbStore)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ConversionTemplates");

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = dbStore });

            Dictionary<string, string> existingConversionTemplates;

            using (IDocumentSession session = dbStore.OpenSession())
            {
                try
                {
                    existingConversionTemplates =
                        session.GetDocumentCollection<ConversionTemplate>("conversionTemplates").ToDictionary(x => x.Name, x => x.Id);
                }
                catch (Exception ex)
                {
                    // Empty or missing collections, and a null Name that makes ToDictionary throw,
                    // both fall back to an empty lookup, so every source template is inserted.
                    if (ex.ToString().Contains("NotFound") || ex.ToString().Contains("Value cannot be null"))
                    {
                        existingConversionTemplates = new Dictionary<string, string>();
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            using (BulkInsertOperation bulkInsert = dbStore.BulkInsert(options: new BulkInsertOptions { BatchSize = 100 }))
            {
                var idGenerator = new HiLoKeyGenerator("conversionTemplates", 32);
                int take = 0;
                int skip = 0;

                List<global::RalmeVia.Module.PRPay16.Data.Entities.ConversionTemplate> items;

                // Read and store in batches of 100
                do
                {
                    RavenQueryStatistics stats;

                    items =
                        tmpSession.Query<global::RalmeVia.Module.PRPay16.Data.Entities.ConversionTemplate>()
                            .Statistics(out stats)
                            .Skip(take * 100 + skip)
                            .Take(100)
                            .As<global::RalmeVia.Module.PRPay16.Data.Entities.ConversionTemplate>()
                            .ToList();

                    items.ForEach(x =>
                    {
                        if (existingConversionTemplates.GetValueOrDefault(x.Name) == null)
                        {
                            var newConversionTemplate = Mapper.Map<ConversionTemplate>(x);
                            newConversionTemplate.Id = "conversionTemplates/" + idGenerator.NextId(dbStore.DatabaseCommands.ForDatabase("PRPay17"));
                            bulkInsert.Store(newConversionTemplate);
                        }
                    });

                    take++;
                    skip += stats.SkippedResults;

                } while (items.Count == 100);
            }
        }

        /// <summary>
        /// Imports companies and returns one map per source company, linking its source Id to the
        /// id it has in the target. Source companies matched to an existing target company by EIN
        /// are either kept as they are or overwritten in place.
        /// </summary>
        private List<ImportedCompanyIdMap> ImportCompanies(IDocumentSession tmpSession, IDocumentStore dbStore, bool skipExistingCompanies)
        {
            var companyMaps = new List<ImportedCompanyIdMap>();

            Bus.Execute(new WaitForNonStaleIndexesSaga {DocumentStore = dbStore});

            Dictionary<string, Company> existingCompanies;
            using (IDocumentSession session = dbStore.OpenSession())
            {
                try
                {
                    // Companies without an EIN are keyed by their Id, so they can never match a
                    // source EIN and are treated as new.
                    existingCompanies =
                        session.GetDocumentCollection<Company>("companies")
                            .ToDictionary(x => string.IsNullOrEmpty(x.EIN) ? x.Id : x.EIN, x => x);
                }
                catch (Exception ex)
                {
                    // Unlike the preparer and template imports, only a NotFound error is tolerated
                    // here; any other failure, including a null or duplicate key, aborts the
                    // import.
                    if (!ex.ToString().Contains("NotFound"))
                    {
                        throw;
                    }
                    existingCompanies = new Dictionary<string, Company>();
                }
            }

            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingCompanies");

            // Bulk insert the companies
            using (BulkInsertOperation bulkInsert = dbStore.BulkInsert(options: new BulkInsertOptions { BatchSize = 100, CheckForUpdates = true, CheckReferencesInIndexes = true}))
            {
                int take = 0;
                int skip = 0;
                List<global::RalmeVia.Module.PRPay16.Data.Entities.Company> items;
                var companiesIdGenerator = new HiLoKeyGenerator("companies", 32);

                do
                {
                    RavenQueryStatistics stats;

                    items =
                        tmpSession.Query<global::RalmeVia.Module.PRPay16.Data.Entities.Company>()
                            .Statistics(out stats)
                            .Skip(take * 100 + skip)
                            .Take(100)
                            .As<global::RalmeVia.Module.PRPay16.Data.Entities.Company>()
                            .ToList();

                    foreach (var companyToImport in items)
                    {
                        var existingCompany = existingCompanies.GetValueOrDefault(companyToImport.EIN);

                        var map = new ImportedCompanyIdMap
                                  {
                                      Ein = companyToImport.EIN, 
                                      OriginalId = companyToImport.Id 
                                  };

                        // Kept companies are recorded with IsExisting set, so the employee,
                        // contractor and payroll steps skip every child of that company.
                        if (skipExistingCompanies && existingCompany != null)
                        {
                            map.IsExisting = true;
                            map.ImportedId = existingCompany.Id;
                            companyMaps.Add(map);
                            continue;
                        }

                        var company = Mapper.Map<Company>(companyToImport);
                        // The lock status of an imported company always starts from a new, empty
                        // QuarterlyLockStatus rather than from the source data.
                        company.QuarterlyLockStatus = new QuarterlyLockStatus();

                        // A key is drawn even when the existing company's Id ends up being used,
                        // so some generated numbers are never stored.
                        string newCompanyKey = "companies/" +
                            companiesIdGenerator.NextId(dbStore.DatabaseCommands.ForDatabase("PRPay17"));

                        // Before an existing company is overwritten, commands are sent to remove
                        // its payrolls, employees and contractors, so the imported children
                        // replace them rather than sit alongside them.
                        if (existingCompany != null)
                        {
                            _log.Info("UI_DataMgmt_Import_Message_DeletingPayrolls", companyToImport.EIN);
                            Bus.Send(new CompanyDeleteAllPayrollsCommand { Company = existingCompany });

                            _log.Info("UI_DataMgmt_Import_Message_DeletingEmployees", companyToImport.EIN);
                            Bus.Send(new CompanyDeleteAllEmployeesCommand { Company = existingCompany });

                            _log.Info("UI_DataMgmt_Import_Message_DeletingContractors", companyToImport.EIN);
                            Bus.Send(new CompanyDeleteAllContractorsCommand { Company = existingCompany });

                        }

                        // Reusing the existing Id keeps the target company's identity; only
                        // companies with no EIN match get the new key.
                        company.Id = existingCompany == null ? newCompanyKey : existingCompany.Id;
                        map.ImportedId = company.Id;

                        bulkInsert.Store(company);
                        companyMaps.Add(map);
                    }

                    take ++;
                    skip += stats.SkippedResults;

                } while (items.Count == 100);
            }

            return companyMaps;
        }

        /// <summary>
        /// Returns a map from source employee Id to new employee Id. Employees whose company has no
        /// map, or whose company was kept, are not imported and do not appear in it.
        /// </summary>
        private Dictionary<string, string> ImportEmployees(IDocumentSession tmpSession, IDocumentStore dbStore, List<ImportedCompanyIdMap> companyMaps, bool skipExistingCompanies)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingEmployees");

            var employeeIdMap = new Dictionary<string, string>();
            // Caching is turned off on the target for the whole bulk phase, so nothing is served
            // from a cached response while data is being replaced.
            using (dbStore.DatabaseCommands.DisableAllCaching())
            {
                using (BulkInsertOperation bulkInsert = dbStore.BulkInsert(options: new BulkInsertOptions { BatchSize = 100 }))
                {
                    int take = 0;
                    int skip = 0;
                    List<global::RalmeVia.Module.PRPay16.Data.Entities.Employee> items;
                    var employeesIdGenerator = new HiLoKeyGenerator("employees", 32);

                    do
                    {
                        RavenQueryStatistics stats;

                        items =
                            tmpSession.Query<global::RalmeVia.Module.PRPay16.Data.Entities.Employee>()
                                .Statistics(out stats)
                                .Skip(take*100 + skip)
                                .Take(100)
                                .As<global::RalmeVia.Module.PRPay16.Data.Entities.Employee>()
                                .ToList();

                        foreach (var originalEmployee in items)
                        {
                            // A linear search over all company maps for every employee, matched on
                            // the source company Id.
                            var map = companyMaps.FirstOrDefault(m => m.OriginalId == originalEmployee.CompanyId);
                            if (map != null)
                            {
                                // Equivalent to "not (skipping and kept)": when
                                // skipExistingCompanies is false every mapped company's employees
                                // are imported.
                                if (skipExistingCompanies == false || (skipExistingCompanies == true && map.IsExisting == false))
                                {
                                    var employee = Mapper.Map<Employee>(originalEmployee);
                                    employee.CompanyId = map.ImportedId;
                                    employee.Id = "employees/" +
                                        employeesIdGenerator.NextId(dbStore.DatabaseCommands.ForDatabase("PRPay17"));

                                    // Dictionary.Add throws if two source employees share an Id,
                                    // which aborts the import.
                                    employeeIdMap.Add(originalEmployee.Id, employee.Id);

                                    // Only employees with a W2PR exempt code are adjusted; with no
                                    // code, BirthDate and everything else stay as mapped.
                                    if (employee.W2PR?.ExemptCode != null)
                                    {
                                        if (employee.W2PR.ExemptCode.ToUpper().Contains("E"))
                                        {
                                            if (employee.BirthDate != null)
                                            {
                                                // Age is taken from the year alone. Someone born in
                                                // 1990 gives 2017 - 1990 = 27 and loses both code
                                                // and birth date, while 1991 gives 26 and keeps
                                                // both.
                                                if (2017 - employee.BirthDate.Value.Year > 26)
                                                {
                                                    employee.W2PR.ExemptCode = null;
                                                    employee.BirthDate = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For a code without "E", the birth date is cleared
                                            // and the code is kept.
                                            employee.BirthDate = null;
                                        }
                                    }

                                    bulkInsert.Store(employee);
                                }
                            }
                        }

                        take ++;
                        skip += stats.SkippedResults;

                    } while (items.Count == 100);
                }
            }
            return employeeIdMap;
        }

        /// <summary>
        /// Imports contractors for mapped companies that were not kept, with the SSN normalised to
        /// exactly nine characters and repeats within this run dropped.
        /// </summary>
        private void ImportContractors(IDocumentSession tmpSession, IDocumentStore dbStore, List<ImportedCompanyIdMap> maps, bool skipExistingCompanies)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingContractors");

            using (dbStore.DatabaseCommands.DisableAllCaching())
            {
                using (BulkInsertOperation bulkInsert = dbStore.BulkInsert(options: new BulkInsertOptions { BatchSize = 100 }))
                {
                    int take = 0;
                    int skip = 0;
                    List<global::RalmeVia.Module.PRPay16.Data.Entities.Contractor> items;
                    var contractorsIdGenerator = new HiLoKeyGenerator("contractors", 32);

                    // Holds the normalised SSN, new company id, source company id and alternate id
                    // of every contractor stored during this call. It is not checked against
                    // contractors already in the target.
                    var addedContractors = new List<Tuple<string, string, string, string>>();

                    do
                    {
                        RavenQueryStatistics stats;

                        items =
                            tmpSession.Query<global::RalmeVia.Module.PRPay16.Data.Entities.Contractor>()
                                .Statistics(out stats)
                                .Skip(take*100 + skip)
                                .Take(100)
                                .As<global::RalmeVia.Module.PRPay16.Data.Entities.Contractor>()
                                .ToList();

                        foreach (var originalContractor in items)
                        {
                            // Shorter SSNs are left-padded with zeros and longer ones cut to their
                            // first nine characters: "12345" becomes "000012345", and
                            // "12345678901" becomes "123456789".
                            var ssn = originalContractor.SSN.Length < 9 ? originalContractor.SSN.PadLeft(9, '0') : originalContractor.SSN.Substring(0, 9);
                            var map = maps.FirstOrDefault(m => m.OriginalId == originalContractor.CompanyId);

                            if (map != null)
                            {
                                if (skipExistingCompanies == false || (skipExistingCompanies == true && map.IsExisting == false))
                                {

                                    // A null AlternateId is treated as empty, so null and "" count
                                    // as the same value in the duplicate check.
                                    var alternateId = originalContractor.AlternateId ?? string.Empty;
                                    // Duplicate check against contractors already added in this
                                    // run. Every field must equal the stored value for a match.
                                    if (!addedContractors.Exists(
                                        c => c.Item1 == ssn && c.Item2 == map.ImportedId && c.Item3 == originalContractor.CompanyId && c.Item4 == alternateId))
                                    {
                                        var contractor = Mapper.Map<Contractor>(originalContractor);
                                        contractor.Id = "contractors/" +
                                            contractorsIdGenerator.NextId(dbStore.DatabaseCommands.ForDatabase("PRPay17"));
                                        contractor.CompanyId = map.ImportedId;
                                        // The stored SSN is the normalised one, so two source
                                        // contractors that differ only in padding or trailing
                                        // characters collapse into one.
                                        contractor.SSN = ssn;
                                        addedContractors.Add(new Tuple<string, string, string, string>(ssn, map.ImportedId, originalContractor.CompanyId, alternateId));
                                        bulkInsert.Store(contractor);
                                    }
                                }
                            }
                        }

                        take ++;
                        skip += stats.SkippedResults;

                    } while (items.Count == 100);
                }
            }
        }

        /// <summary>
        /// Imports payrolls whose pay date lies strictly between the two cutoffs. Only payrolls of
        /// mapped, non-kept companies whose employee was imported are written, and they are rewired
        /// to the new company and employee ids.
        /// </summary>
        private void ImportPayrolls(IDocumentSession tmpSession, IDocumentStore dbStore, List<ImportedCompanyIdMap> maps, bool skipExistingCompanies, Dictionary<string, string> employeeIdMap)
        {
            _log.Info("UI_DataMgmt_Import_PRPayNext_Message_ImportingPayrolls");

            using (dbStore.DatabaseCommands.DisableAllCaching())
            {
                using (BulkInsertOperation bulkInsert = dbStore.BulkInsert(options: new BulkInsertOptions { BatchSize = 100 }))
                {
                    int take = 0;
                    int skip = 0;
                    List<global::RalmeVia.Module.PRPay16.Data.Entities.Payroll> items;
                    // Both bounds are exclusive in the Where below, so payrolls dated exactly on
                    // either cutoff are not imported.
                    var cutoffDateFrom = new DateTime(2016, 6, 30);
                    var cutoffDateTo = new DateTime(2017, 1, 1);
                    var payrollsIdGenerator = new HiLoKeyGenerator("payrolls", 32);

                    do
                    {
                        RavenQueryStatistics stats;

                        items =
                            tmpSession.Query<global::RalmeVia.Module.PRPay16.Data.Entities.Payroll>()
                                .Statistics(out stats)
                                .Where(x => x.PayDate > cutoffDateFrom && x.PayDate < cutoffDateTo)
                                .Skip(take*100 + skip)
                                .Take(100)
                                .As<global::RalmeVia.Module.PRPay16.Data.Entities.Payroll>()
                                .ToList();

                        foreach (var originalPayroll in items)
                        {
                            var map = maps.FirstOrDefault(m => m.OriginalId == originalPayroll.CompanyId);
                            if (map != null)
                            {
                                if (skipExistingCompanies == false || (skipExistingCompanies == true && map.IsExisting == false))
                                {
                                    var employeeId = employeeIdMap.GetValueOrDefault(originalPayroll.EmployeeId);
                                    if (employeeId != null) // skip payrolls whose employee was not imported
                                    {
                                        var payroll = Mapper.Map<Payroll>(originalPayroll);
                                        payroll.Id = "payrolls/" +
                                            payrollsIdGenerator.NextId(dbStore.DatabaseCommands.ForDatabase("PRPay17"));
                                        payroll.CompanyId = map.ImportedId;
                                        // The employee reference is replaced by the new id from
                                        // the employee map; without this the payroll would point
                                        // at an Id from the source database.
                                        payroll.EmployeeId = employeeId;
                                        bulkInsert.Store(payroll);
                                    }
                                }
                            }
                        }

                        take ++;
                        skip += stats.SkippedResults;

                    } while (items.Count == 100);
                }
            }
        }

        /// <summary>
        /// Runs the import mapping configuration on first use only; every later import in the
        /// process reuses it.
        /// </summary>
        private void RegisterMappings()
        {
            if (!_mappingsRegistered)
            {
                PRPayNextImportMapping.Config();
                _mappingsRegistered = true;
            }
        }

        /// <summary>
        /// Produced by the company import and read by every later step; OriginalId is the lookup
        /// key, ImportedId is the target id to write, and IsExisting marks companies whose children
        /// must be skipped.
        /// </summary>
        private class ImportedCompanyIdMap
        {
            /// <summary>
            /// Set from the source company's EIN; none of the import steps read it back.
            /// </summary>
            public string Ein { get; set; }
            public string OriginalId { get; set; }
            public string ImportedId { get; set; }
            public bool IsExisting { get; set; }
        }
    }
}
