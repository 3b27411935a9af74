/*
 * Imports text-parsed employee records into RavenDB, matching each one to an existing company by
 * employer EIN and to an existing employee by zero-padded SSN. It first waits for indexes to
 * settle, then streams every company and employee to build in-memory lookups, then bulk-inserts
 * new or updated Employee documents, and waits for indexes again. Records whose EmployerId matches
 * no stored company are dropped.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using AutoMapper;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.FileStructure;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class EmployeeTextImportSagaHandler : SagaHandler<EmployeeTextImportSaga>
    {
        private readonly IDocumentSession _session;
 
        public EmployeeTextImportSagaHandler(IDocumentSession session)
        {
            // Raises the session's request limit, because the queries, streams and store access in
            // one run could otherwise exceed it.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override void Handle(EmployeeTextImportSaga saga)
        {
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Notification);
            // Waits for non-stale indexes so the Company/Search and Employee/Search streams below
            // reflect all earlier writes.
            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            // SSNs are padded to nine digits before any comparison, so "12345678" and "012345678"
            // count as the same SSN.
            var rawssns = saga.RawEmployees.Select(x => x.SSN.PadLeft(9, '0')).ToList();
            var rawempids = saga.RawEmployees.Select(x => x.EmployerId).ToList();
            var mapper = new List<dynamic>();
            var companyMap = new Dictionary<string, string>();

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", HubType.Notification);
            // Maps each stored company's EIN to its document Id, keeping only EINs that appear
            // among the raw employer ids.
            var allCompanies = _session.Query<Company>("Company/Search");
            using (var companyEnumerator = _session.Advanced.Stream(allCompanies))
            {
                while (companyEnumerator.MoveNext())
                {
                    if (companyEnumerator.Current.Document.EIN.In(rawempids))
                        companyMap[companyEnumerator.Current.Document.EIN] = companyEnumerator.Current.Document.Id;
                }
            }

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingEmployees", HubType.Notification);

            var allEmployees = _session.Query<Employee>("Employee/Search");
            using (var enumerator = _session.Advanced.Stream(allEmployees))
            {
                while (enumerator.MoveNext())
                {
                    // Each stored employee whose padded SSN is among the incoming SSNs is recorded
                    // with its document and its company's EIN.
                    if (rawssns.Any(x => x == enumerator.Current.Document.SSN.PadLeft(9, '0')))
                    {
                        dynamic obj = new ExpandoObject();
                        obj.EmployeeSSN = enumerator.Current.Document.SSN.PadLeft(9, '0');
                        obj.Document = enumerator.Current.Document;
                        obj.CompanyEIN = null;

                        // The reverse lookup leaves CompanyEIN null when the employee's company is
                        // not in companyMap, so that employee can never be matched below.
                        companyMap.Each(x =>
                        {
                            if (x.Value == obj.Document.CompanyId)
                                obj.CompanyEIN = x.Key;
                        });

                        mapper.Add(obj);
                    }
                }
            }

            saga.Logger.Info("UI_DataMgmt_Import_Message_Importing", HubType.Notification);

            var store = _session.Advanced.DocumentStore;

            // CheckForUpdates lets the bulk insert overwrite documents that already exist, which
            // is how matched employees are updated in place.
            using (var bulk = store.BulkInsert(options: new BulkInsertOptions { CheckForUpdates = true }))
            {
                foreach (var rawEmployee in saga.RawEmployees)
                {
                    if (companyMap.ContainsKey(rawEmployee.EmployerId))
                    {
                        // A match needs both the same padded SSN and the same employer EIN, so the
                        // same SSN under another company creates a new employee.
                        dynamic findExisting = mapper.FirstOrDefault(x => x.EmployeeSSN.PadLeft(9, '0') == rawEmployee.SSN.PadLeft(9, '0') && x.CompanyEIN == rawEmployee.EmployerId);

                        // A new employee is tied to its company through the Id found for its
                        // EmployerId.
                        Employee employee = findExisting != null ? findExisting.Document : new Employee { CompanyId = companyMap[rawEmployee.EmployerId] };
                        Mapper.Map(rawEmployee, (Employee) employee);

                        employee.Chauffeur = Mapper.Map<EmployeeTextImportStructure, EmployeeChauffeur>(rawEmployee);
                        employee.W2PR = Mapper.Map<EmployeeTextImportStructure, EmployeeW2PR>(rawEmployee);
                        employee.PostalAddress = Mapper.Map<EmployeeTextImportStructure, Address>(rawEmployee);

                        // Exempt code "E" is cleared when the age measured against the fixed year
                        // 2015 is over 26, e.g. birth year 1988 gives 27 and clears it, while 1989
                        // gives 26 and keeps it.
                        if (employee.W2PR != null && employee.W2PR.ExemptCode == "E")
                        {
                            if (employee.BirthDate.HasValue)
                            {
                                if ((2015 - employee.BirthDate.Value.Year) > 26)
                                {
                                    employee.W2PR.ExemptCode = null;
                                }
                            }
                        }

                        // Short zip codes are left-padded with zeros, e.g. "123" becomes "00123".
                        if (employee.PostalAddress.Zip.Length < 5)
                        {
                            employee.PostalAddress.Zip = employee.PostalAddress.Zip.PadLeft(5, '0');
                        }
                        
                        var useBooleans = new[] { rawEmployee.AgriculturalEmployee, rawEmployee.HouseholdEmployee, rawEmployee.IsShareholder, rawEmployee.ChauffeurInsurance, rawEmployee.ChauffeurEmployee };

                        employee.IsAgricultural = rawEmployee.AgriculturalEmployee;
                        employee.IsHousehold = rawEmployee.HouseholdEmployee;
                        employee.IsShareholder = rawEmployee.IsShareholder;
                        employee.IsRegular = !useBooleans.Where(e => e).Any() || useBooleans.Where(e => true).Count() == 2;
                        employee.IsChauffeur = rawEmployee.ChauffeurInsurance || rawEmployee.ChauffeurEmployee;

                        if (employee.IsChauffeur)
                        {
                            // TypeId is 2 when the record marks a chauffeur employee, and 1 when
                            // only chauffeur insurance is set.
                            employee.Chauffeur.TypeId = rawEmployee.ChauffeurEmployee ? 2 : 1;
                        }

                        bulk.Store(employee);
                    }
                }
            }

            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", HubType.Notification);
            // Waits again so readers after the import see the stored employees in the indexes.
            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

        }
        
    }
}
