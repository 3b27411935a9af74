/*
 * Imports a batch of parsed employee rows into RavenDB, attaching each row to an already stored
 * company by its employer number. Handle waits for indexes and streams all companies to map
 * matching EINs to company ids. It then streams all employees to collect those whose normalized
 * SSN appears in the batch. A bulk insert writes each row as a new or existing employee after
 * mapping fields and normalizing exemption, zip and type flags.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas {
    public class EmployeeTextImportSagaHandler : SagaHandler<EmployeeTextImportSaga> {
        readonly IDocumentSession _session;

        public EmployeeTextImportSagaHandler(IDocumentSession session) {
            // Handle runs streaming queries and bulk operations through this one session, so the
            // per-session request cap is lifted.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override void Handle(EmployeeTextImportSaga saga) {
            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", RalmeVia.Logging.HubType.Import);
            // Waiting lets the two index queries below see documents written shortly before this
            // import.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            
            // Both lists are normalized alike and padded to nine characters, so "12345678" becomes
            // "012345678" and can match stored values padded the same way.
            var importingSSNs = saga.RawEmployees.Select(x => x.SSN.FormatNumbers().PadLeft(9, '0')).ToList();
            var importingCompanyEINs = saga.RawEmployees.Select(x => x.EmployerId.FormatNumbers().PadLeft(9, '0')).ToList();
            var notImportedEmployeeList = new List<dynamic>();
            var existingCompanyEinToIdDictionary = new Dictionary<string, string>();

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingCompanies", RalmeVia.Logging.HubType.Import);
            using (var enumerator = _session.Advanced.Stream(_session.Query<Company>("Company/Search"))) {
                while (enumerator.MoveNext()) {
                    // The stored EIN is compared unpadded; if two companies share an EIN, the one
                    // streamed last wins.
                    if (enumerator.Current.Document.EIN.In(importingCompanyEINs)) {
                        existingCompanyEinToIdDictionary[enumerator.Current.Document.EIN] = enumerator.Current.Document.Id;
                    }
                }
            }

            saga.Logger.Info("UI_DataMgmt_Import_Message_CheckingExistingEmployees", RalmeVia.Logging.HubType.Import);
            using (var enumerator = _session.Advanced.Stream(_session.Query<Employee>("Employee/Search"))) {
                while (enumerator.MoveNext()) {
                    // A matching employee is collected even if it belongs to another company; the
                    // company check comes later.
                    if (importingSSNs.Any(x => x == enumerator.Current.Document.SSN.FormatNumbers().PadLeft(9, '0'))) {
                        dynamic oldEmployeeObj = new ExpandoObject();
                        oldEmployeeObj.EmployeeSSN = enumerator.Current.Document.SSN.FormatNumbers().PadLeft(9, '0');
                        oldEmployeeObj.Document = enumerator.Current.Document;
                        oldEmployeeObj.CompanyEIN = null;
                        // Reverse lookup from company id to EIN; an employee of a company outside
                        // the map keeps a null CompanyEIN and never matches a row below.
                        existingCompanyEinToIdDictionary.Each(x => {
                            if (x.Value == oldEmployeeObj.Document.CompanyId) {
                                oldEmployeeObj.CompanyEIN = x.Key;
                            }
                        });
                        notImportedEmployeeList.Add(oldEmployeeObj);
                    }
                }
            }

            saga.Logger.Info("UI_DataMgmt_Import_Message_Importing", RalmeVia.Logging.HubType.Import);
            // CheckForUpdates lets the bulk insert overwrite existing documents, needed when a
            // matched employee is stored again.
            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert(options: new BulkInsertOptions { CheckForUpdates = true })) {
                foreach (var rawEmployee in saga.RawEmployees) {
                    var rawEmployerId = rawEmployee.EmployerId.FormatNumbers().PadLeft(9, '0');
                    // Rows whose employer is not a stored company are dropped.
                    if (existingCompanyEinToIdDictionary.ContainsKey(rawEmployerId)) {
                        // A row overwrites an existing employee only when both SSN and EIN agree;
                        // otherwise a new employee is created under that company.
                        var overwritableEmployee = notImportedEmployeeList.FirstOrDefault(x =>
                            x.EmployeeSSN.PadLeft(9, '0') == rawEmployee.SSN.FormatNumbers().PadLeft(9, '0') &&
                            x.CompanyEIN == rawEmployerId);

                        if (overwritableEmployee == null || saga.SkipExistingEmployees == false) {
                            Employee employee = overwritableEmployee == null
                                ? new Employee {
                                    CompanyId = existingCompanyEinToIdDictionary[rawEmployerId]
                                }
                                : overwritableEmployee.Document;

                            // Maps into the chosen instance, so a matched employee is updated in
                            // place; the next three maps replace nested objects wholesale.
                            Mapper.Map<EmployeeTextImportStructure, Employee>(rawEmployee, employee);
                            employee.Chauffeur = Mapper.Map<EmployeeTextImportStructure, EmployeeChauffeur>(rawEmployee);
                            employee.W2PR = Mapper.Map<EmployeeTextImportStructure, EmployeeW2PR>(rawEmployee);
                            employee.PostalAddress = Mapper.Map<EmployeeTextImportStructure, Address>(rawEmployee);

                            if (employee.W2PR?.ExemptCode != null && employee.W2PR.ExemptCode.ToUpper().Contains("E")) {
                                if (employee.BirthDate != null) {
                                    // Age uses years only, e.g. birth year 1990 gives 27, which
                                    // exceeds 26 and clears the exemption code; a missing birth
                                    // date keeps it.
                                    var age = 2017 - employee.BirthDate.Value.Year;
                                    if (age > 26) {
                                        employee.W2PR.ExemptCode = null;
                                    }
                                }
                            }

                            // Under five digits pads to five ("123" becomes "00123"), over five
                            // pads to nine ("1234567" becomes "001234567"), exactly five is kept.
                            if (employee.PostalAddress.Zip.FormatNumbers().Length < 5) {
                                employee.PostalAddress.Zip = employee.PostalAddress.Zip.FormatNumbers().PadLeft(5, '0');
                            } else if (employee.PostalAddress.Zip.FormatNumbers().Length > 5) {
                                employee.PostalAddress.Zip = employee.PostalAddress.Zip.FormatNumbers().PadLeft(9, '0');
                            } else {
                                employee.PostalAddress.Zip = employee.PostalAddress.Zip.FormatNumbers();
                            }
                            
                            var typesOfEmployee = new[] {
                                rawEmployee.AgriculturalEmployee,
                                rawEmployee.HouseholdEmployee,
                                rawEmployee.IsShareholder,
                                rawEmployee.ChauffeurInsurance,
                                rawEmployee.ChauffeurEmployee
                            };
                            
                            employee.IsAgricultural = rawEmployee.AgriculturalEmployee;
                            employee.IsHousehold = rawEmployee.HouseholdEmployee;
                            employee.IsShareholder = rawEmployee.IsShareholder;
                            // Regular when none of the five flags is set or exactly two are; one
                            // flag alone is not regular.
                            employee.IsRegular = !typesOfEmployee.Where(e => e == true).Any()
                                                 || typesOfEmployee.Where(e => e).Count() == 2;

                            employee.IsChauffeur = rawEmployee.ChauffeurInsurance || rawEmployee.ChauffeurEmployee;
                            if (employee.IsChauffeur) {
                                // The chauffeur employee flag gives type 2 even when insurance is
                                // also set; insurance alone gives type 1.
                                employee.Chauffeur.TypeId = rawEmployee.ChauffeurEmployee ? 2 : 1;
                            }
                            bulkInsert.Store(employee);
                        }
                        //else ignore if existing employee and ignore existing is checked
                    }
                }
            }

            saga.Logger.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes", RalmeVia.Logging.HubType.Import);
            // Waiting again makes the written employees visible to queries issued after this
            // handler returns.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }
    }
}
