/*
 * Builds the company employee list report. The handler first queries the application settings, the
 * company and every employee of that company, including inactive ones, all through the bus. It
 * then collapses the employees into report rows and adds company name, EIN and CFSE category text
 * to each row. The steps run in order, and an empty employee list ends the work before the
 * category codes are fetched. The caller gets a new list of EmployeeListReportModel.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using System.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Input for the employee list report; CompanyId chooses whose employees are listed and whose
    /// name and EIN go onto every row.
    /// </summary>
    public class EmployeeListReportSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class EmployeeListReportSagaHandler : SagaHandler<EmployeeListReportSaga, List<EmployeeListReportModel>>
    {
        /// <summary>
        /// Runs the whole report and returns the finished rows; every lookup goes through Bus, so
        /// nothing is read until this method runs.
        /// </summary>
        public override List<EmployeeListReportModel> Handle(EmployeeListReportSaga saga)
        {
            // Application settings are read only for the language preference used later when
            // choosing category text.
            var appInformation = Bus.Query<Application>(new ApplicationQuery());
            
            var company = Bus.Query<Company>(new CompanyQuery
            {
                CompanyId = saga.CompanyId
            });

            // IncludeInactives is set so inactive employees appear as well, with their IsInactive
            // flag carried into each row.
            var employees = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
            {
                CompanyId = saga.CompanyId,
                IncludeInactives = true
            }).Employees;

            // With no employees the result is an empty list, and the category code query never
            // runs.
            if (employees.Count == 0) return new List<EmployeeListReportModel>();

            // All CFSE codes are loaded once and searched in memory for each row, rather than
            // queried per employee.
            var codesCFSE = Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());

            // Grouping on an anonymous type compares every listed field by value, so records that
            // agree on all of them become a single row, while any difference gives a separate row.
            // Each row is built from the group key alone, and a missing paid-sticker date becomes
            // an empty string instead of MM/dd/yyyy text.
            var res = employees.GroupBy(e =>
                    new {
                        e.CompanyId,
                        e.EmployeeNo,
                        e.SSN,
                        e.FirstName,
                        e.MiddleName,
                        e.LastName,
                        e.SecondLastName,
                        e.Location,
                        e.Phone,
                        e.Email,
                        e.PostalAddress.Street,
                        e.PostalAddress.Urbanization,
                        e.PostalAddress.City,
                        e.PostalAddress.State,
                        e.PostalAddress.Zip,
                        e.PostalAddress.Country,
                        e.EmployeeTypeId,
                        e.W2PR.ExemptCode,
                        e.IsRegular,
                        e.IsAgricultural,
                        e.IsHousehold,
                        e.IsShareholder,
                        e.IsChauffeur,
                        e.IsInactive,
                        e.CategoryCFSEId,
                        e.Chauffeur.TypeId,
                        e.Chauffeur.LicenseNo,
                        e.Chauffeur.Marbete,
                        e.Chauffeur.PaidSticker,
                        e.Chauffeur.LicensePlate
                    }).Select(
                     gemp => new EmployeeListReportModel
                                 {
                                     CompanyId = gemp.Key.CompanyId,
                                     EmployeeNo = gemp.Key.EmployeeNo,
                                     SSN = gemp.Key.SSN,
                                     FirstName = gemp.Key.FirstName,
                                     MiddleName = gemp.Key.MiddleName,
                                     LastName = gemp.Key.LastName,
                                     SecondLastName = gemp.Key.SecondLastName,
                                     Location = gemp.Key.Location,
                                     Phone = gemp.Key.Phone.PhoneFormat(),
                                     Email = gemp.Key.Email,
                                     PostalAddressStreet = gemp.Key.Street,
                                     PostalAddressUrbanization = gemp.Key.Urbanization,
                                     PostalAddressCity = gemp.Key.City,
                                     PostalAddressState = gemp.Key.State,
                                     PostalAddressZip = gemp.Key.Zip,
                                     PostalAddressCountry = gemp.Key.Country,
                                     EmployeeTypeId = gemp.Key.EmployeeTypeId,
                                     W2PRExemptCode = gemp.Key.ExemptCode,
                                     IsRegular = gemp.Key.IsRegular,
                                     IsAgricultural = gemp.Key.IsAgricultural,
                                     IsHousehold = gemp.Key.IsHousehold,
                                     IsShareholder = gemp.Key.IsShareholder,
                                     IsChauffeur = gemp.Key.IsChauffeur,
                                     IsInactive = gemp.Key.IsInactive,
                                     CategoryCFSEId = gemp.Key.CategoryCFSEId,
                                     ChauffeurTypeId = gemp.Key.TypeId,
                                     ChauffeurLicenseNo = gemp.Key.LicenseNo,
                                     ChauffeurMarbete = gemp.Key.Marbete,
                                     ChauffeurPaidSticker = gemp.Key.PaidSticker.HasValue ? gemp.Key.PaidSticker.Value.ToString("MM/dd/yyyy") : string.Empty,
                                     ChauffeurLicensePlate = gemp.Key.LicensePlate
                                 }).ToList();

            // Company name and EIN are copied onto every row, including rows that have no
            // category.
            foreach (var employee in res)
            {               
                employee.CompanyName = company.Name;
                employee.EIN = company.EIN;

                // Rows without a CFSE category keep Category unset and skip the code lookup.
                if (!employee.CategoryCFSEId.HasValue) continue;
                
                // Code ids are strings, so the numeric category is turned to text before
                // comparing; category 7 matches the entry whose Id is "7". If no entry matches,
                // Category stays unset.
                var catcfse = codesCFSE.FirstOrDefault(x => x.Id == employee.CategoryCFSEId.Value.ToString());

                if (catcfse != null)
                {
                    // Language id 1 picks the English text; any other id picks Spanish.
                    var category = appInformation.SystemSetup.Preferences.LanguageId == 1 ? catcfse.English : catcfse.Spanish;

                    // Category reads code, dash, then text, so code A1 with text Office gives "A1
                    // - Office".
                    employee.Category = string.Format("{0} - {1}", catcfse.Code, category);
                }
            }

            return res;
        }
    }
}
